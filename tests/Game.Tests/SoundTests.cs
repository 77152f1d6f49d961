using System;
using Xunit;

public class SoundTests
{
	/// <summary>Registers a BGM as a screen's BGM prefab does: a BGMResource given to SoundPlayer.setBGM.</summary>
	static void register(GameRun run, string bgm)
	{
		dynamic res = ((dynamic)Activator.CreateInstance(run.TypeOf("UnityEngine.GameObject"), bgm)).AddComponent(run.TypeOf("BGMResource"));
		res.BGM = (dynamic)Activator.CreateInstance(run.TypeOf("BGMConfig"));
		res.BGM.SoundType = run.Enum("eBGM", bgm);
		res.BGM.Clip = run.Type("UnityEngine.AudioClip").Placeholder(bgm, 4f);
		object sound = run.Type("SoundPlayer").Instance;
		sound.GetType().GetMethod("setBGM").Invoke(sound, new object[] { res });
	}

	// J34: SoundPlayer as the screens call it, as heard: a BGM not yet registered is not played; the
	// title BGM under the option's cap, faded out by the start button; the stage BGM; the reel looping
	// on its channel, paused and resumed by the slot, then stopped; stopDefault fading the stage BGM
	// out before the last stage's; stopping all stops the music and the reel.
	[Fact]
	public void ScreensPlayTheirMusicAndEffects()
	{
		using (GameRun run = new GameRun()) {
			run.Run("frames 3");
			dynamic sound = run.Type("SoundPlayer").Instance;
			dynamic events = run.Type("EventPlayer").Instance;
			dynamic bgm = run.Enum("eAudio", "BGM"), se = run.Enum("eAudio", "SE"), reel = run.Enum("eSE", "SE_016_reel"), loop = run.Enum("eSEAudio", "Loop2");
			sound.playBGMDefault(run.Enum("eBGM", "BGM_02_stage"));
			Assert.DoesNotContain("[Sound] play", run.Run("frames 1"));
			foreach (string name in new[] { "BGM_01_title", "BGM_02_stage", "BGM_03_stage_last" }) { register(run, name); }
			sound.setUserVolMax(bgm, 0.5f);

			sound.playBGMDefault(run.Enum("eBGM", "BGM_01_title"));
			Assert.Contains("[Sound] play BGM_01_title (volume 0.50)", run.Run("frames 1"));
			sound.playSEDefault(run.Enum("eSE", "SE_014_decide2"), run.Enum("eSEAudio", "OneShot1"));
			events.StartCoroutine(sound.stop(bgm, true, 1f, 0f, 0.8f, false));
			string fading = run.Run("frames 24", "dump SoundPlayer");
			Assert.Contains("[Sound] one-shot SE_014_decide2 (volume 1.00)", fading);
			Assert.Contains("playing=BGM_01_title volume=0.25", fading);
			Assert.Contains("[Sound] stop BGM_01_title (volume 0.00)", run.Run("frames 25"));

			sound.playBGMDefault(run.Enum("eBGM", "BGM_02_stage"));
			sound.playSEDefault(reel, loop);
			string stage = run.Run("frames 1");
			Assert.Contains("[Sound] play BGM_02_stage (volume 0.50)", stage);
			Assert.Contains("[Sound] play SE_016_reel (volume 1.00)", stage);
			run.Run("frames 90");
			Assert.True(sound.isPlaying(se, 3));
			events.StartCoroutine(sound.stop(3, se, false, 1f, 0f, 2f, true));
			Assert.Contains("[Sound] pause SE_016_reel", run.Output);
			Assert.False(sound.isPlaying(se, 3));
			sound.playSEDefault(reel, loop);
			Assert.Contains("Restart SE = SE_016_reel", run.Output);
			Assert.True(sound.isPlaying(se, 3));
			events.StartCoroutine(sound.stop(3, se, false, 1f, 0f, 2f, false));
			Assert.Contains("[Sound] stop SE_016_reel", run.Output);

			events.StartCoroutine(sound.stopDefault(bgm));
			Assert.Contains("playing=BGM_02_stage volume=0.25", run.Run("frames 60", "dump SoundPlayer"));
			Assert.Contains("[Sound] stop BGM_02_stage (volume 0.00)", run.Run("frames 61"));
			sound.playBGMDefault(run.Enum("eBGM", "BGM_03_stage_last"));
			Assert.Contains("[Sound] play BGM_03_stage_last (volume 0.50)", run.Run("frames 1"));
			sound.playSEDefault(reel, loop);
			run.Run("frames 1");
			int from = run.Output.Length;
			events.StartCoroutine(sound.stop(run.Enum("eAudio", "All"), false, 1f, 0f, 2f, false));
			string all = run.Output.Substring(from);
			Assert.Contains("[Sound] stop BGM_03_stage_last", all);
			Assert.Contains("[Sound] stop SE_016_reel", all);
		}
	}

	// BGMController's tracks (the stage track: 10 s, restart sample at 2 s): a fade-in to the saved
	// BGM volume, a pause that resumes where it was, its last second passed by going back to the
	// restart sample, and a fade-out that crosses that jump still stops the track.
	[Fact]
	public void TrackFadesPausesLoopsFromItsRestartSampleAndFadesOut()
	{
		using (GameRun run = new GameRun()) {
			run.Run("frames 3");
			run.Type("GlobalGameData").SaveOptionSoundVolume(0.5f, 1f);
			dynamic tracks = run.Type("BGMController");
			dynamic source = tracks.m_this.transform.GetChild(1).audio;
			tracks.SPlayBGM(1, 1f);
			Assert.Contains("[Sound] play BGM_02_stage", run.Run("frames 1"));
			Assert.Contains("playing=BGM_02_stage volume=0.25", run.Run("frames 30", "dump BGMController"));
			Assert.Contains("playing=BGM_02_stage volume=0.50", run.Run("frames 40", "dump BGMController"));

			tracks.SPauseBGM(1);
			float paused = source.time;
			run.Run("frames 60");
			Assert.Contains("[Sound] pause BGM_02_stage", run.Output);
			Assert.True(tracks.SIsPauseBGM(1));
			tracks.SPlayBGM(1, 1f);
			Assert.Contains("playing=BGM_02_stage volume=0.50", run.Run("frames 1", "dump BGMController"));
			Assert.InRange((float)source.time, paused, paused + 0.05f);

			run.Run("frames " + (int)((11f - paused) * 60));
			Assert.True(tracks.SIsPlayBGM(1));
			Assert.InRange((float)source.time, 3.9f, 4.1f);

			run.Run("frames " + (int)((8.5f - (float)source.time) * 60));
			tracks.SStopBGM(1, 1f);
			Assert.Contains("[Sound] stop BGM_02_stage", run.Run("frames 70"));
			Assert.False(tracks.SIsPlayBGM(1));
		}
	}
}
