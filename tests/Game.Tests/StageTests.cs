using Xunit;

public class StageTests
{
	/// <summary>Runs the commands, then answers the ball's dump: its position and velocity.</summary>
	static string Ball(GameRun run, params string[] commands)
	{
		run.Run(commands);
		return run.Run("dump Ball_Luffy_0");
	}

	// J15 (with J02's loading panel): from the title the stage builds behind the loading panel and
	// starts cleanly: score 0, the retries and the ball's start position from the data, the stage
	// music, the start event and the info bar text.
	[Fact]
	public void StageBuildsAndStartsFromTheTitle()
	{
		using (GameRun run = new GameRun()) {
			run.Run("frames 200", "click Button_OK", "frames 300");
			string log = run.Run("click Button01_Start");
			log += StageBoot.Until(run, "dump Panel_Nowloading", "Now Loading");
			Assert.Contains("Label_Nowloading label=\"Now Loading...\"", log);
			log += StageBoot.Until(run, "dump Panel_Tutorials2", "page1");
			dynamic data = run.Type("DataTable").Instance;
			Assert.Contains("StagePart score=0 retries=" + data.getRetryNum(), run.Run("dump StagePart"));
			Assert.Contains("Ball_NUM\n        num01 sprite=score_number_003", run.Run("dump Panel_Stage"));
			log += StageBoot.Tutorial(run);
			Assert.Contains("[Sound] play BGM_02_stage", log);
			Assert.Contains("startAutoEvent Panel_Start", log);
			log += StageBoot.Until(run, "dump Anchor", "Panel_Infobar\n    Label label=\"Defeat the bosses and break the wall!\"");
			Assert.Contains("Panel_Infobar\n    Label label=\"Defeat the bosses and break the wall!\"", log);
			Assert.Contains("Ball_Luffy_0 position=" + data.getBall().StartPosition, Ball(run));
			log += StageBoot.Until(run, "frames 0", "Finish Auto Event Panel_Infobar");
			Assert.DoesNotContain("Error:", log);
		}
	}

	// J16: the tutorial shows its pages one tap at a time while the option is on; turned off in the
	// stage menu, the next game starts without it.
	[Fact]
	public void TutorialPagesWhileTheOptionIsOn()
	{
		string data;
		using (GameRun run = new GameRun()) {
			data = run.Data;
			StageBoot.Enter(run);
			Assert.Contains("page1 sprite=tutorial_page1\n  tap_screen", StageBoot.Until(run, "dump Panel_Tutorials2", "tap_screen"));
			string page2 = run.Run("touch 320 480", "release", "frames 40", "dump Panel_Tutorials2");
			Assert.Contains("page2 sprite=tutorial_page2\n  tap_screen", page2);
			Assert.DoesNotContain("page1", page2);
			Assert.Contains("page3 sprite", run.Run("touch 320 480", "release", "frames 40", "dump Panel_Tutorials2"));
			string started = run.Run("touch 320 480", "release", "frames 30", "dump Anchor");
			Assert.DoesNotContain("Panel_Tutorials2", started);
			Assert.Contains("Start sprite=logo_start", started);
			StageBoot.Until(run, "frames 0", "Finish Auto Event Panel_Infobar");
			run.Run("click Button_Menu", "frames 30", "click TutoCheckbox");
			Assert.Contains("tutorial\n    Label label=\"OFF\"\n  TutoCheckbox unchecked", run.Run("dump Option"));
		}
		using (GameRun run = new GameRun(data)) {
			StageBoot.Enter(run);
			string started = run.Run("frames 30", "dump Anchor");
			Assert.DoesNotContain("Panel_Tutorials2", started);
			Assert.Contains("Start sprite=logo_start", started);
		}
	}

	// J17: the menu pauses play; its tabs show the option, the how-to pages and the retire question;
	// close resumes; the menu opens by itself when the app comes back; retire goes to the title.
	[Fact]
	public void StageMenuPausesPlayAndOffersItsTabs()
	{
		using (GameRun run = new GameRun()) {
			StageBoot.Play(run);
			run.Run("click Button_Menu", "frames 30");
			string menu = run.Run("dump Panel_Stage_Dialog2");
			Assert.Contains("Button_01\n        selected", menu);
			Assert.Contains("BGM_Slider slider=1.00", menu);
			Assert.Equal(Ball(run), Ball(run, "frames 30"));
			run.Run("click Button_02", "click Button_Right");
			string howTo = run.Run("dump Panel_Stage_Dialog2");
			Assert.Contains("Button_02\n        selected", howTo);
			Assert.Contains("Howtoplay\n    page2 sprite=howto_page2\n    Button_Left", howTo);
			run.Run("click Button_03");
			string retire = run.Run("dump Panel_Stage_Dialog2");
			Assert.Contains("Button_03\n        selected", retire);
			Assert.Contains("Label01 label=\"Retire and go back to the title?\"", retire);
			run.Run("click Button_close", "frames 30");
			Assert.DoesNotContain("Popup_menu", run.Run("dump Anchor"));
			Assert.NotEqual(Ball(run), Ball(run, "frames 5"));
			run.Run("pause on", "frames 5", "pause off", "frames 5");
			Assert.Contains("Popup_menu", run.Run("dump Anchor"));
			Assert.Equal(Ball(run), Ball(run, "frames 30"));
			run.Run("click Button_03", "click Button_totitle", "frames 200");
			string title = run.Run("dump");
			Assert.Contains("TitlePart", title);
			Assert.DoesNotContain("StagePart", title);
		}
	}

	// J18: the back key asks to quit, saying the score is not kept: cancel closes the dialog and play goes on; OK goes to the title.
	[Fact]
	public void BackKeyAsksToQuit()
	{
		using (GameRun run = new GameRun()) {
			StageBoot.Play(run);
			run.Run("key Escape", "frames 30");
			Assert.Contains("Dialog\n    Label01 label=\"Go back to the title?\"\n    Label02 label=\"The score of this game will not be kept.\"\n    Button_ok\n    Button_cancel", run.Run("dump Panel_close_APP_ingame"));
			Assert.Equal(Ball(run), Ball(run, "frames 30"));
			run.Run("click Button_cancel", "frames 30");
			Assert.DoesNotContain("Button_cancel", run.Run("dump Anchor"));
			Assert.NotEqual(Ball(run), Ball(run, "frames 5"));
			run.Run("key Escape", "frames 30", "click Button_ok", "frames 200");
			string title = run.Run("dump");
			Assert.Contains("TitlePart", title);
			Assert.DoesNotContain("StagePart", title);
		}
	}

	// J28: while the menu is open the ball and a beaten enemy's comeback timer hold; with a second
	// pause taken (as the game's events do), closing the menu does not resume play; the last
	// unpause does, and the timer goes on from where it stopped.
	[Fact]
	public void PauseHoldsEverythingUntilTheLastUnpause()
	{
		using (GameRun run = new GameRun()) {
			StageBoot.Play(run);
			run.Run("collide Ball_Luffy_0 spr_Zombie", "frames 60");
			dynamic zombie = run.Type("UnityEngine.GameObject").Find("spr_Zombie").GetComponent(run.TypeOf("EnemyZombie"));
			Assert.False((bool)zombie.isRender());
			string ball = Ball(run, "click Button_Menu", "frames 30");
			Assert.Equal(ball, Ball(run, "frames 600"));
			Assert.False((bool)zombie.isRender());
			dynamic utility = run.Type("PinballUtility").Instance;
			utility.allPause(true);
			Assert.Equal(ball, Ball(run, "click Button_close", "frames 60"));
			Assert.False((bool)zombie.isRender());
			utility.allPause(false);
			Assert.NotEqual(ball, Ball(run, "frames 5"));
			run.Run("frames 200");
			Assert.False((bool)zombie.isRender());
			run.Run("frames 120");
			Assert.True((bool)zombie.isRender());
		}
	}
}
