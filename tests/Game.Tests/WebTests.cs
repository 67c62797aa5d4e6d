/*
 * Runs the game against a separate web server process that it starts on Run.webPort, where the
 * game's http_proxy points. Each test starts the server with the version, build and address it
 * should offer, drives the intro or a level with typed commands, and then checks three things: the
 * dialog on screen, the addresses the game opened, and the lines the server printed. Server output
 * is collected on a background thread, so tests read it through waitFor or printed. A test that
 * starts no server sees the request fail.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

/// The update check and the feedback form, against the web server stand-in on Run.webPort (where the
/// game's http_proxy points): the intro's update/release dialogs, F1 and the feedback popups.
public class WebTests {
	const string form = "https://docs.google.com/forms/d/FEEDBACK_FORM_ID/viewform";

	/// The built stubs/WebServer, started with the given options on Run.webPort; its output lines are kept.
	sealed class Server : IDisposable {
		readonly Process process;
		readonly List<string> lines = new List<string>();

		public Server (params string[] options) {
			// BaseDirectory ends in a separator; trimming it makes GetDirectoryName return the
			// configuration folder, so …/bin/Debug/net10.0 gives "Debug".
			string bin = AppContext.BaseDirectory.TrimEnd('/', '\\');
			string config = Path.GetFileName(Path.GetDirectoryName(bin));
			// Five levels up from the output folder (net10.0, Debug, bin, Game.Tests, tests) is
			// the solution root, where the server's build for the same configuration lies.
			string dll = Path.GetFullPath(Path.Combine(bin, "../../../../../stubs/WebServer/bin", config, "net10.0/WebServer.dll"));
			Assert.True(File.Exists(dll), dll + " is missing: run `dotnet build Game.sln`");
			ProcessStartInfo info = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, UseShellExecute = false };
			info.ArgumentList.Add(dll);
			info.ArgumentList.Add("--port");
			info.ArgumentList.Add(Run.webPort.ToString());
			foreach (string option in options) info.ArgumentList.Add(option);
			process = Process.Start(info);
			// Output lines arrive on another thread while tests read them, so every access to
			// lines takes its lock.
			process.OutputDataReceived += (sender, e) => { if (e.Data != null) lock (lines) lines.Add(e.Data); };
			process.BeginOutputReadLine();
			// The game's request must not come before the server listens. If the server never says
			// so, the process is killed here, because a using block does not dispose an object
			// whose constructor threw.
			if (waitFor("listening on") == null) { Dispose(); Assert.Fail("the web server did not start on port " + Run.webPort); }
		}

		/// The first output line that starts with the text, waited for up to 5 s; null if none came.
		public string waitFor (string start) {
			Stopwatch clock = Stopwatch.StartNew();
			while (clock.ElapsedMilliseconds < 5000) {
				// Lines are never removed, so a match printed before the call is returned at once.
				lock (lines) foreach (string line in lines) if (line.StartsWith(start)) return line;
				System.Threading.Thread.Sleep(5);
			}
			return null;
		}

		public bool printed (string start) {
			lock (lines) return lines.Exists(line => line.StartsWith(start));
		}

		public void Dispose () {
			process.Kill();
			process.WaitForExit();
			process.Dispose();
		}
	}

	[Fact]
	public void anUpdateBelowOneShowsTheUpdateDialogAndItsButtonOpensTheServersUrl () {
		// 0.95 and build 700 are above the game's own 0.90 and 697, so an update is offered at the
		// address given here.
		using (Server server = new Server("--version", "0.95", "--build", "700", "--url", "http://127.0.0.1:18089/download?v=0.95&b=700")) {
			Run.menu();
			Assert.Contains("dialog: update", Run.screen());
			Run.keys("press J", "wait 1");
			Assert.Equal(new[] { "http://127.0.0.1:18089/download?v=0.95&b=700" }, Host.openedUrls);
			Assert.DoesNotContain("dialog:", Run.screen());
			// Following the update button leaves input slot One unclaimed, so a second J is needed
			// to reach the game mode picker.
			Assert.False(CustomInputManager.inputList[0].isSet);
			Run.keys("press J", "wait 1");
			Assert.Contains("label SelectedGameMode: Survival", Run.screen());
		}
	}

	[Fact]
	public void underACommaDecimalLocaleTheVersionsStillReadAsDotted () {
		CultureInfo before = CultureInfo.CurrentCulture;
		// A copy of the invariant culture with comma decimals and dot grouping, so that any
		// version formatted or parsed by the current culture would come out comma-separated.
		CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		comma.NumberFormat.NumberDecimalSeparator = ",";
		comma.NumberFormat.NumberGroupSeparator = ".";
		CultureInfo.CurrentCulture = comma;
		try {
			using (Server server = new Server("--version", "0.95", "--build", "700")) {
				Run.menu();
				// The server logs the JSON it received, so the game's own version must still
				// appear dotted there.
				Assert.Contains("\"version\":\"0.90\"", server.waitFor("update check:"));
				Assert.Contains("dialog: update", Run.screen());
			}
		} finally {
			// Restored in finally so that a failed assertion does not leave the comma culture for
			// the tests that follow.
			CultureInfo.CurrentCulture = before;
		}
	}

	[Fact]
	public void aFullReleaseShowsTheReleaseDialogAndNotNowOpensNothing () {
		using (Server server = new Server("--version", "1.0", "--build", "1")) {
			Run.menu();
			Assert.Contains("dialog: release", Run.screen());
			// RightArrow moves the selection from the dialog's first button to not now.
			Run.keys("press RightArrow", "wait 0.3", "press J", "wait 1");
			Assert.Empty(Host.openedUrls);
			Assert.DoesNotContain("dialog:", Run.screen());
			Assert.Contains("label PressStart", Run.screen());
		}
	}

	[Fact]
	public void anUpdateAddressThatIsNoWebAddressIsNotOpened () {
		// Not an http or https address, so following the update button must open nothing while
		// still closing the dialog.
		using (Server server = new Server("--version", "0.95", "--build", "700", "--url", "file:///etc/passwd")) {
			Run.menu();
			Run.keys("press J", "wait 1");
			Assert.Empty(Host.openedUrls);
			Assert.DoesNotContain("dialog:", Run.screen());
		}
	}

	[Fact]
	public void theGamesOwnVersionAndBuildShowNoDialog () {
		using (Server server = new Server("--version", "0.90", "--build", "697")) {
			Run.menu();
			// Equal version and build: the server answers that there is no update.
			Assert.EndsWith("-> update false", server.waitFor("update check:"));
			Assert.Contains("isUpdateAvailable False", Host.logs);
			Assert.DoesNotContain("dialog:", Run.screen());
			Assert.Contains("label PressStart", Run.screen());
		}
	}

	[Fact]
	public void withNoServerTheCheckFailsAndTheIntroStillReachesPressStart () {
		// No server is started, so the request through the proxy port fails and the game logs a
		// WWW error.
		Run.menu();
		Assert.Contains(Host.logs, line => line.StartsWith("WWW Error: "));
		Assert.DoesNotContain("dialog:", Run.screen());
		Assert.DoesNotContain("UpdateLabel", Run.screen());
		Run.keys("press J", "wait 1");
		Assert.Contains("label SelectedGameMode: Survival", Run.screen());
	}

	[Fact]
	public void f1OnTheGameModeScreenPostsTheFeedbackPlaceAndOpensTheForm () {
		using (Server server = new Server()) {
			Run.menu();
			Run.keys("press J", "wait 1", "press F1", "wait 0.1");
			// The posted place names the key, the screen and the mode, which is None before any
			// mode is chosen.
			Assert.Equal("feedback: F1 Menu - None", server.waitFor("feedback:"));
			Assert.Equal(new[] { form }, Host.openedUrls);
		}
	}

	/// Back in the menu with the keyboard claimed, as a finished level leaves it with openFeedback set.
	static void backInTheMenuAskedForFeedback () {
		// The flag is read when the menu loads, so it must be set before the scene is loaded
		// again.
		UIManager.openFeedback = true;
		Host.loadScene("Menu");
		Run.keys("wait 1");
	}

	[Fact]
	public void theMenuPopupsGiveFeedbackPostsTheMenuPlaceAndLocksTheScreenBelow () {
		using (Server server = new Server()) {
			Run.menu();
			Run.keys("press J", "wait 1");
			backInTheMenuAskedForFeedback();
			Assert.Contains("dialog: feedback", Run.screen());
			Run.keys("press J", "wait 1");
			Assert.Equal("feedback: Popup Menu None", server.waitFor("feedback:"));
			Assert.Equal(new[] { form }, Host.openedUrls);
			Assert.DoesNotContain("dialog:", Run.screen());
			Assert.True(UIManager.dontShowFeedback);
			Assert.Contains("label SelectedGameMode: Survival", Run.screen());
			// While the popup is open, J must not also reach the screen below, so the single
			// player picker is not opened.
			Assert.False(MenuManager.Instance.singlePlayerSelector.gameObject.activeInHierarchy);
		}
	}

	[Fact]
	public void theMenuPopupsNotNowAndDontAskAgainPostNothingAndDontAskAgainIsKept () {
		using (Server server = new Server()) {
			Run.menu();
			Run.keys("press J", "wait 1");
			backInTheMenuAskedForFeedback();
			// One DownArrow selects not now.
			Run.keys("press DownArrow", "wait 0.3", "press J", "wait 1");
			Assert.DoesNotContain("dialog:", Run.screen());
			backInTheMenuAskedForFeedback();
			Assert.DoesNotContain("dialog:", Run.screen());

			// Clearing the session flag lets the popup show again, so the next step can test don't
			// ask again.
			UIManager.dontShowFeedback = false;
			backInTheMenuAskedForFeedback();
			Run.keys("press DownArrow", "wait 0.3", "press DownArrow", "wait 0.3", "press J", "wait 1");
			Assert.DoesNotContain("dialog:", Run.screen());
			// Don't ask again is stored in the prefs file, which Run.fresh makes new for each
			// test, so the setting does not carry into other tests.
			Assert.Equal(1, PlayerPrefs.GetInt("ignoreFeedback"));
			UIManager.dontShowFeedback = false;
			backInTheMenuAskedForFeedback();
			Assert.DoesNotContain("dialog:", Run.screen());
			Assert.Empty(Host.openedUrls);
			Assert.False(server.printed("feedback:"));
		}
	}

	[Fact]
	public void theLevelPopupComesBeforeTheTutorialAndGiveFeedbackPostsTheInGamePlace () {
		using (Server server = new Server()) {
			// Set up by hand rather than through Run.level, whose accept press would answer the
			// feedback popup before the test could see it.
			Run.fresh();
			UIManager.mode = GameMode.Singleplayer;
			UIManager.theme = GameTheme.Forest;
			UIManager.playerOneType = PorcupineType.Yellow;
			CustomInputManager.inputList[0].isSet = CustomInputManager.inputList[0].isKeyboard = true;
			TutorialUI.runTutorial = UIManager.openFeedback = true;
			Host.loadScene("ForestSingleplayer");
			Run.keys("wait 2");
			Assert.Contains("dialog: feedback", Run.screen());
			Run.keys("press J", "wait 3");
			Assert.Equal("feedback: Popup InGame -Singleplayer", server.waitFor("feedback:"));
			Assert.Equal(new[] { form }, Host.openedUrls);
			Assert.Contains("dialog: tutorial", Run.screen());
			Run.keys("press J", "wait 2");
			Assert.DoesNotContain("dialog:", Run.screen());
		}
	}
}
