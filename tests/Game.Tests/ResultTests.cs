using System;
using Xunit;

public class ResultTests
{
	/// <summary>Plays a game that ends with the score: the last ball is lost, then the cut-in and a tap.</summary>
	static string GameOver(GameRun run, ulong score)
	{
		StageBoot.Play(run);
		dynamic parameter = run.Type("PinballParameter").Instance;
		parameter.setRetryNum(0);
		parameter.setScore(score);
		string log = PlayTests.Launch(run) + run.Run("move Ball_Luffy_0 0 -20 -0.5");
		log += StageBoot.Until(run, "frames 0", "Finish Auto Event Cutin10") + run.Run("touch 320 480", "release");
		return log + StageBoot.Until(run, "dump", "Panel_GameOver2");
	}

	static string Digits(string dump, string name)
	{
		int at = dump.IndexOf(name + "\n");
		string digits = "";
		for (int i = 0; i < 10; i++) {
			at = dump.IndexOf("sprite=result_num_", at) + 18;
			digits = dump[at] + digits;
		}
		return digits;
	}

	// J29, J30: the score counts up after the slide-in, its buttons wait, and a tap skips to its end; a new record shows
	// its badge and is saved (ranking, best score, trophies); a member sends it: communicating, the OK
	// window, and OK returns to the result with the sent text; with the server down, the error window.
	[Fact]
	public void ScoreCountsUpIsSavedAndSent()
	{
		using (GameRun run = new GameRun()) {
			GameOver(run, 1234567);
			string counting = run.Run("frames 60", "dump Panel_GameOver2");
			Assert.NotEqual("0001234567", Digits(counting, "score"));
			Assert.Contains("Newrecord sprite", counting);
			Assert.Contains("Button_toTitle: not taken\n> click Button_sendscore: not taken", run.Run("click Button_toTitle", "click Button_sendscore"));
			string skipped = run.Run("touch 320 480", "release", "frames 2", "dump Panel_GameOver2");
			Assert.Equal("0001234567", Digits(skipped, "score"));
			Assert.Equal("0001234567", Digits(skipped, "Highscore"));
			dynamic data = run.Type("GlobalGameData");
			Assert.Equal(1234567UL, (ulong)data.LoadRanking(0).score);
			Assert.Equal(1234567UL, (ulong)data.LoadScore().score);
			Assert.Equal(1, (int)run.Type("UnityEngine.PlayerPrefs").GetInt("trophy_14", 0));
			Assert.Equal(1, (int)run.Type("UnityEngine.PlayerPrefs").GetInt("trophy_15", 0));

			run.Run("server off");
			Assert.Contains("RESULT_SENDSCORE_ERROR", run.Run("click Button_sendscore", "frames 30", "dump Panel_Communication"));
			run.Run("click Button_OK", "frames 30", "server on");
			string sent = run.Run("click Button_sendscore", "frames 30", "dump Panel_Communication");
			Assert.Contains("{\"appli_id\":\"4\",\"score\":1234567}", sent);
			Assert.Contains("RESULT_SENDSCORE_OK", sent);
			string back = run.Run("click Button_OK", "frames 30", "dump Anchor");
			Assert.DoesNotContain("RESULT_SENDSCORE_OK", back);
			Assert.Contains("Label_Newrecord label=\"New record! Send it to the ranking.\"", back);
		}
	}

	// J31: back to the title, where the rate prompt follows the first result; once rated, a game
	// that earned trophies brings the trophy prompt; the score is on the high-score page.
	[Fact]
	public void BackToTheTitleWithTheRateThenTheTrophyPrompt()
	{
		string data;
		using (GameRun run = new GameRun()) {
			data = run.Data;
			GameOver(run, 5000);
			run.Run("frames 400", "click Button_toTitle");
			Assert.Contains("AskToRate", StageBoot.Until(run, "dump Anchor", "AskToRate"));
			run.Run("click Button_03_dont_rate", "frames 60");
		}
		using (GameRun run = new GameRun(data)) {
			GameOver(run, 600000);
			run.Run("frames 400", "click Button_toTitle");
			Assert.Contains("CONFIRM_REGISTTROPHY", StageBoot.Until(run, "dump Anchor", "CONFIRM_REGISTTROPHY"));
			run.Run("click Button_cancel", "frames 60", "click Button02_score", "frames 60");
			string scores = run.Run("dump Panel_Score");
			Assert.Contains("1st_score\n        num01 sprite=score_num_0\n        num02 sprite=score_num_0\n        num03 sprite=score_num_0\n        num04 sprite=score_num_0\n        num05 sprite=score_num_0\n        num06 sprite=score_num_6", scores);
			Assert.Contains("2nd_score\n        num01 sprite=score_num_0\n        num02 sprite=score_num_0\n        num03 sprite=score_num_0\n        num04 sprite=score_num_5", scores);
		}
	}

	// The rules the result rests on: the ranking keeps the top three in order, a tie goes below
	// the equal score with the same place, and a score that beats none is not entered; trophies
	// earned in a game go from None to New, and those already registered stay.
	[Fact]
	public void RankingOrderTiesAndTrophyStates()
	{
		using (GameRun run = new GameRun()) {
			dynamic data = run.Type("GlobalGameData");
			foreach (ulong score in new ulong[] { 300, 500, 500, 100, 200 }) {
				dynamic entry = Activator.CreateInstance(run.TypeOf("GlobalGameData+PrefsScoreData"));
				entry.score = score;
				data.SaveRanking(entry);
			}
			Assert.Equal("500/1 500/1 300/3", data.LoadRanking(0).score + "/" + data.LoadRanking(0).order + " " + data.LoadRanking(1).score + "/" + data.LoadRanking(1).order + " " + data.LoadRanking(2).score + "/" + data.LoadRanking(2).order);

			dynamic prefs = run.Type("UnityEngine.PlayerPrefs");
			prefs.SetInt("trophy_1", 3);
			data.ClearTrophyInGame();
			data.SetTrophyInGame(run.Enum("GlobalGameData+TrophyType", "No_01"));
			data.SetTrophyInGame(run.Enum("GlobalGameData+TrophyType", "No_02"));
			data.SaveTrophyInGame();
			Assert.Equal("1 3 0", prefs.GetInt("trophy_0", 0) + " " + prefs.GetInt("trophy_1", 0) + " " + prefs.GetInt("trophy_2", 0));
		}
	}
}
