// The start: plays the engine player's part. Builds a scene (title unless named), runs frames in
// real time, about 30 a second, and takes one typed command a frame from standard input:
// tap, type, key, answer, wait, background, foreground, show, quit. It ends at quit, at the end of
// input or when the game quits.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
	/// <summary>
	/// Target frame length: 1/30 s, about 0.0333 s, so the loop runs near 30 frames a second.
	/// </summary>
	const double FrameSeconds = 1.0 / 30;

	static int Main(string[] args)
	{
		Scenes.Register();
		EnginePlayer.LoadScene(args.Length > 0 ? args[0] : "title");

		// Standard input is read on its own thread, so a blocking ReadLine never holds up frames.
		// Lines wait in this queue until the loop takes them, and CompleteAdding marks the end of
		// input.
		var lines = new BlockingCollection<string>();
		var reader = new Thread(() =>
		{
			string line;
			while ((line = Console.ReadLine()) != null) lines.Add(line);
			lines.CompleteAdding();
		}) { IsBackground = true };
		reader.Start();

		var clock = Stopwatch.StartNew();
		// last holds the time of the previous frame, so the first delta is the time since start. A
		// "wait" command moves waitUntil forward; until then no command is taken, but frames keep
		// running.
		double last = 0, waitUntil = 0;
		while (!EnginePlayer.QuitRequested)
		{
			double now = clock.Elapsed.TotalSeconds;
			// At most one command is taken per frame, and only once any wait has passed.
			if (now >= waitUntil)
			{
				if (lines.TryTake(out string command))
				{
					if (!Run(command.Trim(), now, ref waitUntil)) break;
				}
				else if (lines.IsCompleted)
				{
					// Input has ended and the queue is empty, so the program stops.
					break;
				}
			}
			// Delta is real elapsed time. For example, now 1.0000 with last 0.9667 gives 0.0333.
			EnginePlayer.Frame((float)(now - last));
			last = now;
			// Sleeps only for what is left of this frame. If the command and the frame took longer
			// than FrameSeconds, there is no sleep and the next frame's delta is larger.
			double sleep = now + FrameSeconds - clock.Elapsed.TotalSeconds;
			if (sleep > 0) Thread.Sleep(TimeSpan.FromSeconds(sleep));
		}
		return 0;
	}

	// Runs one command; false ends the program.
	static bool Run(string command, double now, ref double waitUntil)
	{
		if (command.Length == 0) return true;
		EnginePlayer.Print("> " + command);
		// Splits at the first space only, so "type Input Ann Lee" keeps "Input Ann Lee" whole in
		// arg.
		string[] words = command.Split(' ', 2);
		string arg = words.Length > 1 ? words[1].Trim() : null;
		switch (words[0])
		{
			case "tap":
				GameObject target = Find(arg);
				if (target != null) EnginePlayer.Tap(target);
				break;
			case "type":
				// "Input Ann Lee" gives the field "Input" and the text "Ann Lee". Giving a field
				// with no text sets it to empty.
				string[] parts = (arg ?? string.Empty).Split(' ', 2);
				GameObject field = Find(parts[0]);
				InputField input = field == null ? null : field.GetComponent<InputField>();
				if (input != null) input.text = parts.Length > 1 ? parts[1] : string.Empty;
				else if (field != null) EnginePlayer.Print("[host] " + parts[0] + " takes no text");
				break;
			case "key":
				// The key name is matched ignoring case, so "key escape" gives KeyCode.Escape.
				if (Enum.TryParse(arg, true, out KeyCode key)) EnginePlayer.Key(key);
				else EnginePlayer.Print("[host] no key " + arg);
				break;
			case "answer":
				if (!EnginePlayer.Answer(arg)) EnginePlayer.Print("[host] nothing is asked");
				break;
			case "wait":
				// The invariant culture makes "wait 1.5" mean one and a half seconds whatever the
				// machine's locale.
				waitUntil = now + double.Parse(arg, CultureInfo.InvariantCulture);
				break;
			case "background":
				// Going to the background drops focus before pausing; "foreground" undoes this in
				// the reverse order.
				EnginePlayer.SendToAll("OnApplicationFocus", false);
				EnginePlayer.SendToAll("OnApplicationPause", true);
				break;
			case "foreground":
				EnginePlayer.SendToAll("OnApplicationPause", false);
				EnginePlayer.SendToAll("OnApplicationFocus", true);
				break;
			case "show":
				if (arg == null) EnginePlayer.Show(null);
				else if (Find(arg) != null) EnginePlayer.Show(Find(arg));
				break;
			case "quit":
				return false;
			default:
				EnginePlayer.Print("[host] unknown command " + words[0]);
				break;
		}
		return true;
	}

	static GameObject Find(string nameOrPath)
	{
		// GameObject.Find only sees active objects, which is why the message says "active". A null
		// or empty name is reported without searching.
		GameObject go = string.IsNullOrEmpty(nameOrPath) ? null : GameObject.Find(nameOrPath);
		if (go == null) EnginePlayer.Print("[host] no active object " + nameOrPath);
		return go;
	}
}
