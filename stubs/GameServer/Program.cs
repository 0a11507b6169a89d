// Stand-in for the game's own Photon server application: prints each request and answers from a reply file. No game logic.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using PhotonWire;

public static class Program
{
	// dotnet run --project stubs/GameServer -- --port PORT --replies FILE   (or: PORT FILE)
	public static int Main(string[] args)
	{
		int port = -1;
		string file = null;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--port" && i + 1 < args.Length) port = int.Parse(args[++i]);
			else if (args[i] == "--replies" && i + 1 < args.Length) file = args[++i];
			else if (port < 0 && int.TryParse(args[i], out int p)) port = p;
			else file = args[i];
		}
		if (port < 0 || file == null)
		{
			Console.Error.WriteLine("usage: GameServer --port PORT --replies FILE");
			return 2;
		}
		var server = new GameServerStandIn(File.ReadAllText(file));
		server.Start(port);
		string line;
		while ((line = Console.ReadLine()) != null) server.Command(line);
		Thread.Sleep(Timeout.Infinite);
		return 0;
	}
}

public sealed class GameServerStandIn
{
	// Names by number, copied from src/IO/Operations/MyOperationCode.cs and MySubOperationCode.cs.
	public static readonly string[] Ops = { "MyUsers", "MyHeros", "MySkills", "MyItems", "MyMails", "MyChats", "MyRelations",
		"MyFightRecords", "MyLikes", "MyReports", "MyTeam", "MyTeamInvite", "MyHeroCombatConfig", "MySummon", "MyBattleResult",
		"MyCommons", "MyRanks", "MyBattleRoom", "MyGuid", "MyBattleTeam", "MyRobotOp", "MyTeamExtend", "MyTasks", "MyCurrency",
		"MyTaskReward", "MyDayTask", "MyFunctionClose", "MyRandomHero", "MyRandomSkill", "MyGameRooms", "MyRecharge",
		"MyNormalTrade", "MySecretTrade", "MyWalletBuy", "MyExpressions", "MyRandomExpressions", "MyRewardLvl", "MySeason",
		"MyPrivateChat", "MyShake" };
	public static readonly string[] Subs = { "GetList", "AddItem", "UpdateItem", "DeleteItem", "GetMyUsersItemInfo",
		"UpdateRoleNameInfo", "GetCurUserCurrency", "UpdateEightDaySign", "GetServerTime", "GetRankList", "GetPointRankList",
		"GetWinRankList", "GetFollowerRankList", "GetLikeRankList", "UpdateRoleIcon", "AddReward", "CancelTeamWait",
		"GetCommmonValue", "SendWait", "BuyBuffShopItem", "AddWarlockRecord" };
	static readonly JsonSerializerOptions Plain = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

	public Action<string> Log = Console.WriteLine;
	readonly JsonObject replies;
	readonly List<StreamWriter> clients = new List<StreamWriter>();
	readonly List<TcpListener> listeners = new List<TcpListener>();

	public GameServerStandIn(string replyFileText)
	{
		replies = JsonNode.Parse(replyFileText, null, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip }).AsObject();
	}

	public int Port { get; private set; }

	// Port 0 picks a free port (see Port). Each port takes both the game protocol and plain HTTP GETs.
	public void Start(int port)
	{
		Port = Listen(port);
		Log("game-server stand-in on 127.0.0.1:" + Port);
	}

	public void Stop()
	{
		lock (listeners) { foreach (var l in listeners) l.Stop(); }
		lock (clients) { foreach (var c in clients) c.BaseStream.Dispose(); }
	}

	int Listen(int port)
	{
		var l = new TcpListener(IPAddress.Loopback, port);
		l.Start();
		lock (listeners) listeners.Add(l);
		// Own threads, not the pool's: the blocking accepts and reads must not wait for a busy pool (slow machines).
		new Thread(() =>
		{
			while (true)
			{
				TcpClient c;
				try { c = l.AcceptTcpClient(); }
				catch (Exception) { return; }
				new Thread(() => Serve(c)) { IsBackground = true }.Start();
			}
		}) { IsBackground = true }.Start();
		return ((IPEndPoint)l.LocalEndpoint).Port;
	}

	// A stdin line: "event Operation/SubOperation JSON" pushes an event to every connected client.
	public void Command(string line)
	{
		string[] p = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
		if (p.Length == 0) return;
		if (p[0] != "event" || p.Length < 2) { Log("? commands: event Operation/SubOperation JSON"); return; }
		string[] k = p[1].Split('/');
		JsonNode body = p.Length > 2 ? JsonValue.Create(p[2]) : null;
		var m = Message("event", k[0], k.Length > 1 ? k[1] : "GetList", body, 0);
		if (m == null) return;
		List<StreamWriter> all;
		lock (clients) all = clients.ToList();
		foreach (var w in all) Send(w, m);
		Log("[event x" + all.Count + "] " + p[1] + " " + Body(body));
	}

	void Serve(TcpClient c)
	{
		c.NoDelay = true;
		var s = c.GetStream();
		var r = new StreamReader(s, new UTF8Encoding(false));
		var w = new StreamWriter(s, new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
		lock (clients) clients.Add(w);
		Log("connection opened");
		try
		{
			string line = r.ReadLine();
			if (line != null && (line.StartsWith("GET ") || line.StartsWith("HEAD ")))
			{
				lock (clients) clients.Remove(w);
				Http(line, r, s);
				return;
			}
			for (; line != null; line = r.ReadLine())
			{
				if (line.Length > 0) Request(WireMessage.Parse(line), w);
			}
		}
		catch (Exception e) when (e is IOException || e is ObjectDisposedException) { }
		catch (Exception e) { Log("error: " + e.Message); }
		finally
		{
			lock (clients) clients.Remove(w);
			c.Dispose();
		}
		Log("connection closed");
	}

	void Request(WireMessage req, StreamWriter w)
	{
		byte sub = req.Params.Keys.FirstOrDefault((byte)255);
		object body;
		req.Params.TryGetValue(sub, out body);
		string key = Name(Ops, req.Op) + "/" + Name(Subs, sub);
		Log("[request] " + key + " " + body);
		JsonArray list = replies[key] as JsonArray;
		if (list == null) { Log("  (no reply entry)"); return; }
		string[] k = key.Split('/');
		foreach (JsonNode item in list)
		{
			string type = (string)item["type"] ?? "response";
			var m = Message(type, (string)item["op"] ?? k[0], (string)item["sub"] ?? k[1], item["json"], item["code"] == null ? (short)1 : (short)item["code"]);
			if (m == null) continue;
			Send(w, m);
			Log("  [" + type + "] " + Name(Ops, m.Op) + "/" + Name(Subs, m.Params.Keys.First()) + " code " + m.Code + " " + Body(item["json"]));
		}
	}

	WireMessage Message(string type, string op, string sub, JsonNode json, short code)
	{
		int o = Array.IndexOf(Ops, op), u = Array.IndexOf(Subs, sub);
		if (o < 0 || u < 0) { Log("  unknown operation " + op + "/" + sub); return null; }
		var m = new WireMessage { Kind = type == "event" ? "event" : "response", Op = (byte)o, Code = code };
		m.Params[(byte)u] = Body(json);
		return m;
	}

	// The body goes out as a JSON string exactly as written: a string value as is, an object/array serialized.
	static string Body(JsonNode json)
	{
		if (json == null) return "[]";
		if (json.GetValueKind() == JsonValueKind.String) return (string)json;
		return json.ToJsonString(Plain);
	}

	static void Send(StreamWriter w, WireMessage m)
	{
		try { lock (w) w.WriteLine(m.ToLine()); }
		catch (Exception) { }
	}

	static string Name(string[] names, int n)
	{
		return n < names.Length ? names[n] : n.ToString();
	}

	// Plain HTTP GET: reply-file key "GET /path" (query ignored) → {"body": string or JSON}.
	void Http(string requestLine, StreamReader r, Stream s)
	{
		while (!string.IsNullOrEmpty(r.ReadLine())) { }
		string[] p = requestLine.Split(' ');
		string key = "GET " + p[1].Split('?')[0];
		JsonNode entry = replies[key];
		byte[] body = Encoding.UTF8.GetBytes(entry == null ? "not found" : Body(entry["body"]));
		string head = (entry == null ? "HTTP/1.1 404 Not Found" : "HTTP/1.1 200 OK") + "\r\nContent-Type: application/json; charset=utf-8\r\nContent-Length: "
			+ body.Length + "\r\nConnection: close\r\n\r\n";
		Log("[http] " + requestLine + (entry == null ? " (no reply entry)" : ""));
		byte[] h = Encoding.ASCII.GetBytes(head);
		s.Write(h, 0, h.Length);
		if (p[0] != "HEAD") s.Write(body, 0, body.Length);
		s.Flush();
	}
}
