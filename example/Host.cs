/*
 * Plays the engine's part for a headless run. The constructor sends the engine's output to the
 * host's writer, starts the local game server and gives its root to BootScene before building the
 * boot scene. Run turns one text line into engine calls: frames, clicks, touches, physics nudges,
 * GUI presses and server switches, and reports each outcome with say. An ArgumentException from a
 * command is printed rather than ending the run. dump prints the visible state of the hierarchy.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// Plays the engine's part for the game: boots the scene, runs frames and carries out the commands
/// a player (or a tester) gives. Everything the game logs and every command's answer go to the
/// output.
/// </summary>
public class Host
{
	readonly TextWriter out_;
	readonly GameServer server_;

	public Host(string dataFolder, TextWriter output)
	{
		out_ = TextWriter.Synchronized(output);	// the server logs from its own thread
		Engine.Out = out_;
		Engine.DataPath = dataFolder;
		server_ = new GameServer(out_);
		// Must come before BuildScene, because BootScene.build reads serverUrl to make the default
		// env_switch address.
		BootScene.serverUrl = server_.Url;
		Engine.RegisterScene("debug", BootScene.buildDebugScene);
		Engine.RegisterScene("fps", BootScene.buildFpsScene);
		Engine.BuildScene(BootScene.build);
	}

	/// <summary>Ends the run: saved preferences are written.</summary>
	public void Stop()
	{
		server_.Stop();
		Engine.Shutdown();
	}

	/// <summary>Carries out one command; false once the game has quit.</summary>
	public bool Run(string line)
	{
		try {
			return command(line);
		} catch (ArgumentException e) {
			say(e.Message);
			// After a failed command the answer still follows the quit flag, so the command loop
			// goes on unless the game has quit.
			return !Engine.QuitRequested;
		}
	}

	bool command(string line)
	{
		string[] w = line.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) { return !Engine.QuitRequested; }
		// rest is everything after the command word with its inner spaces kept, so "click Start
		// Button" names the object "Start Button".
		string rest = line.Trim().Substring(w[0].Length).Trim();
		switch (w[0]) {
		case "frames":
			// Stops early once the game quits: with "frames 10" and a quit during the third frame,
			// only three frames run.
			for (int i = int.Parse(w[1]); i > 0 && !Engine.QuitRequested; i--) { Engine.Frame(); }
			break;
		case "click":
			say("click " + rest + ": " + (UICamera.Click(find(rest)) ? "done" : "not taken"));
			break;
		case "slide":
			say("slide " + w[1] + ": " + (UICamera.Slide(find(w[1]), number(w[2])) ? "done" : "not taken"));
			break;
		case "touch":
			Engine.Touch(number(w[1]), number(w[2]));
			break;
		case "release":
			Engine.Release();
			break;
		case "key":
			Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1]));
			break;
		case "collide":
		case "trigger":
			// Both forms take the same two object names and report the engine's answer in the same
			// way.
			bool hit = w[0] == "collide" ? Engine.Collide(find(w[1]), find(w[2])) : Engine.Trigger(find(w[1]), find(w[2]));
			say(w[0] + " " + w[1] + " " + w[2] + ": " + (hit ? "done" : "not taken"));
			break;
		case "move":
			find(w[1]).transform.position = vector(w, 2);
			break;
		case "push":
			// Adds to the current velocity instead of replacing it.
			find(w[1]).rigidbody.velocity += vector(w, 2);
			break;
		case "gui":
			int index = 0;
			int hash = rest.LastIndexOf(" #");
			// A trailing " #N" picks the N-th control with that text. For "gui OK #2", hash is 2,
			// index becomes 2 and rest becomes "OK". If the suffix is not an integer, rest stays
			// whole and index stays 0.
			if (hash > 0 && int.TryParse(rest.Substring(hash + 2), out index)) { rest = rest.Substring(0, hash); }
			say("gui " + rest + ": " + (Engine.ClickGUI(rest, index) ? "done" : "not taken"));
			// One frame runs after the press, so its effect is in place before the next command.
			Engine.Frame();
			break;
		case "type":
			say("type " + rest + ": " + (Engine.TypeGUI(rest) ? "done" : "not taken"));
			Engine.Frame();
			break;
		case "pause":
			// Only "pause on" sends true; any other word sends false.
			Engine.Broadcast("OnApplicationPause", w[1] == "on");
			break;
		case "dump":
			dump(rest);
			break;
		case "server":
			// "server member on|off" sets the membership answer, "server on" restarts the
			// listener, and any other word stops it.
			if (w[1] == "member") { server_.Member = w[2] == "on"; } else if (w[1] == "on") { server_.Start(); } else { server_.Stop(); }
			break;
		case "quit":
			Engine.QuitRequested = true;
			break;
		default:
			say("unknown command: " + line);
			break;
		}
		return !Engine.QuitRequested;
	}

	void say(string text) { out_.WriteLine("> " + text); }
	/// <summary>
	/// Invariant culture, so "0.5" parses the same whatever the machine's locale.
	/// </summary>
	static float number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
	static Vector3 vector(string[] w, int at) { return new Vector3(number(w[at]), number(w[at + 1]), number(w[at + 2])); }

	/// <summary>The active object of that name, or else any live one (a command may name an inactive object).</summary>
	static GameObject find(string name)
	{
		GameObject go = GameObject.Find(name);
		if (go != null) { return go; }
		// Inactive objects are found this way as well; the first object with that name wins.
		foreach (GameObject o in (GameObject[])Resources.FindObjectsOfTypeAll(typeof(GameObject))) {
			if (o.name == name) { return o; }
		}
		throw new ArgumentException("no object named " + name);
	}

	/// <summary>Prints the active hierarchy (or one object's subtree) with what a player would see.</summary>
	void dump(string name)
	{
		StringBuilder sb = new StringBuilder();
		// With no name, every root is printed, then the immediate-mode GUI texts.
		if (name != "") {
			dump(find(name), 0, sb, "");
		} else {
			foreach (GameObject go in Engine.Roots()) { dump(go, 0, sb, ""); }
			foreach (string control in Engine.GUITexts()) { sb.Append("GUI ").AppendLine(control); }
		}
		out_.Write(sb.ToString());
	}

	/// <summary>An active child of an inactive object runs and is seen: it is printed under its inactive parents' names.</summary>
	static void dump(GameObject go, int depth, StringBuilder sb, string parents)
	{
		if (!go.active) {
			// The inactive object prints no line of its own. Its children stay at the same depth
			// with its name as a prefix: an inactive "Panel" with an active child "OK" prints
			// "Panel/OK".
			foreach (Transform child in go.transform) { dump(child.gameObject, depth, sb, parents + go.name + "/"); }
			return;
		}
		sb.Append(' ', depth * 2).Append(parents).Append(go.name);
		UILabel label = go.GetComponent<UILabel>();
		if (label != null && label.enabled) { sb.Append(" label=\"").Append(label.text).Append('"'); }
		GUIText text = go.GetComponent<GUIText>();
		if (text != null) { sb.Append(" text=\"").Append(text.text).Append('"'); }
		UISprite sprite = go.GetComponent<UISprite>();
		// Sprites with no sprite name are left out.
		if (sprite != null && sprite.enabled && !string.IsNullOrEmpty(sprite.spriteName)) { sb.Append(" sprite=").Append(sprite.spriteName); }
		UISlider slider = go.GetComponent<UISlider>();
		if (slider != null) { sb.Append(" slider=").Append(slider.sliderValue.ToString("0.00", CultureInfo.InvariantCulture)); }
		UICheckbox checkbox = go.GetComponent<UICheckbox>();
		if (checkbox != null) { sb.Append(checkbox.isChecked ? " checked" : " unchecked"); }
		PinballParameter param = go.GetComponent<PinballParameter>();
		if (param != null) { sb.Append(" score=").Append(param.getScore()).Append(" retries=").Append(param.getRetryNum()); }
		Rigidbody body = go.rigidbody;
		if (body != null) { sb.Append(" position=").Append(go.transform.position).Append(" velocity=").Append(body.velocity); }
		if (go.camera != null) { sb.Append(" rect=").Append(go.camera.rect); }
		UIRoot root = go.GetComponent<UIRoot>();
		if (root != null) { sb.Append(" height=").Append(root.manualHeight); }
		HingeJoint hinge = go.GetComponent<HingeJoint>();
		if (hinge != null) { sb.Append(" target=").Append(hinge.spring.targetPosition.ToString("0.0", CultureInfo.InvariantCulture)); }
		// Rotation is printed only when it is not zero.
		if (go.transform.localEulerAngles != Vector3.zero) { sb.Append(" rotation=").Append(go.transform.localEulerAngles); }
		foreach (AudioSource source in go.GetComponents<AudioSource>()) {
			// A playing source with no clip is shown as "one-shot".
			if (source.isPlaying) { sb.Append(" playing=").Append(source.clip != null ? source.clip.name : "one-shot").Append(" volume=").Append(source.volume.ToString("0.00", CultureInfo.InvariantCulture)); }
		}
		sb.AppendLine();
		foreach (Transform child in go.transform) { dump(child.gameObject, depth + 1, sb, ""); }
	}
}
