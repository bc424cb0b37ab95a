// Test set-up: the game as the host example builds and runs it, the server stand-in on a free
// loopback port (reached through HttpClient.DefaultProxy), and the console log captured.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// xUnit creates a new instance for every test, so the constructor and Dispose wrap each one;
/// parallel runs are off because the console, LANG, the proxy and the two files are shared.
/// </summary>
public abstract class Play : IDisposable
{
	protected static readonly string Notices = Path.Combine(Path.GetTempPath(), "pet-test-notices.json");
	protected static readonly string AdType = Path.Combine(Path.GetTempPath(), "pet-test-adtype.json");
	/// <summary>
	/// Started once for the whole run on port 0, so the system picks a free port. The server
	/// rereads Notices and AdType on every request, so a test changes the answers by rewriting
	/// those files.
	/// </summary>
	protected static readonly WebProxy Server = new WebProxy("http://127.0.0.1:" + new GameServer(Notices, AdType).Start(0));
	readonly StringWriter log = new StringWriter();
	readonly TextWriter console = Console.Out;
	/// <summary>
	/// Each instance gets a new folder, so a test starts without a save and keeps its own save only
	/// across relaunches.
	/// </summary>
	protected string Data = Path.Combine(Path.GetTempPath(), "pet-test-" + Guid.NewGuid().ToString("N"));

	protected Play()
	{
		HttpClient.DefaultProxy = Server;
		Console.SetOut(log);
		// Reset for each test: {} holds no notices for any language, and [] leaves the ad types at
		// their defaults.
		File.WriteAllText(Notices, "{}");
		File.WriteAllText(AdType, "[]");
		Language("en_US.UTF-8");
		GoogleAnalyticsForApps.Sent.Clear();
		UnityEngine.Random.InitState(7);
	}

	public void Dispose()
	{
		Console.SetOut(console);
		Engine.Reset();
	}

	protected string Log { get { return log.ToString(); } }
	protected static void Language(string lang) { Environment.SetEnvironmentVariable("LANG", lang); }

	/// <summary>
	/// Resets first, then points the save folder at Data before loading scene 0; half a second of
	/// play lets boot reach its scene.
	/// </summary>
	protected void Launch()
	{
		Engine.Reset();
		Application.persistentDataPath = Data;
		Scenes.Register();
		Application.LoadLevel(0);
		Engine.Run(0.5f);
	}

	/// <summary>
	/// Relaunch keeps Data, so prefs saved before it, including any set by Ago, are read by the
	/// next launch.
	/// </summary>
	protected void Relaunch() { Do("quit"); Launch(); }
	protected static void Do(params string[] commands) { foreach (var c in commands) Program.Command(c); }

	/// <summary>A first launch through the pet choice and both tutorial dialogs.</summary>
	protected void NewGame()
	{
		Launch();
		Do("choose red", "click ok", "click ok", "click ok");
	}

	protected static string S(string key, params object[] args) { return StringMasterManager.Instance.Get(key, args); }
	protected static string Text(string name) { return GameObject.Find(name).GetComponent<Text>().text; }
	/// <summary>
	/// The last DialogWindow found is taken as the one on top; the result is null when no dialog is
	/// open.
	/// </summary>
	protected static DialogWindow Dialog { get { return Object.FindObjectsOfType<DialogWindow>().LastOrDefault(); } }
	protected static T Find<T>() where T : Object { return Object.FindObjectOfType<T>(); }
	/// <summary>
	/// Writes a DateTime.ToBinary value as text, so Ago("firstSaveDate", 366) dates the first save
	/// 366 days back.
	/// </summary>
	protected static void Ago(string key, double days) { PlayerPrefs.SetString(key, DateTime.Now.AddDays(-days).ToBinary().ToString()); }
	/// <summary>
	/// Counts occurrences by splitting: "a-b-a" split on "a" gives three pieces, so the result is
	/// 2.
	/// </summary>
	protected static int Count(string text, string part) { return text.Split(part).Length - 1; }
}
