// Test helper: one game run through the example's host, frames unpaced, on a copy of the sample server
// data (so a test may change a file), with its own PlayerPrefs file.
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Game : IDisposable
{
	public readonly string Data;
	readonly string m_Prefs;
	Host m_Host;

	public Game(string lang = "ja")
	{
		Console.SetOut(TextWriter.Null);
		Data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Data);
		foreach (string f in Directory.GetFiles(GameServer.SampleData)) File.Copy(f, Path.Combine(Data, Path.GetFileName(f)));
		m_Prefs = Path.Combine(Data, "prefs.json");
		Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", m_Prefs);
		Lang = lang;
	}

	public string Lang;
	public Host Host { get { return m_Host; } }

	/// <summary>Starts (or starts again) the game and loads until the scene shows.</summary>
	public Host Start(string untilScene = "_Title")
	{
		m_Host?.Dispose();
		m_Host = new Host(Data, Lang, false);
		if (untilScene != null) Assert.True(m_Host.WaitUntil(() => Host.ActiveScene == untilScene), "never reached " + untilScene);
		return m_Host;
	}

	/// <summary>Loaded, then in the lobby with its shop built.</summary>
	public Host Lobby()
	{
		Start();
		m_Host.Command("load _Lobby");
		Assert.True(m_Host.WaitUntil(() => Host.Find<ShopCardManagerSCR>("ImageCardWindow").m_IsInit));
		return m_Host;
	}

	/// <summary>Replaces a field's value in one of the server's data files.</summary>
	public void Edit(string api, string pattern, string replacement)
	{
		string file = Path.Combine(Data, api + ".json");
		File.WriteAllText(file, Regex.Replace(File.ReadAllText(file), pattern, replacement));
	}

	/// <summary>Whether an object of the name is active in a loaded scene.</summary>
	public static bool Active(string name) { return Host.Find(name) != null; }

	/// <summary>The text of a child below an active object.</summary>
	public static UnityEngine.UI.Text Text(string parent, string child)
	{
		return Host.Find(parent).transform.FindChild(child).GetComponent<UnityEngine.UI.Text>();
	}

	public void Write(string api, string json) { File.WriteAllText(Path.Combine(Data, api + ".json"), json); }

	public void Dispose()
	{
		m_Host?.Dispose();
		try { Directory.Delete(Data, true); } catch (IOException) { }
	}
}

public static class Battles
{
	/// <summary>From the lobby through matching, with nobody to play, into the CPU battle, opening over.</summary>
	public static Host Cpu(this Game game)
	{
		Host host = game.Lobby();
		host.Command("tap LobbySceneManager _SceneJump _Matching");
		Assert.True(host.WaitUntil(() => Host.ActiveScene == "_CPU", 20f));
		Assert.True(host.WaitUntil(() => !Host.Find<MainSceneManagerSCR>("MainSceneManager").m_IsStop, 10f));
		return host;
	}

	public static StatusSCR[] Units()
	{
		return Host.Find("Characters").GetComponentsInChildren<StatusSCR>();
	}

	/// <summary>The CPU gets no deck, so it never spawns.</summary>
	public static void QuietCpu(this Game game)
	{
		game.Edit("battle_cpu_match", "\"units\": \\[[^\\]]*\\]", "\"units\": []");
	}
}
