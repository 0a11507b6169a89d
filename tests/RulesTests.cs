// The protocol rules the jobs rest on: the JSON body, the reply envelope, reward strings, the request resend rule.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using ExitGames.Client.Photon;
using IO.Operations;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[Collection("game")]
public class RulesTests
{
	/// <summary>
	/// Builds a body with escaped quotes, a backslash, non-ASCII text, a long past the int range, a
	/// float and nested arrays, writes it and parses the text back.
	/// </summary>
	[Fact]
	public void ProtocolBodyRoundTripsAndAbsentValuesReadAsEmpty()
	{
		JsonValue inner = new JsonValue();
		inner.Add("Ids", new JsonValue(new List<object> { 1, 2, 3 }));
		JsonValue body = new JsonValue();
		body.Add("Name", "say \"hi\" 你好 ☺\\");
		body.Add("Count", 42);
		body.Add("Time", 1700000000123L);
		body.Add("Rate", 0.5f);
		body.Add("Rows", new JsonValue(new List<object> { inner, "x" }));
		string text = JsonWriter.Write(body);
		JsonValue back = JsonUtility.ToObjectFromJS(text);

		// Writing the parsed value again must give the same text, so escapes and number formats
		// survive both directions, and the key check below shows insertion order is kept.
		Assert.Equal(text, JsonUtility.ToStringForJS(back));
		Assert.Equal(new[] { "Name", "Count", "Time", "Rate", "Rows" }, back.GetKeys());
		Assert.Equal("say \"hi\" 你好 ☺\\", back.Get("Name").GetString());
		Assert.Equal(42, back.Get("Count").GetInt());
		Assert.Equal(1700000000123L, back.Get("Time").GetLong());
		Assert.Equal(0.5f, back.Get("Rate").GetFloat());
		Assert.Equal(2, back.Get("Rows").GetLength());
		Assert.Equal(3, back.Get("Rows").Get(0).Get("Ids").Get(2).GetInt());
		Assert.Equal("x", back.Get("Rows").Get(1).GetString());

		// Four ways of reaching nothing: a missing key, index 5 of a two-element array, a key
		// under a string, and text that is not JSON. Each reads as null, 0 and "", and further Get
		// calls stay null.
		foreach (JsonValue absent in new[] { back.Get("None"), back.Get("Rows").Get(5), back.Get("Name").Get("x"), JsonUtility.ToObjectFromJS("not json") })
		{
			Assert.True(absent.IsNull());
			Assert.Equal(0, absent.GetInt());
			Assert.Equal(0, absent.GetLength());
			Assert.Equal("", absent.GetString());
			Assert.True(absent.Get(0).Get("Id").IsNull());
		}

		// A skill's parameters keep a fractional radius through the RPC text.
		SkillParameterData skill = new SkillParameterData { skillID = 2002, radius = 0.5f };
		Assert.Equal(0.5f, new SkillParameterData(JsonUtility.ToObjectFromJS(JsonUtility.ToStringForJS(skill.ToJson()))).radius);
	}

	[Fact]
	public void RewardStringGivesOneEntryPerWellFormedPart()
	{
		// Parts split on ';': "2:1:100" gives RewardStruct(1, 2, 100) and "3:10001:1" gives
		// (10001, 3, 1). "x:2:5" (not a number), "1:2" (two fields) and the empty part after the
		// last ';' give nothing.
		Assert.Equal(new[] { new RewardStruct(1, 2, 100), new RewardStruct(10001, 3, 1) }, CommonFunction.GetRewardList("2:1:100;x:2:5;1:2;3:10001:1;"));
		Assert.Empty(CommonFunction.GetRewardList(""));
	}

	[Fact]
	public void ReplyEnvelopeIsUnwrappedAndANotLoggedInReplyLogsInAgain()
	{
		using (MenuSession menu = new MenuSession())
		{
			Probe heroes = new Probe(MyOperationCode.MyHeros);
			// The same row comes out whether the reply is wrapped in a "root" object or sent as a
			// bare array.
			Assert.Equal(7, heroes.Reply(MySubOperationCode.GetList, "{\"root\":[{\"Id\":7}]}").Get(0).Get("Id").GetInt());
			Assert.Equal(7, heroes.Reply(MySubOperationCode.GetList, "[{\"Id\":7}]").Get(0).Get("Id").GetInt());

			// LoginStatus 0: the reply is dropped (its request stays pending), a hint shows and the user logs in again.
			BaseProtocolRequest.protocolList.Clear();
			// A pending MyHeros/GetList entry lets the dropped reply below be checked to leave it
			// in protocolList.
			BaseProtocolRequest.SendProtocalContent(MyOperationCode.MyHeros, MySubOperationCode.GetList, new JsonValue());
			// The login count is taken first because the session may already have sent
			// MyUsers/GetList while starting.
			int logins = menu.Received("MyUsers/GetList");
			heroes.Reply(MySubOperationCode.GetList, "{\"LoginStatus\":0,\"root\":[]}");
			Assert.Equal(logins + 1, menu.Received("MyUsers/GetList"));
			Assert.Contains(BaseProtocolRequest.protocolList, p => p.BaseOperationCode == MyOperationCode.MyHeros);
			Assert.Equal("收到服务端下发的当前用户没有登陆状态，重新登陆中...", BaseWndSingleton<WndHint, WndHintMono>.Instance.mono.Txt_HintContent.text);
		}
	}

	[Fact]
	public void OverdueRequestsAreResentOncePerTimeoutExceptGameRoomsAndAReplyClearsTheFirstMatch()
	{
		using (MenuSession menu = new MenuSession())
		{
			List<ProtocolRequset> pending = BaseProtocolRequest.protocolList;
			pending.Clear();
			MgrLogin login = BaseMgrSingleton<MgrLogin>.Instance;
			// serverTime is the clock that stamps requestTime on each pending entry.
			login.serverTime = 100;
			BaseProtocolRequest.SendProtocalContent(MyOperationCode.MyHeros, MySubOperationCode.GetList, new JsonValue());
			BaseProtocolRequest.SendProtocalContent(MyOperationCode.MyGameRooms, MySubOperationCode.GetList, new JsonValue());
			login.serverTime = 102;
			BaseProtocolRequest.SendProtocalContent(MyOperationCode.MyItems, MySubOperationCode.GetList, new JsonValue());

			// At 103 nothing is overdue. At 104 the heroes request, sent at 100, is resent once
			// and the loading window opens. The game-rooms entry also gets the new time but is not
			// sent again. The second push at 104 finds nothing overdue. At 106 the items request,
			// sent at 102, is resent.
			login.serverTime = 103;
			BaseProtocolRequest.PushProtocolRequset();
			Assert.False(BaseWndSingleton<WndLoading, WndLoadingMono>.Instance.isOpen);
			login.serverTime = 104;
			BaseProtocolRequest.PushProtocolRequset();
			BaseProtocolRequest.PushProtocolRequset();
			Assert.True(BaseWndSingleton<WndLoading, WndLoadingMono>.Instance.isOpen);
			login.serverTime = 106;
			BaseProtocolRequest.PushProtocolRequset();

			Assert.Equal(2, menu.Received("MyHeros/GetList"));
			Assert.Equal(1, menu.Received("MyGameRooms/GetList"));
			Assert.Equal(2, menu.Received("MyItems/GetList"));
			Assert.Equal(new long[] { 104, 104, 106 }, pending.Select(p => p.requestTime));

			JsonValue second = new JsonValue();
			second.Add("Second", 1);
			// A second items request with its own body makes the list hold four entries, so it
			// shows which one a reply removes.
			BaseProtocolRequest.SendProtocalContent(MyOperationCode.MyItems, MySubOperationCode.GetList, second);
			Probe items = new Probe(MyOperationCode.MyItems);
			// An event of the same code leaves the list alone; only the reply below removes the
			// first items entry, the one whose body is "{}".
			items.Event(MySubOperationCode.GetList, "[]");
			Assert.Equal(4, pending.Count);
			items.Reply(MySubOperationCode.GetList, "[]");
			Assert.Equal(new[] { "{}", "{}", "{\"Second\":1}" }, pending.Select(p => p.tempJsonStr));
			Assert.False(BaseWndSingleton<WndLoading, WndLoadingMono>.Instance.isOpen);

			// A chat message is sent without waiting for its reply: it is not kept pending, so it is not
			// resent after the timeout and the loading window stays shut.
			pending.Clear();
			BaseMgrSingleton<MgrChat>.Instance.SendChatInfo("hello");
			login.serverTime = 110;
			BaseProtocolRequest.PushProtocolRequset();
			Assert.Equal(1, menu.Received("MyChats/AddItem"));
			Assert.Empty(pending);
			Assert.False(BaseWndSingleton<WndLoading, WndLoadingMono>.Instance.isOpen);
		}
	}

	// A handler of one operation that does nothing beyond the base: what the real handlers see in jsonData.
	sealed class Probe : BaseProtocolReceive
	{
		/// <summary>
		/// The operation whose replies this probe claims, returned by operationCode.
		/// </summary>
		readonly MyOperationCode op;

		public Probe(MyOperationCode op)
		{
			this.op = op;
		}

		public override MyOperationCode operationCode
		{
			get { return op; }
		}

		public JsonValue Reply(MySubOperationCode sub, string body)
		{
			// The sub-operation code is the parameter key and the body text its value. Reply
			// returns jsonData as the base handling left it.
			ReceieveProtocol(new OperationResponse { OperationCode = (byte)op, Parameters = new Dictionary<byte, object> { { (byte)sub, body } } });
			return jsonData;
		}

		public void Event(MySubOperationCode sub, string body)
		{
			// Sent as an EventData rather than an OperationResponse, which is why it does not
			// clear a pending request.
			ReceieveProtocol(new EventData { Code = (byte)op, Parameters = new Dictionary<byte, object> { { (byte)sub, body } } });
		}
	}
}

// Test helper: Scene_Ui as the host builds it, its MyIOPhotonListener connected to an in-process game-server
// stand-in (no replies unless given); the engine log is kept in Log.
public sealed class MenuSession : IDisposable
{
	public readonly GameServerStandIn Server;
	public readonly List<string> ServerLog = new List<string>();
	public readonly List<string> Log = new List<string>();
	/// <summary>
	/// A fresh folder per session, so saved data from one test never reaches another; it is deleted
	/// in Dispose.
	/// </summary>
	readonly string dataDir = Path.Combine(Path.GetTempPath(), "rules-test-" + Guid.NewGuid().ToString("N"));

	public MenuSession(string replies = "{}")
	{
		HeadlessPlayer.Reset();
		BaseProtocolRequest.protocolList.Clear();
		Server = new GameServerStandIn(replies);
		Server.Log = s => { lock (ServerLog) ServerLog.Add(s); };
		// Port 0 lets the system choose a free port, which is read back from Server.Port for the
		// client address.
		Server.Start(0);
		HeadlessPlayer.LogWriter = s => { lock (Log) Log.Add(s); };
		HeadlessPlayer.PersistentDataPath = dataDir;
		HeadlessPlayer.ResourcesRoot = Path.Combine(AppContext.BaseDirectory, "Resources");
		McDebugCheat.IpAndPort = "127.0.0.1:" + Server.Port;
		Scenes.Register();
		SceneManager.LoadScene("Scene_Ui");
		// Steps frames for up to 500 rounds of 2 ms until the listener connects. On failure the
		// assertion message carries the engine log.
		for (int i = 0; i < 500 && !MyIOPhotonListener.instance.Connected; i++)
		{
			HeadlessPlayer.Step();
			Thread.Sleep(2);
		}
		Assert.True(MyIOPhotonListener.instance.Connected, string.Join("\n", Log));
	}

	// Requests of "Op/Sub" the server got, counted once a marker sent after everything so far has arrived.
	public int Received(string key)
	{
		// The marker goes out as a reliable MyShake request. Because it follows every earlier
		// request on the same connection, once it is logged all earlier ones are too.
		string marker = Guid.NewGuid().ToString("N");
		MyIOPhotonListener.peer.OpCustom((byte)MyOperationCode.MyShake, new Dictionary<byte, object> { { 0, marker } }, true);
		// Polls for about two seconds before giving up with a TimeoutException.
		for (int i = 0; i < 400; i++)
		{
			lock (ServerLog)
			{
				if (ServerLog.Contains("[request] MyShake/GetList " + marker))
				{
					// The trailing space in the prefix keeps a key from also matching longer keys
					// that start with it.
					return ServerLog.Count(l => l.StartsWith("[request] " + key + " "));
				}
			}
			Thread.Sleep(5);
		}
		throw new TimeoutException("the server did not get " + marker);
	}

	public void Dispose()
	{
		MyIOPhotonListener.peer.Disconnect();
		HeadlessPlayer.Reset();
		HeadlessPlayer.LogWriter = Console.WriteLine;
		BaseProtocolRequest.protocolList.Clear();
		BaseMgrSingleton<MgrLogin>.Instance.serverTime = 0;
		Server.Stop();
		// Removing the temp folder is best effort; an IOException is ignored.
		try { Directory.Delete(dataDir, true); } catch (IOException) { }
	}
}
