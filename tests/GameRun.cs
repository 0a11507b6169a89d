// Test helper: the game-server stand-in in-process and the game started as the host starts it, driven by the host's commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class GameRun : IDisposable
{
	public readonly GameServerStandIn Server;
	public readonly List<string> ServerLog = new List<string>();
	public readonly string DataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
	public readonly Commands Commands = new Commands();
	public readonly StringWriter Output = new StringWriter();

	// The login replies of replies.example.json, with the entries of each given reply file (tests/Replies) over them.
	public GameRun(params string[] replyFiles)
	{
		Newtonsoft.Json.Linq.JObject replies = Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "replies.example.json")));
		foreach (string f in replyFiles)
			replies.Merge(Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Replies", f))), new Newtonsoft.Json.Linq.JsonMergeSettings { MergeArrayHandling = Newtonsoft.Json.Linq.MergeArrayHandling.Replace });
		Server = new GameServerStandIn(replies.ToString());
		Server.Log = s => { lock (ServerLog) ServerLog.Add(s); };
		Server.Start(0);
	}

	// A start of the game (again on the same data folder is a later launch): the last session is logged out
	// and the engine reset, as a new host process would have it.
	public void Start()
	{
		Stop();
		Scenes.Start("127.0.0.1:" + Server.Port, DataDir);
	}

	void Stop()
	{
		if (BaseMgrSingleton<MgrLogin>.Instance.UserInfo != null) BaseMgrSingleton<MgrLogin>.Instance.Logout();
		if (MyIOPhotonListener.peer != null) MyIOPhotonListener.peer.Disconnect();
		HeadlessPlayer.Reset();
		// The game's statics a new process starts without (or with their first values).
		BaseProtocolRequest.protocolList.Clear();
		MgrBroadCast.broadCastItemList.Clear();
		LoginController.autoLoad = true;
		typeof(WndCommon).GetField("curWndTypeName", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(WndCommon.Instance, "Tab_Main");
	}

	public void Do(params string[] lines)
	{
		foreach (string l in lines) Commands.Execute(l, Output);
	}

	// Frames (0.1 s each) until ok, for up to that much real time: replies come over loopback TCP in real time.
	public bool Until(Func<bool> ok, double seconds = 20)
	{
		System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
		while (!ok() && clock.Elapsed.TotalSeconds < seconds) Do("wait 0.1");
		return ok();
	}

	public static bool Shown(string path)
	{
		GameObject go = Commands.Find(path);
		return go != null && go.activeInHierarchy;
	}

	public string Text(string path)
	{
		GameObject go = Commands.Find(path);
		return go == null ? null : go.GetComponents<Text>().Select(t => t.text).FirstOrDefault();
	}

	public bool Requested(string key, string bodyPart)
	{
		lock (ServerLog) return ServerLog.Any(l => l.StartsWith("[request] " + key + " ") && l.Contains(bodyPart));
	}

	public void Dispose()
	{
		Stop();
		Server.Stop();
		try { Directory.Delete(DataDir, true); } catch (IOException) { }
	}
}
