using Xunit;

public class BootTests
{
	// J01: the saved volumes are applied, the loading panel waits hidden under Anchor, the first part is the logo.
	[Fact]
	public void BootAppliesSavedVolumesAndPreparesTheLoadingPanel()
	{
		string data;
		using (GameRun first = new GameRun()) {
			data = first.Data;
			first.Type("UnityEngine.PlayerPrefs").SetFloat("Option_Sound_BGM_Volume", 0.25f);
			first.Type("UnityEngine.PlayerPrefs").SetFloat("Option_Sound_SE_Volume", 0.5f);
		}
		using (GameRun run = new GameRun(data)) {
			string dump = run.Run("frames 3", "dump Anchor");
			dynamic sound = run.Type("SoundPlayer").Instance;
			Assert.Equal(0.25f, (float)sound.getUserVolMax(run.Enum("eAudio", "BGM")));
			Assert.Equal(0.5f, (float)sound.getUserVolMax(run.Enum("eAudio", "SE")));
			Assert.Contains("  Panel_Nowloading\n    BG\n    Label_Nowloading\n", dump);
			Assert.Contains("LogoPart", run.Run("dump"));
		}
	}

	// J03: on a first start the rules dialog waits for Button_OK, which is remembered; a later start skips it.
	[Fact]
	public void RulesDialogIsShownUntilAccepted()
	{
		string data;
		using (GameRun run = new GameRun()) {
			data = run.Data;
			Assert.Contains("Panel_Splash_Welnolio", run.Run("frames 60", "dump Anchor"));
			Assert.Contains("Button_OK", run.Run("frames 200", "dump Anchor"));
			Assert.Contains("Button_OK", run.Run("frames 300", "dump Anchor"));
			Assert.Contains("click Button_OK: done", run.Run("click Button_OK"));
			Assert.DoesNotContain("Button_OK", run.Run("frames 60", "dump Anchor"));
		}
		using (GameRun run = new GameRun(data)) {
			string seen = "";
			for (int i = 0; i < 20; i++) { seen += run.Run("frames 30", "dump Anchor"); }
			Assert.DoesNotContain("Button_OK", seen);
			Assert.Contains("Panel_Splash_Welnolio", seen);
		}
	}

	// J02: the logo part hands over to the title with the input off meanwhile, and gives the input back.
	[Fact]
	public void LogoMovesToTheTitleWithInputOffMeanwhile()
	{
		using (GameRun run = new GameRun()) {
			run.Run("frames 200", "click Button_OK", "frames 2");
			Assert.Equal(0, (int)run.Type("Input").enableCount);
			string output = run.Run("frames 200", "dump");
			Assert.Contains("TitlePart", output);
			Assert.DoesNotContain("LogoPart", output);
			Assert.Equal(1, (int)run.Type("Input").enableCount);
		}
	}
}
