using System;
using Xunit;

public class TitleTests
{
	/// <summary>Through the splash and the rules dialog to the title, its intro over.</summary>
	public static string ToTitle(GameRun run) { return run.Run("frames 200", "click Button_OK", "frames 300"); }

	// J04: the title music starts, the intro animation holds the buttons until it ends.
	[Fact]
	public void TitleMusicAndIntroThenButtonsAnswer()
	{
		using (GameRun run = new GameRun()) {
			string log = run.Run("frames 200", "click Button_OK", "frames 40");
			Assert.Contains("[Sound] play BGM_01_title", log);
			Assert.Contains("not taken", run.Run("click Button06_howtoplay"));
			run.Run("frames 100");
			Assert.Contains("click Button06_howtoplay: done", run.Run("click Button06_howtoplay"));
		}
	}

	// J05: the start button fades the music out, then the stage part is made and loads.
	[Fact]
	public void StartButtonFadesTheMusicAndStartsTheStage()
	{
		using (GameRun run = new GameRun()) {
			ToTitle(run);
			string log = run.Run("click Button01_Start", "frames 120");
			Assert.Contains("[Sound] stop BGM_01_title", log);
			Assert.Contains("\nStagePart", run.Run("dump"));
		}
	}

	// J06: how-to pages: open on the first, right and left turn them, back returns to the title.
	[Fact]
	public void HowToPagesTurnAndBackCloses()
	{
		using (GameRun run = new GameRun()) {
			ToTitle(run);
			Assert.Contains("page1 sprite", run.Run("click Button06_howtoplay", "frames 60", "dump Panel_HowToPlay2"));
			string right = run.Run("click Button_Right", "dump Panel_HowToPlay2");
			Assert.Contains("page2 sprite", right);
			Assert.DoesNotContain("page1 sprite", right);
			Assert.Contains("page1 sprite", run.Run("click Button_Left", "dump Panel_HowToPlay2"));
			Assert.Contains("Panel_Title", run.Run("click Button_Back", "frames 60", "dump Anchor"));
		}
	}

	// J07, J08: a slider change is heard at once and saved, the checkboxes are saved with their
	// labels; reopened and after a restart the saved values are shown and applied.
	[Fact]
	public void OptionsAreHeardSavedAndShownAgain()
	{
		string data;
		using (GameRun run = new GameRun()) {
			data = run.Data;
			ToTitle(run);
			run.Run("click Button03_option", "frames 60", "slide BGM_Slider 0.3");
			Assert.Contains("playing=BGM_01_title volume=0.80", run.Run("slide BGM_Slider 0.8", "dump SoundPlayer"));
			run.Run("slide BGM_Slider 0.3", "slide SE_Slider 0.6", "click TutoCheckbox");
			Assert.Contains("playing=BGM_01_title volume=0.30", run.Run("dump SoundPlayer"));
			Assert.Equal(0.3f, (float)run.Type("SoundPlayer").Instance.getUserVolMax(run.Enum("eAudio", "BGM")));
			Assert.Equal(0.6f, (float)run.Type("SoundPlayer").Instance.getUserVolMax(run.Enum("eAudio", "SE")));
			string option = run.Run("click Button_Back", "frames 60", "click Button03_option", "frames 60", "dump Panel_Option");
			Assert.Contains("BGM_Slider slider=0.30", option);
			Assert.Contains("Label label=\"OFF\"\n  TutoCheckbox unchecked", option);
			Assert.Contains("Label label=\"ON\"\n  VibCheckbox checked", run.Run("click VibCheckbox", "click VibCheckbox", "dump Panel_Option"));
		}
		using (GameRun run = new GameRun(data)) {
			ToTitle(run);
			Assert.Equal(0.3f, (float)run.Type("SoundPlayer").Instance.getUserVolMax(run.Enum("eAudio", "BGM")));
			string option = run.Run("click Button03_option", "frames 60", "dump Panel_Option");
			Assert.Contains("SE_Slider slider=0.60", option);
			Assert.Contains("TutoCheckbox unchecked", option);
			Assert.False((bool)run.Type("GlobalGameData").LoadTutorialFlag());
		}
	}

	// J09, J10: the saved top three digit by digit with the send condition; sending shows the OK
	// window and remembers it; with the server down the error window shows; both close.
	[Fact]
	public void HighScoresAreShownAndTheBestIsSent()
	{
		using (GameRun run = new GameRun()) {
			foreach (ulong score in new ulong[] { 1234567890, 5000, 98 }) {
				dynamic entry = Activator.CreateInstance(run.TypeOf("GlobalGameData+PrefsScoreData"));
				entry.score = score;
				run.Type("GlobalGameData").SaveRanking(entry);
			}
			ToTitle(run);
			string scores = run.Run("click Button02_score", "frames 60", "dump Panel_Score");
			Assert.Contains("1st_score\n        num01 sprite=score_num_0\n        num02 sprite=score_num_9\n        num03 sprite=score_num_8\n        num04 sprite=score_num_7", scores);
			Assert.Contains("2nd_score\n        num01 sprite=score_num_0\n        num02 sprite=score_num_0\n        num03 sprite=score_num_0\n        num04 sprite=score_num_5", scores);
			Assert.Contains("3rd_score\n        num01 sprite=score_num_8\n        num02 sprite=score_num_9\n", scores);
			Assert.Contains("Label_Send_condition label=\"Best score ranking: not sent yet\"", scores);

			run.Run("server off");
			Assert.Contains("RESULT_SENDSCORE_ERROR", run.Run("click Button_Send_Score", "frames 30", "dump Panel_Communication"));
			Assert.DoesNotContain("RESULT_SENDSCORE_ERROR", run.Run("click Button_OK", "frames 30", "dump Panel_Communication"));
			run.Run("server on");
			string sent = run.Run("click Button_Send_Score", "frames 30", "dump Panel_Communication");
			Assert.Contains("\"score\":1234567890", sent);
			Assert.Contains("RESULT_SENDSCORE_OK", sent);
			Assert.Equal(1, (int)run.Type("UnityEngine.PlayerPrefs").GetInt("Score_Transmission_Active", 0));
			Assert.DoesNotContain("RESULT_SENDSCORE_OK", run.Run("click Button_OK", "frames 30", "dump Panel_Communication"));
			Assert.Contains("Best score ranking: sent", run.Run("dump Panel_Score"));
		}
	}

	/// <summary>A run that arrives at the title as from a result screen, with trophy 1 New.</summary>
	static GameRun fromResult(bool rated)
	{
		GameRun run = new GameRun();
		run.Type("GlobalGameData").pushResultBtnTitle = true;
		run.Type("UnityEngine.PlayerPrefs").SetInt("trophy_0", 1);
		run.Type("UnityEngine.PlayerPrefs").SetInt("EvaluateApp_Flag", rated ? 1 : 0);
		return run;
	}

	// J11: the start-up handshake; New trophies bring the prompt: OK registers them, cancel
	// leaves them unregistered; with the server down the server-error notice shows and closes.
	[Fact]
	public void HandshakeTrophyPromptAndServerErrorNotice()
	{
		using (GameRun run = fromResult(true)) {
			string title = ToTitle(run);
			Assert.Contains("/appi/game/game_initiate.php", title);
			Assert.Contains("CONFIRM_REGISTTROPHY", run.Run("dump Panel_Trophy"));
			string ok = run.Run("click Button_OK", "frames 60", "dump Panel_Trophy");
			Assert.Contains("trophy_puzzle_achieve_regist.php {\"appli_id\":\"4\",\"puzzle_id\":1,\"list\":[{\"achieve_id\":1}]}", ok);
			Assert.Contains("RESULT_REGISTTROPHY_OK", ok);
			Assert.Equal(3, (int)run.Type("UnityEngine.PlayerPrefs").GetInt("trophy_0", 0));
			Assert.DoesNotContain("RESULT_REGISTTROPHY_OK", run.Run("click Button_OK", "frames 60", "dump Panel_Trophy"));
		}
		using (GameRun run = fromResult(true)) {
			ToTitle(run);
			Assert.DoesNotContain("regist.php", run.Run("click Button_cancel", "frames 60"));
			Assert.Equal(2, (int)run.Type("UnityEngine.PlayerPrefs").GetInt("trophy_0", 0));
		}
		using (GameRun run = new GameRun()) {
			run.Run("server off");
			ToTitle(run);
			Assert.Contains("SERVER_ERROR_OK", run.Run("dump Panel_Communication"));
			Assert.DoesNotContain("SERVER_ERROR_OK", run.Run("click Button_OK", "frames 30", "dump Panel_Communication"));
		}
	}

	// J12: after a result the rate prompt shows, at most once in 10 days; "don't rate" is kept.
	[Fact]
	public void RatePromptAfterAResultAtMostEveryTenDays()
	{
		string data;
		using (GameRun run = fromResult(false)) {
			data = run.Data;
			ToTitle(run);
			Assert.Contains("AskToRate", run.Run("dump Panel_SystemDialog"));
			run.Run("click Button_03_dont_rate", "frames 60");
			Assert.Equal(1, (int)run.Type("UnityEngine.PlayerPrefs").GetInt("EvaluateApp_Flag", 0));
		}
		using (GameRun run = new GameRun(data)) {
			run.Type("GlobalGameData").pushResultBtnTitle = true;
			run.Type("UnityEngine.PlayerPrefs").SetString("EvaluateApp_Time", "2000/01/01 00:00:00");
			ToTitle(run);
			Assert.DoesNotContain("AskToRate", run.Run("dump"));
		}
		using (GameRun run = fromResult(false)) {
			run.Type("UnityEngine.PlayerPrefs").SetString("EvaluateApp_Time", DateTime.Now.AddDays(-9).ToString("yyyy/MM/dd HH:mm:ss"));
			ToTitle(run);
			Assert.DoesNotContain("AskToRate", run.Run("dump"));
		}
	}

	// J13: the portal link (or the connect-error window), the terms page and the house ad open their URLs.
	[Fact]
	public void LinksOpenTheirPages()
	{
		using (GameRun run = new GameRun()) {
			ToTitle(run);
			Assert.Contains("[OpenURL] http://127.0.0.1:", run.Run("click Button05_mojack", "frames 30"));
			Assert.Contains("/terms/terms_list.php?id=9", run.Run("click Button04_rules", "frames 30"));
			Assert.Contains("/ad\n", run.Run("click button_AdMob", "frames 30"));
		}
		using (GameRun run = new GameRun()) {
			run.Run("server off");
			ToTitle(run);
			run.Run("click Button_OK", "frames 30");
			string error = run.Run("click Button05_mojack", "frames 30", "dump Panel_Communication");
			Assert.DoesNotContain("[OpenURL]", error);
			Assert.Contains("CONNECT_ERROR_OK", error);
		}
	}

	// J14: the back key closes an open sub-menu, else asks to quit: cancel closes, ok quits.
	[Fact]
	public void BackKeyClosesASubMenuElseAsksToQuit()
	{
		using (GameRun run = new GameRun()) {
			ToTitle(run);
			run.Run("click Button03_option", "frames 60", "key Escape", "frames 60");
			Assert.DoesNotContain("Panel_Option", run.Run("dump Anchor"));
			Assert.Contains("Button_cancel", run.Run("key Escape", "frames 60", "dump Panel_close_APP"));
			Assert.DoesNotContain("Panel_close_APP", run.Run("click Button_cancel", "frames 60", "dump Anchor"));
			Assert.Contains("[Quit]", run.Run("key Escape", "frames 60", "click Button_ok", "frames 60"));
		}
	}
}
