// Runs the host program as a player does: typed commands on standard input, the screen and the
// log on standard output. Each phone has its own data folder; phones may share one server store.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.Json;
using System.Threading;
using Xunit.Sdk;

sealed class Phone
{
	// Sign-up on a first start, then the name and the ranking: the title is ready after this.
	public const string NewPlayer = "wait 1.5\ntype Input Kenta\ntap NameEntry/ButtonPanel/OK\nwait 1.5\n";
	// From the ready title into the game, past its three-second start pause.
	public const string StartGame = "tap TitleScene/Canvas/ButtonPanel/Start\nwait 3.5\n";

	public readonly string DataDir = NewFolder();
	public readonly string Store;
	public bool Offline;

	public Phone(string store = null)
	{
		Store = store ?? Path.Combine(NewFolder(), "server.json");
	}

	public static string NewFolder()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	public string Prefs { get { return File.ReadAllText(Path.Combine(DataDir, "prefs.json")); } }

	// Saved preferences as an earlier session of the game would have left them, before a start.
	public void AddPrefs(Dictionary<string, object> values)
	{
		string file = Path.Combine(DataDir, "prefs.json");
		var prefs = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, object>>(File.ReadAllText(file)) : new Dictionary<string, object>();
		foreach (var pair in values) prefs[pair.Key] = pair.Value;
		File.WriteAllText(file, JsonSerializer.Serialize(prefs));
	}

	public JsonElement Pref(string key) { return JsonDocument.Parse(Prefs).RootElement.GetProperty(key); }

	// The server stand-in's record of a player, by id.
	public JsonElement ServerUser(string id)
	{
		foreach (JsonElement user in JsonDocument.Parse(File.ReadAllText(Store)).RootElement.GetProperty("users").EnumerateArray())
		{
			if (user.GetProperty("id").GetString() == id) return user;
		}
		throw new XunitException("no user " + id + " in the store");
	}

	// Types all the commands, then ends the input: the host ends after the last one.
	public string Run(string commands, string scene = null)
	{
		using (var session = new Session(this, scene))
		{
			session.Send(commands);
			return session.Close();
		}
	}

	// The output of a `show`: the lines after the command, up to the next command.
	public static string Screen(string output, string command)
	{
		int at = output.LastIndexOf("> " + command + "\n", StringComparison.Ordinal);
		Assert(at >= 0, "no '" + command + "' in:\n" + output);
		string rest = output.Substring(at + command.Length + 3);
		int next = rest.IndexOf("\n> ", StringComparison.Ordinal);
		return next < 0 ? rest : rest.Substring(0, next + 1);
	}

	public static void Assert(bool condition, string message)
	{
		if (!condition) throw new XunitException(message);
	}
}

// One running host, typed into while it runs.
sealed class Session : IDisposable
{
	readonly Process host;
	readonly StringBuilder output = new StringBuilder();

	public Session(Phone phone, string scene = null)
	{
		var start = new ProcessStartInfo("dotnet")
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			UseShellExecute = false,
			WorkingDirectory = AppContext.BaseDirectory,
		};
		start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Host.dll"));
		if (scene != null) start.ArgumentList.Add(scene);
		start.Environment["GAME_DATA_DIR"] = phone.DataDir;
		start.Environment["GAME_SERVER_DATA"] = phone.Store;
		start.Environment["GAME_SERVER_OFFLINE"] = phone.Offline ? "1" : "0";
		host = Process.Start(start);
		host.OutputDataReceived += (sender, line) =>
		{
			if (line.Data != null) lock (output) output.Append(line.Data).Append('\n');
		};
		host.BeginOutputReadLine();
	}

	public string Output { get { lock (output) return output.ToString(); } }

	public void Send(string commands)
	{
		host.StandardInput.Write(commands.EndsWith("\n") ? commands : commands + "\n");
		host.StandardInput.Flush();
	}

	// Types the commands and waits until the host has taken the last of them.
	public void Do(string commands, double seconds = 60)
	{
		string[] lines = commands.TrimEnd('\n').Split('\n');
		int from = Output.Length;
		Send(commands);
		var clock = Stopwatch.StartNew();
		while (!Output.Substring(from).Contains("> " + lines[lines.Length - 1] + "\n"))
		{
			if (clock.Elapsed.TotalSeconds > seconds) throw new XunitException("the host never took '" + lines[lines.Length - 1] + "':\n" + Output);
			Thread.Sleep(50);
		}
	}

	// Types the command again and again until what it prints holds the text; answers that print.
	public string Until(string command, string text, double seconds = 20)
	{
		var clock = Stopwatch.StartNew();
		while (clock.Elapsed.TotalSeconds < seconds)
		{
			int from = Output.Length;
			Send(command);
			Thread.Sleep(200);
			string seen = Output.Substring(from);
			if (seen.Contains(text)) return seen;
		}
		throw new XunitException("'" + command + "' never showed '" + text + "':\n" + Output);
	}

	// Ends the input and waits for the host to end; answers all it printed.
	public string Close()
	{
		host.StandardInput.Close();
		if (!host.WaitForExit(180000)) host.Kill();
		host.WaitForExit();
		return Output;
	}

	public void Dispose()
	{
		if (!host.HasExited) host.Kill();
		host.Dispose();
	}
}
