using Xunit;

public class DebugMenuTests
{
	// Opens the menu as a tester does: a tap on the "Debug Menu" label in the bottom-left corner.
	static string open(GameRun run) { return run.Run("frames 5", "touch 10 10", "frames 1", "release", "frames 2", "dump"); }

	// J32: open, the page list, a page and Return, Repeat/Repeated, Closed; the label stays.
	[Fact]
	public void MenuOpensMovesBetweenPagesAndCloses()
	{
		using (GameRun run = new GameRun()) {
			string menu = open(run);
			Assert.Contains("GUI [box] MenuTop", menu);
			Assert.Contains("GUI [button] FPS", menu);
			Assert.Contains("GUI [box] FPS", run.Run("gui FPS", "dump"));
			Assert.Contains("GUI [box] MenuTop", run.Run("gui Return", "dump"));
			Assert.Contains("GUI [button] Repeated", run.Run("gui Repeat", "dump"));
			string closed = run.Run("gui Closed", "frames 1", "dump");
			Assert.DoesNotContain("GUI ", closed);
			Assert.DoesNotContain("DebugMenuTop", closed);
			Assert.Contains("DebugMenuFactory text=\"Debug Menu\"", closed);
			Assert.Contains("GUI [box] MenuTop", open(run));
		}
	}

	// J33: the pages that need no stage: FPS loads and unloads its overlay, Input moves the
	// counter, Sample's rows and text field, Vibrate vibrates only while its switch is on.
	[Fact]
	public void PagesDoWhatTheirRowsSay()
	{
		using (GameRun run = new GameRun()) {
			open(run);
			run.Run("gui FPS");
			Assert.Contains("\nFPS\n", run.Run("gui Load", "dump"));
			Assert.DoesNotContain("\nFPS\n", run.Run("gui UnLoad", "frames 1", "dump"));

			run.Run("gui Return", "gui Input", "frames 200");
			Assert.Contains("Enable : 0", run.Run("gui <", "dump"));
			Assert.Contains("Enable : 1", run.Run("gui >", "dump"));

			run.Run("gui Return", "gui Sample");
			Assert.Contains("123456789012345678901 : 1", run.Run("gui > #1", "dump"));
			Assert.Contains("123456789012345678900 : True", run.Run("gui > #7", "dump"));
			Assert.Contains("[field] Input:hello", run.Run("type hello", "frames 1", "dump"));

			run.Run("gui Return", "gui Vibrate");
			Assert.Contains("[Vibrate]", run.Run("gui Vibrate"));
			string off = run.Run("gui Enable : True", "gui Vibrate", "dump");
			Assert.DoesNotContain("[Vibrate]", off);
			Assert.Contains("Enable : False", off);
			Assert.Contains("[Vibrate]", run.Run("gui Enable : False", "gui Vibrate"));
		}
	}

	/// <summary>In a game: opens the menu and a page.</summary>
	static string page(GameRun run, string name)
	{
		StageBoot.Play(run);
		PlayTests.Launch(run);
		return open(run) + run.Run("gui " + name, "dump");
	}

	// J33, Score: set, add, scale and clear.
	[Fact]
	public void ScorePageSetsAddsScalesAndClears()
	{
		using (GameRun run = new GameRun()) {
			page(run, "Score");
			run.Run("gui >", "gui SetScore: 100");
			Assert.Contains("score=100 ", run.Run("dump StagePart"));
			Assert.Contains("score=200 ", run.Run("gui AddScore: 100", "dump StagePart"));
			Assert.Contains("SetScore: 1100", run.Run("gui > #2", "gui > #0", "dump"));
			dynamic data = run.Type("GlobalGameData");
			data.SaveScore(data.LoadRanking(0));
			run.Type("UnityEngine.PlayerPrefs").SetString("Score_Score", "777");
			run.Run("gui ScoreDataClear");
			Assert.Equal(0UL, (ulong)data.LoadScore().score);
		}
	}

	// J33, Stage: the invincible ball, the ball's power, pause and size, the bosses' HP, a jump to stage 2,
	// a ball more, lives.
	[Fact]
	public void StagePageRows()
	{
		using (GameRun run = new GameRun()) {
			page(run, "Stage");
			Assert.Contains("Ball_Luffy_0 position=(3.0,", run.Run("gui MUTEKI : FALSE") + StageBoot.Until(run, "dump Ball_Luffy_0", "position=(3.0,"));
			run.Run("gui MUTEKI : TRUE", "move Ball_Luffy_0 0 14 -0.5");
			dynamic ball = run.Type("UnityEngine.GameObject").Find("Ball_Luffy_0").GetComponent(run.TypeOf("Ball"));
			dynamic v = ball.rigidbody.velocity;
			run.Run(string.Format(System.Globalization.CultureInfo.InvariantCulture, "push Ball_Luffy_0 {0} {1} {2}", -v.x, -v.y, -v.z));
			run.Run("gui > #4", "gui BallPower : 11", "gui BossHP : 1", "frames 30");
			Assert.Equal(11, (int)ball.getAtkPower());
			Assert.Equal(1, (int)run.Type("UnityEngine.GameObject").Find("spr_Moria").GetComponent(run.TypeOf("EnemyBase")).getHP());
			Assert.Contains("BallPause : 1", run.Run("gui > #7", "dump"));
			Assert.Contains("BallPause : 0", run.Run("gui < #7", "dump"));
			Assert.Contains("BallSize : L", run.Run("gui < #5", "dump"));
			Assert.Contains("SET Seize : L", run.Run("gui BallSize : L") + StageBoot.Until(run, "frames 0", "SET Seize"));
			Assert.Equal(2f, (float)ball.transform.localScale.x);
			run.Run("gui BallSize : L", "frames 30");
			Assert.Equal(2, (int)ball.getAtkPower());
			Assert.Contains("SET Seize : M", run.Run("gui > #5", "gui BallSize : M"));
			Assert.Equal(1f, (float)ball.transform.localScale.x);
			Assert.Contains("PhaseStage2 Setup", run.Run("gui Transition : 1") + StageBoot.Until(run, "frames 0", "PhaseStage2 Setup"));
			Assert.Contains("Ball_Luffy_1 position", run.Run("gui BallIncrease", "frames 30", "dump Ball_Luffy_1"));
			Assert.Contains("retries=4", run.Run("gui > #2", "dump StagePart"));
		}
	}

	// J33, Slot: the lamp rows light the lamps (three start the reels), cancel, pause and the
	// shutters. (Forcing patterns and misses: SlotTests.)
	[Fact]
	public void SlotPageRows()
	{
		using (GameRun run = new GameRun()) {
			page(run, "Slot");
			Assert.Contains("Hit Lamp Left[ True ]", run.Run("gui Hit Lamp Left[ False ]", "dump"));
			Assert.Contains("SE_016_reel", run.Run("gui Hit Lamp Center[ False ]", "gui Hit Lamp Right[ False ]") + StageBoot.Until(run, "frames 0", "SE_016_reel"));
			Assert.Contains("Cancel [ True ]", run.Run("gui Cancel [ False ]", "dump"));
			Assert.Contains("Pause On [ True 1]", run.Run("gui Pause On [ False 0]", "dump"));
			Assert.Contains("Pause On [ False 0]", run.Run("gui Pause Off [ True 1]", "dump"));
			Assert.Contains("Marine Shatter On", run.Run("gui Marine Shatter On", "frames 60", "gui Marine Shatter Off", "frames 60", "dump"));
		}
	}

	// J33, Ball: a held touch drags the ball, the release gives it the page's velocity; Transition
	// adds a ball, sent up from the top of the table.
	[Fact]
	public void BallPageDragsAndSendsBalls()
	{
		using (GameRun run = new GameRun()) {
			page(run, "Ball");
			run.Run("gui > #1", "gui Enable : FALSE", "touch 320 480", "frames 3");
			Assert.Contains("Ball_Luffy_0 position=(0.0, 0.0, -0.5)", run.Run("dump Ball_Luffy_0"));
			Assert.Contains("velocity=(0.0, 10.0, 0.0)", run.Run("release", "frames 1", "dump Ball_Luffy_0"));
			run.Run("gui Enable : TRUE", "gui Transition");
			Assert.Contains("Ball_Luffy_1 position=(0.0, 3", run.Run("dump Ball_Luffy_1"));
		}
	}

	// J33, AutoPlay: turned on at the start (rules once accepted), the game plays itself from the
	// title through the stage and the game over to the result and back; the host only plays the
	// engine's part (the ball's contact with the plunger, and its drain after each launch).
	[Fact]
	public void AutoPlayPlaysThroughTheGame()
	{
		using (GameRun run = new GameRun()) {
			run.Type("UnityEngine.PlayerPrefs").SetInt("Rules_Accept", 1);
			open(run);
			run.Run("gui AutoPlay", "gui Enable : FALSE", "gui Closed");
			string log = "";
			for (int i = 0; i < 60 && !log.Contains("SE_015_result"); i++) {
				log += run.Run("frames 30", "collide Ball_Luffy_0 Rack", "frames 120", "move Ball_Luffy_0 0 -20 -0.5");
			}
			Assert.Contains("PhaseGameOver Setup", log);
			Assert.True(log.IndexOf("PhaseGameOver Setup") < log.IndexOf("[Sound] one-shot SE_015_result"), log);
			Assert.Contains("PhaseBegin Setup", StageBoot.Until(run, "frames 0", "PhaseBegin Setup"));
		}
	}
}
