// The start: dotnet run --project host -- --server HOST:PORT [--data DIR] [--platform Android] [--reyun]; then commands on stdin.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using UnityEngine;

internal static class Program
{
	static int Main(string[] args)
	{
		string server = null, data = "playerdata";
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--reyun") Scenes.OpenReYunGame = true;
			else if (i + 1 == args.Length) break;
			else if (args[i] == "--server") server = args[++i];
			else if (args[i] == "--data") data = args[++i];
			else if (args[i] == "--platform") HeadlessPlayer.Platform = Enum.Parse<RuntimePlatform>(args[++i], true);
		}
		if (server == null)
		{
			Console.Error.WriteLine("usage: Host --server HOST:PORT [--data DIR] [--platform Android] [--reyun]");
			return 2;
		}
		Scenes.Start(server, Path.GetFullPath(data));
		Commands commands = new Commands();
		// Lines are read on their own thread, so the frames go on, paced to real time, while the next one is awaited.
		BlockingCollection<string> lines = new BlockingCollection<string>();
		new Thread(() => { string l; while ((l = Console.ReadLine()) != null) lines.Add(l); lines.CompleteAdding(); }) { IsBackground = true }.Start();
		while (!commands.Quit && !lines.IsCompleted)
		{
			if (lines.TryTake(out string line, (int)(HeadlessPlayer.FrameStep * 1000))) commands.Execute(line, Console.Out);
			else commands.Run(HeadlessPlayer.FrameStep);
		}
		return 0;
	}
}
