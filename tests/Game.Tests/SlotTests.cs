using System;
using System.Linq;
using System.Reflection;
using Xunit;

public class SlotTests
{
	/// <summary>Opens the debug menu's Slot page, whose rows force the slots' results.</summary>
	static void Page(GameRun run) { run.Run("touch 10 10", "frames 1", "release", "frames 2", "gui Slot"); }

	/// <summary>Runs until the slot under way is over (its reel sound stops, its shutters close); answers the log.</summary>
	static string Done(GameRun run) { return StageBoot.Until(run, "frames 0", "[Sound] pause SE_016_reel") + run.Run("frames 90"); }

	/// <summary>A ball through the jackpot's three lamps, then the slot they start.</summary>
	static string Lamps(GameRun run) { return run.Run("trigger Ball_Luffy_0 collision01_left", "trigger Ball_Luffy_0 collision02_center", "trigger Ball_Luffy_0 collision03_right") + Done(run); }

	/// <summary>The ball into the hole, then the hole slot.</summary>
	static string Hole(GameRun run) { return run.Run("move Ball_Luffy_0 5 2 -0.5", "trigger Ball_Luffy_0 hole_01") + Done(run); }

	/// <summary>The angles about x the reels (normal or hole) stand at, left to right, in whole degrees.</summary>
	static string[] Reels(GameRun run, string kind)
	{
		return new[] { "left", "center", "right" }.Select(side => {
			dynamic f = run.Type("UnityEngine.GameObject").Find("reel_" + kind + "_" + side).transform.forward;
			return (string)Math.Round((Math.Atan2(-f.y, f.z) * 180 / Math.PI + 360) % 360).ToString();
		}).ToArray();
	}

	/// <summary>A non-public field of a game object's component.</summary>
	static dynamic Field(GameRun run, object of, string type, string name) { return run.TypeOf(type).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(of); }

	/// <summary>Sets the percents of one row of a lottery table (a SlotLotteryData field), entry by entry from the first.</summary>
	static void Odds(GameRun run, string table, int row, params int[] percents)
	{
		dynamic rows = Field(run, run.Type("DataTable").Instance.slotLotteryData.GetComponent(run.TypeOf("SlotLotteryData")), "SlotLotteryData", table);
		for (int i = 0; i < percents.Length; i++) { rows[row].percentInfo[i].percent = percents[i]; }
	}

	/// <summary>Empties every lottery table but that row, whose first entry then wins.</summary>
	static void Only(GameRun run, string table, int row)
	{
		object lottery = run.Type("DataTable").Instance.slotLotteryData.GetComponent(run.TypeOf("SlotLotteryData"));
		foreach (FieldInfo f in lottery.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance).Where(f => f.FieldType.IsArray)) {
			foreach (dynamic info in (Array)f.GetValue(lottery)) { foreach (dynamic entry in info.percentInfo) { entry.percent = 0; } }
		}
		Odds(run, table, row, 100);
	}

	/// <summary>Puts the ball (fallen meanwhile) back on the plunger and launches it.</summary>
	static void Launch(GameRun run) { run.Run("move Ball_Luffy_0 7 -10 -0.5"); PlayTests.Launch(run); }

	// J26: three lamp hits spin the jackpot's reels; they stop on the result (forced on the Slot page)
	// and its event plays with the jackpot's bonus; a miss stops them on unlike faces and plays none.
	// An M-size ball in the hole spins the hole reels and is shot out after; with the marine shutters
	// closed it only waits there.
	[Fact]
	public void LampsAndHoleRunTheSlots()
	{
		using (GameRun run = new GameRun()) {
			StageBoot.Play(run);
			Page(run);
			Assert.Contains("startAutoEvent Iwan", run.Run("gui Effect [Not Use Force] :", "gui <", "gui <", "gui <") + Lamps(run));
			Assert.Equal(new[] { "51", "51", "51" }, Reels(run, "normal"));
			Assert.Contains("score=5000 retries=4", run.Run("dump StagePart"));
			Assert.DoesNotContain("startAutoEvent", run.Run("gui Force Effect: Iwancov_01") + Lamps(run));
			Assert.NotEqual(1, Reels(run, "normal").Distinct().Count());

			run.Run("gui Effect [Not Use Force] :", "gui >");
			string hole = Hole(run);
			Assert.Contains("startAutoEvent Buggy", hole);
			Assert.Equal(new[] { "240", "240", "240" }, Reels(run, "hole"));
			Assert.Contains("velocity=(-5.0,", run.Run("dump Ball_Luffy_0"));
			Odds(run, "stage01_01_pattern02", 0, 0, 0, 0, 0, 0, 0);
			Assert.DoesNotContain("startAutoEvent", run.Run("gui Force Effect: Buggy_02") + Hole(run));
			Assert.NotEqual(1, Reels(run, "hole").Distinct().Count());
			Assert.Contains("velocity=(-5.0,", run.Run("dump Ball_Luffy_0"));

			run.Run("gui Marine Shatter On", "frames 90", "move Ball_Luffy_0 5 2 -0.5", "trigger Ball_Luffy_0 hole_01");
			Assert.Contains("position=(5.0, 2.0", run.Run("frames 30", "dump Ball_Luffy_0"));
			string wait = run.Run("frames 60", "dump Ball_Luffy_0");
			Assert.Contains("velocity=(-5.0,", wait);
			Assert.DoesNotContain("SE_016_reel", wait);
		}
	}

	// J27: each slot event does its job: Marco shows, the big ball lasts its counted time and shrinks
	// back, two whirlpools, an extra life, the boss stop for its counted time, damage to every boss,
	// Buggy's bumper (100 a hit) for its ten hits; from the hole the Ace ball (the one in the hole
	// grows and shrinks back) and multi-ball.
	[Fact]
	public void SlotEventsDoTheirJobs()
	{
		using (GameRun run = new GameRun()) {
			StageBoot.Play(run);
			Page(run);
			dynamic ball = run.Type("UnityEngine.GameObject").Find("Ball_Luffy_0").GetComponent(run.TypeOf("Ball")), resource = run.Type("PinballResource").Instance;
			dynamic moria = resource.getBossRoot(run.Enum("DataTable+eEnemy", "Moria"));
			Assert.Contains("startAutoEvent Marco", run.Run("gui Effect [Not Use Force] :") + Lamps(run));
			Assert.Contains("spr_Marco", run.Run("dump spr_Marco"));

			Assert.Contains("startAutoEvent Luffy", run.Run("gui <") + Lamps(run));
			Assert.Equal("L", ball.getSize().ToString());
			StageBoot.Until(run, "dump Slot_Timer_Liffy", "num02 sprite=timer_number_1");
			StageBoot.Until(run, "frames 0", "stopLuffyEffect");
			Assert.Equal("M", ball.getSize().ToString());

			Assert.Contains("startAutoEvent Jinbei", run.Run("gui <") + Lamps(run));
			Assert.Equal(2, ((System.Collections.IEnumerable)resource.getCharaRoot().transform).Cast<dynamic>().Count(t => t.name == "spr_Jinbei_eff" && t.gameObject.active));
			Assert.Contains("startAutoEvent Iwan", run.Run("gui <") + Lamps(run));
			Assert.Contains("retries=4", run.Run("dump StagePart"));
			Assert.Contains("startAutoEvent Crocodile", run.Run("gui <", "gui <") + Lamps(run));
			Assert.Equal(5, moria.getHP());
			Assert.True(Field(run, moria, "EnemyBase", "atkPause_").pause);
			StageBoot.Until(run, "dump Slot_Timer_Crocodile", "num02 sprite=timer_number_1");
			StageBoot.Until(run, "frames 0", "stopCrocodileEffect");
			Assert.False(Field(run, moria, "EnemyBase", "atkPause_").pause);
			Assert.Contains("startAutoEvent Hancock", run.Run("gui >") + Lamps(run));
			Assert.Equal(0, moria.getHP());

			Assert.Contains("startAutoEvent Buggy", run.Run("gui <", "gui <") + Lamps(run));
			dynamic param = run.Type("PinballParameter").Instance;
			ulong score = param.getScore();
			for (int i = 0; i < 10; i++) {
				Assert.Contains("spr_Buggy", run.Run("dump spr_Buggy"));
				run.Run("collide Ball_Luffy_0 spr_Buggy", "frames 2");
			}
			run.Run("frames 15");
			Assert.InRange((float)run.Type("UnityEngine.GameObject").Find("spr_Buggy").GetComponent(run.TypeOf("tk2dAnimatedSprite")).color.a, 0.3f, 0.7f);
			Assert.Equal("", run.Run("frames 60", "dump spr_Buggy"));
			Assert.Equal(score + 1000, param.getScore());

			Assert.Contains("startAutoEvent Ace", run.Run("gui Effect [Not Use Force] :") + Hole(run));
			Assert.Equal("L", ball.getSize().ToString());
			StageBoot.Until(run, "dump Slot_Timer_Ace", "num02 sprite=timer_number_1");
			StageBoot.Until(run, "frames 0", "stopAceEffect");
			Assert.Equal("M", ball.getSize().ToString());

			Assert.Contains("startAutoEvent AddBall", run.Run("gui > #1", "gui > #1", "gui > #1", "gui > #1") + Hole(run));
			run.Run("frames 180");
			Assert.Equal(5, run.Type("PinballUtility").Instance.getActiveBallNum());
		}
	}

	// J27: the boss stop ends with its boss: beaten (by Hancock; the Stage page holds the ball) while
	// the crocodile's timer counts, the timer is cancelled once and counts no more (also while the
	// next timer runs), and the beaten boss's attack stop is undone.
	[Fact]
	public void BossBeatenCancelsTheCrocodileTimer()
	{
		using (GameRun run = new GameRun()) {
			StageBoot.Play(run);
			Launch(run);
			run.Run("touch 10 10", "frames 1", "release", "frames 2", "gui Stage", "gui > #7", "gui Return", "gui Slot");
			dynamic moria = run.Type("PinballResource").Instance.getBossRoot(run.Enum("DataTable+eEnemy", "Moria"));
			Assert.Contains("startAutoEvent Crocodile", run.Run("gui Effect [Not Use Force] :", "gui <", "gui <", "gui <", "gui <", "gui <") + Lamps(run));
			StageBoot.Until(run, "dump Slot_Timer_Crocodile", "num02 sprite=timer_number_1");
			Assert.Contains("slotTimer_->cancelCrocodile", run.Run("gui >") + Lamps(run));
			Assert.Equal(0, (int)moria.getHP());
			Assert.Equal(0, (int)Field(run, moria, "EnemyBase", "atkPause_").count);
			Assert.Contains("startAutoEvent Luffy", run.Run("gui >", "gui >", "gui >") + Lamps(run));
			Assert.DoesNotContain("stopCrocodileEffect", run.Run("frames 1200"));
		}
	}

	// The lottery draws from the table of the stage and the progress: on stage 1 the hole's row follows
	// the bosses beaten, then the stages cleared; stage 2's hole row follows its clear; stage 3 has one table.
	[Fact]
	public void LotteryDrawsFromTheTableOfStageAndProgress()
	{
		using (GameRun run = new GameRun()) {
			StageBoot.Play(run);
			dynamic data = run.Type("DataTable").Instance, param = run.Type("PinballParameter").Instance;
			Action<string, bool, string, int> draws = (stage, hole, table, row) => {
				Only(run, table, row);
				param.reserveStageNum(run.Enum("eStage", stage));
				param.changeStage();
				Assert.Equal(hole ? "Jinbei_02" : "Luffy_01", data.getSlotLotteryResult(hole).ToString());
			};
			draws("Num1", false, "stage01_01_pattern01", 0);
			param.getStageStatus(0).killBossNum = 2;
			draws("Num1", true, "stage01_01_pattern02", 2);
			param.getStageStatus(0).clear = true;
			draws("Num1", true, "stage01_01_pattern02", 3);
			draws("Num2", false, "stage02_pattern01", 0);
			draws("Num2", true, "stage02_pattern02", 0);
			param.getStageStatus(1).clear = true;
			draws("Num2", true, "stage02_pattern02", 1);
			draws("Num1", true, "stage01_01_pattern02", 4);
			param.getStageStatus(2).clear = true;
			draws("Num1", false, "stage01_02_pattern01", 0);
			draws("Num1", true, "stage01_02_pattern02", 0);
			draws("Num3", false, "stage03_pattern01", 0);
		}
	}

	// The jackpot's lottery leaves out what is already in play: the big ball while its timer runs, the
	// extra life at the most retries, Jinbei while a whirlpool shows, Buggy and Marco while they show,
	// the crocodile while its timer runs, Hancock with no boss standing; with two balls in play the
	// hole's lottery takes its first possible result.
	[Fact]
	public void LotterySkipsWhatIsInPlay()
	{
		using (GameRun run = new GameRun()) {
			StageBoot.Play(run);
			dynamic data = run.Type("DataTable").Instance, param = run.Type("PinballParameter").Instance, resource = run.Type("PinballResource").Instance;
			dynamic timer = resource.getSlotTimer(), charas = resource.getCharaRoot().transform;
			Func<bool, string> draw = hole => data.getSlotLotteryResult(hole).ToString();
			Func<string, dynamic> chara = name => resource.getCharaRoot(run.Enum("DataTable+eChara", name)).gameObject;
			Odds(run, "stage01_01_pattern01", 0, 100, 100, 100, 100, 100, 100, 100);
			Assert.Equal("Luffy_01", draw(false));
			timer.startLuffyEffect();
			Assert.Equal("Iwancov_01", draw(false));
			param.setRetryNum(run.Type("DataTable").RETRY_MAX);
			Assert.Equal("Jinbei_01", draw(false));
			charas.Find("spr_Jinbei_eff").gameObject.SetActiveRecursively(true);
			Assert.Equal("Hancock_01", draw(false));
			Odds(run, "stage01_01_pattern01", 0, 100, 100, 100, 0);
			Assert.Equal("Buggy_01", draw(false));
			chara("Buggy").SetActiveRecursively(true);
			Assert.Equal("Crocodile_01", draw(false));
			timer.startCrocodileEffect();
			Assert.Equal("Pattern02_Num", draw(false));
			chara("Marco").SetActiveRecursively(true);
			Assert.Equal("Invalid", draw(false));
			Odds(run, "stage01_01_pattern01", 0, 100, 100, 100, 100);
			Assert.Equal("Hancock_01", draw(false));
			resource.getBossRoot(run.Enum("DataTable+eEnemy", "Moria")).setHP(0);
			Assert.Equal("Invalid", draw(false));

			Odds(run, "stage01_01_pattern02", 0, 0, 1, 0, 0, 0, 0);
			resource.getBall(run.Enum("eBall", "Luffy2")).gameObject.SetActiveRecursively(true);
			Assert.Equal("Hancock_02", draw(true));
		}
	}

	// A ball lost cancels the slots: the jackpot's reels stop with no event and its lamps take hits
	// again; the Ace ball's timer stops. With Marco on screen a lost ball is saved instead: his cut-in
	// plays, he brings it back and no retry is spent.
	[Fact]
	public void LostBallCancelsTheSlotsUnlessMarcoSavesIt()
	{
		using (GameRun run = new GameRun()) {
			StageBoot.Play(run);
			Page(run);
			Launch(run);
			run.Run("gui Effect [Not Use Force] :", "gui <", "gui <", "gui <", "trigger Ball_Luffy_0 collision01_left", "trigger Ball_Luffy_0 collision02_center", "trigger Ball_Luffy_0 collision03_right", "frames 60");
			string lost = run.Run("move Ball_Luffy_0 0 -20 -0.5", "frames 240");
			Assert.DoesNotContain("startAutoEvent", lost);
			Assert.Contains("retries=2", run.Run("dump StagePart"));
			Assert.Contains("SE_019_lamp", run.Run("trigger Ball_Luffy_0 collision01_left", "frames 2"));

			Launch(run);
			string ace = run.Run("gui Effect [Not Use Force] :") + Hole(run) + StageBoot.Until(run, "frames 0", "stopAceEffect");
			Assert.Contains("stopAceEffect", ace);
			Assert.Contains("retries=1", run.Run("frames 120", "dump StagePart"));

			Assert.Contains("startAutoEvent Marco", run.Run("gui > #0", "gui > #0", "gui > #0") + Lamps(run));
			Launch(run);
			Assert.Contains("startAutoEvent MarcoCutin", run.Run("move Ball_Luffy_0 0 -20 -0.5", "frames 200"));
			Assert.Contains("retries=1", run.Run("dump StagePart"));
		}
	}
}
