/// <summary>
/// Reaches the stage as a player does: through the title's start button.
/// </summary>
public static class StageBoot
{
	/// <summary>Builds the stage and starts it; with the tutorial on, its first page is next.</summary>
	public static string Enter(GameRun run)
	{
		return TitleTests.ToTitle(run) + run.Run("click Button01_Start") + Until(run, "frames 0", "PhaseStage1 Setup");
	}

	/// <summary>Enters the stage, taps through the tutorial and waits until play begins.</summary>
	public static string Play(GameRun run) { return Enter(run) + Tutorial(run) + Until(run, "frames 0", "Finish Auto Event Panel_Infobar"); }

	/// <summary>Taps through the tutorial's pages, one tap a page, until the tutorial is gone.</summary>
	public static string Tutorial(GameRun run)
	{
		string log = "";
		for (int i = 0; i < 100; i++) {
			log += run.Run("frames 10");
			string tutorial = run.Run("dump Panel_Tutorials2");
			if (tutorial == "") { break; }
			if (tutorial.Contains("tap_screen")) { log += run.Run("touch 320 480", "release", "frames 2"); }
		}
		return log;
	}

	/// <summary>Runs ten frames at a time until the command's answer shows the text (a minute at most).</summary>
	public static string Until(GameRun run, string command, string text)
	{
		string output = "";
		for (int i = 0; i < 360 && !output.Contains(text); i++) { output += run.Run("frames 10", command); }
		return output;
	}
}
