using Xunit;

public class NetworkTests
{
	// The start-up handshake takes the stand-in's root and its membership, and registers the trophies left Unregistered (they become Old); a New one waits for the prompt.
	[Fact]
	public void HandshakeTakesRootAndMembershipAndRegistersUnregisteredTrophies()
	{
		using (GameRun run = new GameRun()) {
			dynamic prefs = run.Type("UnityEngine.PlayerPrefs");
			prefs.SetInt("trophy_2", 2);
			prefs.SetInt("trophy_5", 1);
			dynamic nc = run.Type("NetworkController").Instance;
			string log = Await(run, nc.Example_RegistTrophy(true));
			Assert.True(nc.EnvSwitch && nc.IsSreverCheck() && nc.BrisanexMember);
			Assert.Contains("[GameServer] /appi/game/trophy_puzzle_achieve_regist.php {\"appli_id\":\"4\",\"puzzle_id\":1,\"list\":[{\"achieve_id\":3}]}", log);
			Assert.Equal(3, (int)prefs.GetInt("trophy_2", 0));
			Assert.Equal(1, (int)prefs.GetInt("trophy_5", 0));

			run.Run("server member off");
			Await(run, nc.Example_RegistTrophy(true));
			Assert.False(nc.BrisanexMember);
		}
	}

	// A ten-digit score reaches the server whole; while the server is down, sending, registering and the handshake fail.
	[Fact]
	public void ScoreIsSentWholeAndErrorsAreReportedWhileTheServerIsDown()
	{
		using (GameRun run = new GameRun()) {
			dynamic nc = run.Type("NetworkController").Instance;
			Await(run, nc.Example_RegistTrophy(true));
			Assert.Contains("-> {\"scores\":[9876543210]}", Await(run, nc.Example_SendScore(9876543210UL)));
			Assert.Equal(0, (int)nc.Response_SendScore().errorCode);

			run.Run("server off");
			Await(run, nc.Example_SendScore(1234567890UL));
			Assert.NotEqual(0, (int)nc.Response_SendScore().errorCode);
			run.Type("UnityEngine.PlayerPrefs").SetInt("trophy_0", 2);
			Await(run, nc.Example_RegistTrophy(false));
			Assert.NotEqual(0, (int)nc.Response_RegistTrophy().errorCode);
			Assert.Equal(2, (int)run.Type("UnityEngine.PlayerPrefs").GetInt("trophy_0", 0));
			Await(run, nc.Example_RegistTrophy(true));
			Assert.False(nc.EnvSwitch || nc.IsSreverCheck());
		}
	}

	/// <summary>Runs a NetworkController coroutine to its end; returns what was printed meanwhile.</summary>
	static string Await(GameRun run, dynamic routine)
	{
		int from = run.Output.Length;
		run.Type("EventPlayer").Instance.StartCoroutine(routine);
		run.Run("frames 1");
		return run.Output.Substring(from);
	}
}
