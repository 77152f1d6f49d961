using System;
using Xunit;

public class SceneTests
{
	/// <summary>A new object of the run with a component of the game's or the engine's type.</summary>
	static dynamic make(GameRun run, string name, string component)
	{
		dynamic go = Activator.CreateInstance(run.TypeOf("UnityEngine.GameObject"), name);
		return go.AddComponent(run.TypeOf(component));
	}

	// J35: on a taller screen (720 x 1280) the UI camera and the fade's camera show the 640 x 960
	// game between bars above and below, and the UI root is made taller to fill the width.
	[Fact]
	public void TallScreenIsLetterboxedAndTheUIRootRaised()
	{
		using (GameRun run = new GameRun(screen: "720x1280")) {
			run.Run("frames 2");
			dynamic objects = run.Type("UnityEngine.GameObject");
			Assert.Equal("(x:0.00, y:0.08, width:1.00, height:0.84)", objects.Find("Camera").camera.rect.ToString());
			Assert.Equal("(x:0.00, y:100.00, width:720.00, height:1080.00)", objects.Find("FadeCamera").camera.pixelRect.ToString());
			dynamic root = objects.Find("UI Root").GetComponent(run.TypeOf("UIRoot"));
			Assert.False(root.automatic);
			Assert.Equal(1137, root.manualHeight);
		}
	}

	// OptionSaveData (boot scene): option sliders that appear show the saved volumes, a slide is
	// saved, and sliders made again show the new value.
	[Fact]
	public void OptionSlidersKeepInStepWithTheSavedVolumes()
	{
		using (GameRun run = new GameRun()) {
			dynamic prefs = run.Type("UnityEngine.PlayerPrefs");
			prefs.SetFloat("Option_Sound_BGM_Volume", 0.25f);
			prefs.SetFloat("Option_Sound_SE_Volume", 0.5f);
			run.Run("frames 3");
			dynamic bgm = make(run, "BGM_Slider", "UISlider");
			make(run, "SE_Slider", "UISlider");
			string shown = run.Run("frames 1", "dump BGM_Slider", "dump SE_Slider");
			Assert.Contains("BGM_Slider slider=0.25", shown);
			Assert.Contains("SE_Slider slider=0.50", shown);

			bgm.sliderValue = 0.75f;
			run.Run("frames 1");
			Assert.Equal(0.75f, (float)prefs.GetFloat("Option_Sound_BGM_Volume", 0f));
			run.Type("UnityEngine.Object").Destroy(bgm.gameObject);
			run.Run("frames 1");
			make(run, "BGM_Slider", "UISlider");
			Assert.Contains("BGM_Slider slider=0.75", run.Run("frames 1", "dump BGM_Slider"));
		}
	}

	// J35, Billboard (on the small enemies' sprite views, following): in the stage they turn about their x axis
	// to face the stage camera.
	[Fact]
	public void EnemiesTurnToTheStageCamera()
	{
		using (GameRun run = new GameRun()) {
			StageBoot.Play(run);
			dynamic objects = run.Type("UnityEngine.GameObject");
			dynamic zombie = objects.Find("spr_Zombie").transform;
			dynamic from = zombie.position - objects.Find("StageCamera").transform.position;
			double length = Math.Sqrt(from.y * from.y + from.z * from.z);
			Assert.Equal(0, (float)zombie.forward.x, 3);
			Assert.Equal(from.y / length, (float)zombie.forward.y, 3);
			Assert.Equal(from.z / length, (float)zombie.forward.z, 3);
		}
	}
}
