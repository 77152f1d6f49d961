using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The scenes, built in code as the scene files would hold them (the scene files are not here).
/// </summary>
public static class BootScene
{
	/// <summary>The texts the game asks MessageResource for by id.</summary>
	static readonly Dictionary<int, string> messages = new Dictionary<int, string> {
		{ 450, "ON" },
		{ 451, "OFF" },
		{ 500, "Best score ranking: " },
		{ 501, "not sent yet" },
		{ 502, "sent" },
		{ 503, "Log in to the portal to send your score to the ranking." },
		{ 550, "New record! Send it to the ranking." },
		{ (int)MESSAGE.retire_01, "Retire and go back to the title?" },
		{ (int)MESSAGE.retire_02, "The score of this game will not be kept." },
		{ 700, "Defeat the bosses and break the wall!" },
		{ 701, "Defeat the three admirals!" },
		{ 702, "Defeat the last bosses!" },
		{ 703, "The final battle!" },
		{ 704, "The wall is broken! Shoot for the top!" },
		{ 705, "A new boss appears!" },
		{ 706, "Stage clear! Shoot for the top!" },
	};

	/// <summary>The game server stand-in's root; $ENV_SWITCH_URL, when set, names another env_switch address.</summary>
	public static string serverUrl;

	/// <summary>The boot scene: the singletons the scripts find or wait for, the fade, the UI root and the first part.</summary>
	public static void build()
	{
		new GameObject("EventPlayer").AddComponent<EventPlayer>();

		SoundPlayer sound = new GameObject("SoundPlayer").AddComponent<SoundPlayer>();
		List<SEConfig> se = new List<SEConfig>();
		foreach (eSE type in Enum.GetValues(typeof(eSE))) {
			if (type != eSE.Invalid && type != eSE.SE_END) {
				se.Add(new SEConfig { SoundType = type, Clip = AudioClip.Placeholder(type.ToString(), 1f) });
			}
		}
		sound.SEList = se.ToArray();

		new GameObject("GlobalGameData").AddComponent<GlobalGameData>();
		new GameObject("OptionSaveData").AddComponent<OptionSaveData>();

		// A track per eBGM; the stage tracks have a restart sample (2 s), so they play on past their end.
		List<BGMController.BGMInfo> tracks = new List<BGMController.BGMInfo>();
		foreach (eBGM type in Enum.GetValues(typeof(eBGM))) {
			if (type != eBGM.Invalid) {
				tracks.Add(new BGMController.BGMInfo { BGMClip = AudioClip.Placeholder(type.ToString(), 10f), BGMVolume = 1f, BGMLoop = true, BGMSample = type == eBGM.BGM_01_title ? 0 : 2 * AudioClip.Frequency });
			}
		}
		new GameObject("BGMController").AddComponent<BGMController>().m_BGMInfo = tracks.ToArray();

		MessageResource texts = new GameObject("MessageResource").AddComponent<MessageResource>();
		foreach (KeyValuePair<int, string> m in messages) {
			texts.MessageDatas.Add(new MessageResource.MessageData { ID = m.Key, Message = m.Value });
		}
		new GameObject("NetworkUtility").AddComponent<NetworkUtility>();
		new GameObject("NetworkController").AddComponent<NetworkController>().envSwitchURL = Environment.GetEnvironmentVariable("ENV_SWITCH_URL") ?? serverUrl + "/appi/env_switch.php";

		GameObject fade = new GameObject("Fade");
		UITexture texture = new GameObject("Texture").AddComponent<UITexture>();
		texture.transform.parent = fade.transform;
		texture.material = new Material(Shader.Find("Unlit/Transparent Colored"));
		Camera fadeCamera = new GameObject("FadeCamera").AddComponent<Camera>();
		fadeCamera.transform.parent = fade.transform;
		fadeCamera.gameObject.AddComponent<AspectRatioController>().ScreenSize = new Vector2(640f, 960f);
		set(fade.AddComponent<Fade>(), "bgCamera_", fadeCamera);

		GameObject root = new GameObject("UI Root");
		root.AddComponent<UIRoot>();
		root.AddComponent<NGUIUtilScalableUIRoot>();
		GameObject camera = new GameObject("Camera");
		camera.transform.parent = root.transform;
		camera.AddComponent<Camera>();
		camera.AddComponent<UICamera>();
		camera.AddComponent<AspectRatioController2>();
		GameObject anchor = new GameObject("Anchor");
		anchor.transform.parent = camera.transform;
		anchor.AddComponent<UIAnchor>();

		new GameObject("BootPart").AddComponent<BootPart>().m_BootPart = ePart.Logo;
		new GameObject("DebugMenuFactory").AddComponent<DebugMenuTrigger>();
	}

	/// <summary>The "debug" scene that the debug menu loads.</summary>
	public static void buildDebugScene()
	{
		DebugMenu menu = new GameObject("DebugMenu").AddComponent<DebugMenu>();
		menu.Skin = new GUISkin();
		menu.Skin.button.fontSize = 20;
		menu.Skin.box.fontSize = 20;
		GameObject top = new GameObject("DebugMenuTop");
		top.transform.parent = menu.transform;
		top.AddComponent<DebugMenuTop>();
		foreach (Type page in new Type[] { typeof(DebugMenuAutoPlay), typeof(DebugMenuBall), typeof(DebugMenuFPS), typeof(DebugMenuInput),
			typeof(DebugMenuSample), typeof(DebugMenuScore), typeof(DebugMenuSlot), typeof(DebugMenuStage), typeof(DebugMenuVibrate) }) {
			GameObject go = new GameObject(page.Name);
			go.transform.parent = top.transform;
			go.AddComponent(page);
		}
	}

	/// <summary>The "fps" scene: the frame-rate overlay object.</summary>
	public static void buildFpsScene()
	{
		new GameObject("FPS");
	}

	/// <summary>Sets a field the scene file would set, private ones ([SerializeField]) included.</summary>
	static void set(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
	}
}
