using System.Globalization;
using Xunit;

public class PlayTests
{
	static dynamic Find(GameRun run, string name) { return run.Type("UnityEngine.GameObject").Find(name); }
	static dynamic Data(GameRun run) { return run.Type("DataTable").Instance; }

	/// <summary>Launches the ball as a player does (on the Rack, a touch held half a second and released); then it leaves the lane.</summary>
	internal static string Launch(GameRun run)
	{
		return run.Run("collide Ball_Luffy_0 Rack", "touch 500 300", "frames 30", "release", "frames 20", "move Ball_Luffy_0 0 0 -0.5", "frames 2");
	}

	/// <summary>Catches the ball high on the table (it is at rest there) and runs the frames, catching it again before it falls out.</summary>
	static string Keep(GameRun run, int frames, string ball = "Ball_Luffy_0")
	{
		string log = "";
		for (; frames > 0; frames -= 100) {
			dynamic v = Find(run, ball).rigidbody.velocity;
			log += run.Run("move " + ball + " 0 14 -0.5", string.Format(CultureInfo.InvariantCulture, "push {0} {1} {2} {3}", ball, -v.x, -v.y, -v.z), "frames " + System.Math.Min(frames, 100));
		}
		return log;
	}

	static string Hit(GameRun run, string target, int times, string ball = "Ball_Luffy_0")
	{
		string log = "";
		for (int i = 0; i < times; i++) { log += run.Run("collide " + ball + " " + target, "frames 3"); }
		return log;
	}

	/// <summary>Takes the ball over the line (again and again) until the text is logged.</summary>
	static string Over(GameRun run, string text) { return StageBoot.Until(run, "move Ball_Luffy_0 0 17 -0.5", text); }

	/// <summary>From the start of play: launches, beats stage 1's bosses and takes the ball over the line.</summary>
	static string ToStage2(GameRun run)
	{
		string log = Launch(run) + Keep(run, 1) + Hit(run, "spr_Moria", 10) + StageBoot.Until(run, "frames 0", "Finish Auto Event PopupBoss");
		return log + Keep(run, 1) + Hit(run, "spr_Smoker", 10) + Over(run, "PhaseStage2 Setup");
	}

	/// <summary>In stage 2: beats the three admirals and takes the ball over the line.</summary>
	static string ClearStage2(GameRun run)
	{
		return Keep(run, 1) + Hit(run, "spr_Akainu", 6) + Hit(run, "spr_Aokiji", 6) + Hit(run, "spr_Kizaru", 6) + Over(run, "Stage_03\n");
	}

	/// <summary>Runs frames until the ball rises; answers its speed then.</summary>
	static float Rise(GameRun run)
	{
		dynamic body = Find(run, "Ball_Luffy_0").rigidbody;
		for (int i = 0; i < 60 && body.velocity.y <= 0; i++) { run.Run("frames 1"); }
		return body.velocity.y;
	}

	/// <summary>The flippers' spring targets, left and right, after the commands.</summary>
	static string Flippers(GameRun run, params string[] commands)
	{
		run.Run(commands);
		return Find(run, "FlipperL").transform.hingeJoint.spring.targetPosition + " " + Find(run, "FlipperR").transform.hingeJoint.spring.targetPosition;
	}

	static string Score(GameRun run) { return run.Run("dump StagePart").Split('\n')[0]; }

	// J19: the ball rests on the Rack, a pause (the menu) in between; a touch held and released launches
	// it with the plunger's power for the held time (the charge starts on the touch's second frame);
	// rolled back onto the Rack it is launched again, this time at the full pull.
	[Fact]
	public void PlungerLaunchesWithTheHeldTimeAndAgainAfterARollBack()
	{
		using (GameRun run = new GameRun()) {
			StageBoot.Play(run);
			float power = Data(run).getPlunger().Power;
			run.Run("collide Ball_Luffy_0 Rack", "frames 30");
			string resting = run.Run("dump Ball_Luffy_0");
			run.Run("click Button_Menu", "frames 30", "click Button_close", "frames 60");
			Assert.Equal(resting, run.Run("dump Ball_Luffy_0"));
			run.Run("touch 500 300", "frames 30", "release");
			Assert.Equal(power * 29 / 60, Rise(run), 3);
			run.Run("frames 120", "move Ball_Luffy_0 7 -10 -0.5", "collide Ball_Luffy_0 Rack", "frames 30", "touch 500 300", "frames 90", "release");
			Assert.Equal(power, Rise(run), 3);
		}
	}

	// J20: out of the lane, a touch left of centre raises the left flipper to its spring target, one
	// right of centre the right one; a release lowers them; while the menu pauses play they hold.
	[Fact]
	public void FlippersFollowTouchesLeftAndRightAndHoldWhilePaused()
	{
		using (GameRun run = new GameRun()) {
			StageBoot.Play(run);
			float angle = Data(run).getFlipperData("Stage_01", true).angle;
			Assert.Equal("0 0", Flippers(run, "touch 100 500", "frames 3"));
			Launch(run);
			Assert.Equal(-angle + " 0", Flippers(run, "touch 100 500", "frames 3"));
			Assert.Equal("0 " + angle, Flippers(run, "release", "touch 540 500", "frames 3"));
			Assert.Equal("0 0", Flippers(run, "release", "frames 2"));
			Assert.Equal("0 0", Flippers(run, "click Button_Menu", "frames 30", "touch 100 500", "frames 3"));
		}
	}

	// J21: the bumper, the speed-up floor, the switch lamps (both lit: the lamp bonus) and the spring
	// (its bonus once it has shot the ball up the table) each add their data's score with a popup of it; the
	// ten-digit display shows the sum; the new-record label shows once the best score is passed.
	[Fact]
	public void ObjectsAddTheirScoreWithPopupsTheDisplayAndTheNewRecord()
	{
		using (GameRun run = new GameRun()) {
			StageBoot.Play(run);
			run.Type("GlobalGameData").instance.m_Score = 250UL;
			Launch(run);
			Assert.Contains("num_0000100 sprite=damage_number_001", run.Run("collide Ball_Luffy_0 Bumper01", "frames 2", "dump num_0000100"));
			Assert.Contains("score=100 ", Score(run));
			Assert.DoesNotContain("logo05_newrecord", run.Run("trigger Ball_Luffy_0 arrow_on_01", "frames 40", "dump Scoreboard"));
			Assert.Contains("score=200 ", Score(run));
			Assert.Contains("logo05_newrecord", run.Run("trigger Ball_Luffy_0 lamp_01", "frames 40", "dump Scoreboard"));
			Assert.Contains("bonus sprite=score_bonus", run.Run("trigger Ball_Luffy_0 lamp_02", "frames 2", "dump bonus"));
			Assert.Contains("score=1400 ", Score(run));
			Keep(run, 40);
			run.Run("collide Ball_Luffy_0 Spring01", "frames 30");
			Assert.Contains("score=1400 ", Score(run));
			Assert.Contains("num_0001000 sprite=damage_number_001", run.Run("frames 40", "dump num_0001000"));
			Assert.True(Find(run, "Ball_Luffy_0").rigidbody.velocity.y > 10);
			string display = run.Run("frames 40", "dump Score_NUM");
			Assert.Contains("score=2400 ", Score(run));
			Assert.Contains("num06 sprite=score_number_000\n  num07 sprite=score_number_002\n  num08 sprite=score_number_004\n  num09 sprite=score_number_000", display);
		}
	}

	// J21 on stage 3: the what button scores and reveals the help button, which scores and raises the guards.
	[Fact]
	public void WhatAndHelpButtonsScoreOnStage3()
	{
		using (GameRun run = new GameRun()) {
			StageBoot.Play(run);
			ToStage2(run);
			ClearStage2(run);
			dynamic parameter = run.Type("PinballParameter").Instance;
			ulong score = parameter.getScore();
			Keep(run, 1);
			Hit(run, "what", 1);
			Assert.Equal(score + 500, (ulong)parameter.getScore());
			Assert.True((bool)Find(run, "help").collider.enabled);
			Hit(run, "help", 1);
			Assert.Equal(score + 1000, (ulong)parameter.getScore());
			Assert.True((bool)Find(run, "guard_01").collider.enabled);
		}
	}

	/// <summary>How many of the enemy type's pool can be hit.</summary>
	static int Hittable(GameRun run, string type)
	{
		int n = 0;
		foreach (dynamic e in run.Type("PinballResource").Instance.getEnemyRoot(run.Enum("DataTable+eEnemy", type)).transform) {
			if (e.gameObject.active && e.gameObject.collider.enabled) { n++; }
		}
		return n;
	}

	// J22: a zombie takes the ball's hit, dies and comes back after its reborn time; a boss takes the
	// ball's attack power (a big ball's is doubled) with its gauge following; beaten, the next boss comes.
	[Fact]
	public void EnemiesAndBossesTakeHitsDieAndComeBack()
	{
		using (GameRun run = new GameRun()) {
			StageBoot.Play(run);
			Launch(run);
			Assert.Equal(3, Hittable(run, "Zombie"));
			Hit(run, "spr_Zombie", 1);
			Keep(run, 60);
			Assert.Equal(2, Hittable(run, "Zombie"));
			Keep(run, 340);
			Assert.Equal(3, Hittable(run, "Zombie"));
			Find(run, "Ball_Luffy_0").GetComponent(run.TypeOf("Ball")).setSize(run.Enum("Ball+eSize", "L"));
			Assert.Contains("HP slider=0.80", Hit(run, "spr_Moria", 1) + run.Run("dump Panel_HPgauge_0"));
			Hit(run, "spr_Moria", 4);
			Assert.Contains("startAutoEvent KillBoss", StageBoot.Until(run, "frames 0", "Finish Auto Event PopupBoss"));
			Assert.Contains("HP slider=1.00", run.Run("dump Panel_HPgauge_1"));
		}
	}

	// J21, J22: Smoker, once hit, raises its three smoke walls on its attack interval; a wall takes a hit
	// for its score and goes; the others go with Smoker.
	[Fact]
	public void SmokerRaisesSmokeWallsThatScoreAndGoWithIt()
	{
		using (GameRun run = new GameRun()) {
			StageBoot.Play(run);
			Launch(run);
			Hit(run, "spr_Moria", 10);
			StageBoot.Until(run, "frames 0", "Finish Auto Event PopupBoss");
			Keep(run, 1);
			Hit(run, "spr_Smoker", 1);
			Assert.Equal(0, Hittable(run, "SmokeWall"));
			Keep(run, 400);
			Assert.Equal(3, Hittable(run, "SmokeWall"));
			dynamic parameter = run.Type("PinballParameter").Instance;
			ulong score = parameter.getScore();
			Hit(run, "spr_Smoke_eff", 1);
			Assert.Equal(score + 100, (ulong)parameter.getScore());
			Keep(run, 60);
			Assert.Equal(2, Hittable(run, "SmokeWall"));
			Hit(run, "spr_Smoker", 9);
			StageBoot.Until(run, "frames 0", "Finish Auto Event PopupEnemy");
			Assert.Equal(0, Hittable(run, "SmokeWall"));
		}
	}

	// J22: an admiral, once hit, attacks on its interval: inside its attack window its attack knocks
	// the ball down with the data's bounce (the damage sound, a vibration); before it, nothing.
	[Fact]
	public void AdmiralAttackKnocksTheBall()
	{
		using (GameRun run = new GameRun()) {
			StageBoot.Play(run);
			ToStage2(run);
			Keep(run, 1);
			Hit(run, "spr_Akainu", 1);
			Assert.DoesNotContain("SE_011_damage", run.Run("trigger Ball_Luffy_0 Attack", "frames 1"));
			string log = "";
			for (int i = 0; i < 100 && !log.Contains("SE_009_slot_attack"); i++) { log += Keep(run, 10); }
			for (int i = 0; i < 60 && !log.Contains("SE_011_damage"); i++) { log += run.Run("trigger Ball_Luffy_0 Attack", "frames 1"); }
			Assert.Contains("[Vibrate]", log);
			Assert.Contains("velocity=(0.0, -10.0, 0.0)", run.Run("dump Ball_Luffy_0"));
		}
	}

	// J23: a cannon fires its bullet on its fire rate; the bullet exploding on an enemy, the explosion
	// damages it; the cannon breaks after its hits (each scoring) and comes back after its reborn time.
	[Fact]
	public void CannonsFireBreakAndComeBackExplosionsDamage()
	{
		using (GameRun run = new GameRun()) {
			StageBoot.Play(run);
			Launch(run);
			string log = "";
			for (int i = 0; i < 30 && !log.Contains("SE_021_firing_bullet"); i++) { log += Keep(run, 10); }
			Assert.True((bool)Find(run, "Cannon_ball_0").renderer.enabled);
			run.Run("collide Cannon_ball_0 spr_Moria", "frames 1", "trigger spr_eff_explosion_0 spr_Moria", "frames 1");
			Assert.False((bool)Find(run, "Cannon_ball_0").renderer.enabled);
			Assert.Contains("HP slider=0.90", run.Run("dump Panel_HPgauge_0"));
			Assert.Contains("SE_021_firing_bullet", Keep(run, 250));
			ulong score = run.Type("PinballParameter").Instance.getScore();
			Hit(run, "cannon_01", 3);
			Assert.Equal(score + 600, (ulong)run.Type("PinballParameter").Instance.getScore());
			Assert.False((bool)Find(run, "cannon_01").renderer.enabled);
			Assert.True((bool)Find(run, "cannon_01_break").renderer.enabled);
			Keep(run, 620);
			Assert.True((bool)Find(run, "cannon_01").renderer.enabled);
			Assert.False((bool)Find(run, "cannon_01_break").renderer.enabled);
		}
	}

	// J24: stage 1's boss chain beaten and the ball over the line, stage 2; its admirals beaten, stage 3;
	// its three bosses beaten, the final route: stage 1 again with the last music, Ace's ball and the
	// last boss, which walks in from above and is knocked back a step by a hit.
	[Fact]
	public void StageClearsLeadThroughTheStagesToTheFinalRoute()
	{
		using (GameRun run = new GameRun()) {
			StageBoot.Play(run);
			ToStage2(run);
			ClearStage2(run);
			Keep(run, 1);
			Hit(run, "spr_Mihawk", 12);
			StageBoot.Until(run, "frames 0", "Finish Auto Event PopupBoss");
			Keep(run, 1);
			Hit(run, "spr_Garp", 12);
			StageBoot.Until(run, "frames 0", "Finish Auto Event PopupBoss");
			Keep(run, 1);
			Hit(run, "spr_Sengoku2", 15);
			string log = StageBoot.Until(run, "frames 0", "PhaseStage1 Setup");
			Assert.Contains("[Sound] play BGM_03_stage_last", log);
			run.Run("frames 10");
			Assert.True(Find(run, "spr_Akainu2").transform.position.y > 10);
			StageBoot.Until(run, "frames 0", "Finish Auto Event Panel_Infobar");
			Assert.Contains("Ball_Ace_5 position", run.Run("dump Ball_Ace_5"));
			Assert.Equal(2, (float)Find(run, "spr_Akainu2").transform.position.y, 3);
			Hit(run, "spr_Akainu2", 1, "Ball_Ace_5");
			Assert.InRange((float)Find(run, "spr_Akainu2").transform.position.y, 2.01f, 2.5f);
			Assert.Contains("HP slider=0.88", run.Run("dump Panel_HPgauge_8", "frames 60"));
			Assert.Equal(3, (float)Find(run, "spr_Akainu2").transform.position.y, 3);
		}
	}

	// J24: a ball lost in stage 2 takes play back to stage 1, still cleared (over the line again: stage
	// 2); lost in stage 3, back to stage 2. No retry is spent.
	[Fact]
	public void BallLostInStage2Or3FallsBackAStage()
	{
		using (GameRun run = new GameRun()) {
			StageBoot.Play(run);
			ToStage2(run);
			Assert.Contains("PhaseStage1 Setup", run.Run("move Ball_Luffy_0 0 -20 -0.5") + StageBoot.Until(run, "frames 0", "PhaseStage1 Setup"));
			Over(run, "PhaseStage2 Setup");
			ClearStage2(run);
			Assert.Contains("PhaseStage2 Setup", run.Run("move Ball_Luffy_0 0 -20 -0.5") + StageBoot.Until(run, "frames 0", "PhaseStage2 Setup"));
			Assert.Contains("retries=3", Score(run));
		}
	}

	// J25: with Marco on screen (his slot event) a lost ball is brought back, no retry spent; without
	// him each lost ball spends a retry and the plunger takes the ball again; with none left, game
	// over: the cut-in, a tap, and the result starts with the score.
	[Fact]
	public void LostBallsMarcoThenRetriesThenGameOverToTheResult()
	{
		using (GameRun run = new GameRun()) {
			StageBoot.Play(run);
			Launch(run);
			Hit(run, "spr_Moria", 1);
			dynamic player = run.Type("EventPlayer").Instance;
			player.StartCoroutine(player.startAutoEvent(run.Type("StageEventDatabase").Instance.getEvents("Marco").getEvents()));
			string log = run.Run("frames 40", "move Ball_Luffy_0 0 -20 -0.5", "frames 240");
			Assert.Contains("startAutoEvent MarcoCutin", log);
			Assert.Contains("EffInvocationd->overLineY", log);
			Assert.Contains("retries=3", Score(run));
			for (int retries = 2; retries >= 0; retries--) {
				StageBoot.Until(run, "dump StagePart", "retries=" + retries);
				Launch(run);
			}
			StageBoot.Until(run, "frames 0", "Finish Auto Event Cutin10");
			Assert.Contains("Cutin10", run.Run("dump Anchor"));
			run.Run("touch 320 480", "release");
			StageBoot.Until(run, "dump", "ResultPart");
			dynamic result = run.Type("UnityEngine.Object").FindObjectOfType(run.TypeOf("ResultPart"));
			Assert.Equal(500UL, (ulong)run.TypeOf("ResultPart").GetField("score", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(result));
		}
	}

	// J25: two balls lost in the same frame (multi-ball) count as the last ball lost: a retry is spent
	// and the plunger takes a ball again.
	[Fact]
	public void TwoBallsLostTogetherSpendARetry()
	{
		using (GameRun run = new GameRun()) {
			StageBoot.Play(run);
			Launch(run);
			run.Type("EventPlayer").Instance.StartCoroutine(run.Type("PinballUtility").Instance.increaseBall(1));
			run.Run("frames 2", "move Ball_Luffy_0 0 -20 -0.5", "move Ball_Luffy_1 0 -20 -0.5");
			StageBoot.Until(run, "dump StagePart", "retries=2");
			run.Run("frames 2");
			Assert.Equal((float)Data(run).getBall().StartPosition.x, (float)Find(run, "Ball_Luffy_1").transform.position.x);
		}
	}
}
