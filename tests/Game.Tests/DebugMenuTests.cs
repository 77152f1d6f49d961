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
	// counter, Sample's rows and text field, Vibrate toggles and vibrates.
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
			Assert.Contains("Enable : False", run.Run("gui Enable : True", "dump"));
		}
	}
}
