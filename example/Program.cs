// The host example: plays Unity's part for the game's scripts. It opens the first scene, runs the
// frames and takes typed commands from standard input (see README).
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.UI;
using Spine.Unity;

public static class Program
{
	public static void Main(string[] args)
	{
		// The first argument names the data folder, defaulting to "data"; GetFullPath resolves it
		// against the current directory.
		Application.persistentDataPath = System.IO.Path.GetFullPath(args.Length > 0 ? args[0] : "data");
		Scenes.Register();
		Application.LoadLevel(0);
		// Half a second of frames lets the first scene's scripts start and run before any command
		// is read.
		Engine.Run(0.5f);
		string line;
		// Reading stops when a script asks to quit or when standard input ends, where ReadLine
		// gives null.
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			// Blank lines are dropped with no echo and no frame.
			if (line.Trim() == "") continue;
			// The echo puts each command in the output just before what it caused, so a transcript
			// reads in order.
			Console.WriteLine("> " + line);
			Command(line.Trim());
		}
		// At end of input a quit is run, so pause and quit reach the scripts as if the user had
		// quit.
		if (!Engine.QuitRequested) Command("quit");
	}

	/// <summary>Runs one typed command, then one frame; first a frame if a script has not started.</summary>
	public static void Command(string line)
	{
		// Splitting into at most two parts keeps the rest of the line whole: "type my pet" gives
		// "type" and "my pet", and "tap 10 20" gives "tap" and "10 20".
		var words = line.Split(new[] { ' ' }, 2);
		string arg = words.Length > 1 ? words[1] : "";
		// As on a phone, new scripts run Start (and the frame its Updates) before the input reaches them.
		if (words[0] != "wait" && Engine.Unstarted) Engine.Frame();
		// Cases that return skip the frame at the end (look, wait, quit, unknown); cases that
		// break, including a refused press, get one frame.
		switch (words[0])
		{
			case "look": Look(); return;
			// Parsing with the invariant culture makes "wait 1.5" mean one and a half seconds on
			// any system locale.
			case "wait": Engine.Run(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture)); return;
			case "press":
				// A pool press is refused while the pool button is hidden, because a player could
				// not tap it then; a frame still runs.
				if (arg == "pool" && !PoolButtonShown()) { Console.WriteLine("the pool button is not shown"); break; }
				// Without a ButtonManager, as in scenes other than the default one, the press does
				// nothing.
				Object.FindObjectOfType<ButtonManager>()?.OnButtonInput(arg);
				break;
			case "choose":
				var panel = Object.FindObjectOfType<PlayerSelectPanel>();
				// The choices are the panel's child objects, which Scenes names after PetTypes, so
				// "choose blue" works only while the panel is open.
				if (panel != null && panel.transform.Find(arg) != null) panel.OnSelectButtonClick(arg);
				else Console.WriteLine("no such choice: " + arg);
				break;
			case "click":
				if (arg == "ad")
				{
					// A nend native ad's clickable object is its image, so the click goes to the
					// ad that was activated with the image of the last NendNativeAd found.
					var nend = Object.FindObjectsOfType<NendNativeAd>().LastOrDefault();
					Console.WriteLine(nend != null && NendUnityPlugin.AD.Native.NativeAd.Click(nend.clickableObj) ? "ad clicked" : "no ad to click");
					break;
				}
				// Anything with a public OnButtonClick method, such as a DialogWindow or an input
				// panel, counts as clickable; the last one found is taken as the one on top and
				// gets the button name as its argument.
				var top = Object.FindObjectsOfType<MonoBehaviour>().LastOrDefault(b => b.GetType().GetMethod("OnButtonClick") != null);
				if (top == null) Console.WriteLine("no dialog or panel is open");
				else top.GetType().GetMethod("OnButtonClick").Invoke(top, new object[] { arg });
				break;
			case "type":
				var field = Object.FindObjectsOfType<InputField>().LastOrDefault();
				if (field == null) Console.WriteLine("no input field is open");
				else field.text = arg.Replace("\\n", "\n");
				break;
			case "tap":
				// tap takes two numbers, screen x and then y, parsed the same way wait parses its
				// argument.
				var xy = arg.Split(' ').Select(v => float.Parse(v, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
				Input.mousePosition = new Vector3(xy[0], xy[1], 0);
				// The button counts as held only during OnUserTap, so the player script sees a
				// press that is already released when the frame runs.
				Input.mouseButtonHeld = true;
				Object.FindObjectOfType<Player>()?.OnUserTap();
				Input.mouseButtonHeld = false;
				break;
			// Pausing also writes PlayerPrefs out, so what was set before the pause is kept if the
			// process then ends.
			case "pause": Engine.Pause(true); PlayerPrefs.Save(); break;
			case "resume": Engine.Pause(false); break;
			// Quit pauses first, so pause handlers run before the engine stops; no frame follows.
			case "quit": Engine.Pause(true); Engine.Quit(); return;
			default: Console.WriteLine("unknown command: " + line); return;
		}
		// One frame after each acting command lets work queued for the next frame, such as the ad
		// stubs' callbacks, happen before the next look.
		Engine.Frame();
	}

	static bool PoolButtonShown()
	{
		var grow = Object.FindObjectOfType<GrowManager>();
		// activeInHierarchy is false if the button or any parent, such as the Buttons group, is
		// inactive.
		return grow != null && grow.poolChangeButton.gameObject.activeInHierarchy;
	}

	/// <summary>Prints the screen: texts, open dialogs and panels, the pool button, the pet, the fade and the water tint.</summary>
	public static void Look()
	{
		Console.WriteLine("--- scene " + Application.loadedLevelName);
		foreach (var d in Object.FindObjectsOfType<DialogWindow>())
			Console.WriteLine("[dialog] " + d.titleText.text + (d.bodyText != null ? " | " + d.bodyText.text : "")
				+ " | buttons: ok=" + d.okText.text + (d.cancelText != null ? ", cancel=" + d.cancelText.text : ""));
		// && binds tighter than ||, so a behaviour counts as a panel if it has OnButtonClick and
		// is not a dialog, or if it is a PlayerSelectPanel.
		foreach (var p in Object.FindObjectsOfType<MonoBehaviour>().Where(b => !(b is DialogWindow) && b.GetType().GetMethod("OnButtonClick") != null || b is PlayerSelectPanel))
			Console.WriteLine("[panel] " + p.name + ": " + string.Join(", ", p.gameObject.GetComponentsInChildren<InputField>().Select(f => "input \"" + f.text + "\"")
				.Concat(p.gameObject.GetComponentsInChildren<Button>().Select(b => "button " + b.name))));
		// Texts whose direct parent holds a DialogWindow are left out, because the dialog lines
		// above already print them.
		foreach (var t in Object.FindObjectsOfType<Text>().Where(t => !(t.transform.parent?.GetComponent<DialogWindow>() != null)))
			Console.WriteLine(t.name + ": " + t.text.Replace("\n", "\\n"));
		if (PoolButtonShown()) Console.WriteLine("[button] PoolButton");
		var player = Object.FindObjectOfType<Player>();
		if (player != null)
		{
			var spine = player.skeletonAnimation;
			// Each animation track prints as trackN= followed by its entries joined with >, and an
			// inactive Spine object is marked hidden.
			Console.WriteLine("[pet] at " + player.transform.position + " scale " + player.transform.localScale + " skin " + spine.Skeleton.Skin
				+ (spine.gameObject.activeSelf ? "" : " (hidden)") + " " + string.Join(" ", spine.AnimationState.Tracks.Select(t => "track" + t.Key + "=" + string.Join(">", t.Value))));
		}
		else Console.WriteLine("[pet] not shown");
		var foods = Object.FindObjectsOfType<Food>();
		foreach (var f in foods) Console.WriteLine("[food] at " + f.transform.position);
		var fade = Object.FindObjectOfType<CameraFade>();
		if (fade != null) Console.WriteLine("[fade] " + fade.color);
		// The water tint is found by name; Scenes names the water cover image WaterColor.
		var tint = GameObject.Find("WaterColor");
		if (tint != null) Console.WriteLine("[water tint] " + tint.GetComponent<Image>().color);
	}
}
