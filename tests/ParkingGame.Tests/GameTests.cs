/*
 * Plays scripted command text through Program.Run and checks the printed screen together with the
 * static state left behind: Engine.scene, PlayerPrefs, Time.timeScale and Application.loadedLevel.
 * Play resets the saved ints and the Communicator instance field before each run. Because these
 * statics are shared, parallel tests are turned off. The constants compose scripts: Level1 opens
 * level 1 from the menu, and Park enters both bus sensors into their bays.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game through the example's host, as a player would, from a fresh install.
/// </summary>
public class GameTests {

	const string Level1 = "tap play\ntap 1\n";
	const string Front = "enter ParkingColliderBus ParkingCollider\n";
	const string Rear = "enter ParkingColliderRearBus ParkingColliderRear\n";
	const string Park = Front + Rear;

	/// <summary>
	/// unlocked is written as levelCompleted before the run, and defaults to 0.
	/// </summary>
	static string Play(string commands, int unlocked = 0) {
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("levelCompleted", unlocked);
		Communicator.instance = null;
		var output = new StringWriter();
		Program.Run(new StringReader(commands), output);
		return output.ToString();
	}

	/// <summary>
	/// Searches the last run's scene, hidden objects included, and throws if the name is absent.
	/// </summary>
	static GameObject Find(string name) { return Engine.scene.First(o => o.name == name); }

	static bool Shown(string name) { return Find(name).activeInHierarchy; }

	/// <summary>
	/// Counts literal, non-overlapping occurrences, because Regex.Escape turns off pattern
	/// characters.
	/// </summary>
	static int Count(string screen, string part) { return Regex.Matches(screen, Regex.Escape(part)).Count; }

	[Fact]
	public void MenuOpensWithAnAdAndSizedButtons() {
		var screen = Play("");
		Assert.StartsWith("Chartboost showInterstitial Default\nAdMobAndroid init", screen);
		// 1920/4.8192 is about 398.4 px, replacing the 100 px that Button gave.
		Assert.Equal(Screen.width / 4.8192f, Find("play").guiTexture.pixelInset.width);
	}

	[Fact]
	public void PlayShowsTheLevelListAndBackReturns() {
		// Each Play starts again from the menu, so each assertion checks the final state of one
		// run. In the first run, backButton is still hidden when it is tapped.
		Play("tap backButton\n");
		Assert.True(Shown("play") && !Shown("levels"));
		Assert.DoesNotContain("OpenURL", Play("tap play\ntap rate\n"));
		Assert.True(!Shown("play") && !Shown("mainMenuGUI") && Shown("levels") && Shown("backButton"));
		Play("tap play\ntap backButton\n");
		Assert.True(Shown("play") && Shown("mainMenuGUI") && !Shown("levels") && !Shown("backButton"));
	}

	[Fact]
	public void MenuOpensItsPagesAndTheBackKeyQuits() {
		var screen = Play("tap rate\ntap moreGames\nsend MainMenu Policy\nback\n");
		// Three OpenURL lines are expected, one each for rate, moreGames and Policy.
		Assert.Equal(3, Count(screen, "OpenURL http"));
		Assert.Contains("privacy-policy.html\nQuit\n", screen);
	}

	[Fact]
	public void LevelListOpensOnlyUnlockedLevels() {
		Play("tap play\ntap 2\n");
		// With 0 unlocked, tapping level 2 keeps scene 0 loaded.
		Assert.Equal(0, Application.loadedLevel);
		Assert.Equal(Color.green, Find("1").guiTexture.color);
		Assert.NotEqual(Color.green, Find("2").guiTexture.color);
		// 1920/15 = 128 px wide; 1920/48 = 40 px offset on the first label, the one for level 1.
		Assert.Equal(Screen.width / 15f, Find("2").guiTexture.pixelInset.width);
		Assert.Equal(Screen.width / 48f, Find("label").guiText.pixelOffset.x);
		Play(Level1);
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void FinishingALevelOpensTheNextAndReplayKeepsProgress() {
		Play(Level1 + Park + "tap endMenu\ntap play\n");
		Assert.Equal(Color.green, Find("2").guiTexture.color);
		Assert.NotEqual(Color.green, Find("3").guiTexture.color);
		// Replaying level 1 with 3 already unlocked must leave 3, not lower it to 2.
		Play(Level1 + Park, unlocked: 3);
		Assert.Equal(3, PlayerPrefs.GetInt("levelCompleted"));
	}

	[Fact]
	public void ALevelStartsRunningOnTheSavedCameraView() {
		// Four camera taps over three cameras, then the level is left and reopened; camera1 is
		// expected to show.
		var screen = Play(Level1 + "tap camera\ntap camera\ntap camera\ntap camera\ncrash\ntap endMenu\n" + Level1);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(2, Count(screen, "Chartboost cacheInterstitial Default"));
		// 1920/20 = 96 px.
		Assert.Equal(Screen.width / 20f, Find("pause").guiTexture.pixelInset.width);
		Assert.True(!Shown("camera0") && Shown("camera1") && !Shown("camera2"));
	}

	[Fact]
	public void CountdownShowsSecondsWithTwoDigits() {
		Assert.Contains("\"Time Left -- 1:05\"", Play(Level1 + "wait 54.5\nshow\n"));
	}

	[Fact]
	public void CountdownTurnsRedInTheLastFifteenSecondsThenEndsTimeUp() {
		var screen = Play(Level1 + "wait 104.5\nshow\nwait 1\nshow\nwait 15\nshow\n");
		Assert.Contains("\"Time Left -- 0:15\" RGBA(1.000, 1.000, 1.000, 1.000)", screen);
		Assert.Contains("\"Time Left -- 0:14\" RGBA(1.000, 0.000, 0.000, 1.000)", screen);
		Assert.Contains("title \"Time Up\"", screen);
		Assert.DoesNotContain("nextLevel", screen);
		Assert.Equal(1, PlayerPrefs.GetInt("levelCompleted"));
	}

	[Fact]
	public void ParkingBothSensorsCompletesTheLevel() {
		var screen = Play(Level1 + Park + "show\n");
		Assert.Contains("title \"Level 1 Complete\"", screen);
		Assert.DoesNotContain("\nHUD\n", screen);
		Assert.Equal(2, PlayerPrefs.GetInt("levelCompleted"));
		// One interstitial when the menu opens and one at the level's end.
		Assert.Equal(2, Count(screen, "Chartboost showInterstitial"));
		Assert.Equal(1, PlayerPrefs.GetInt("count"));
	}

	[Fact]
	public void ParkingNeedsBothSensorsInTogether() {
		Play(Level1 + Front);
		Assert.False(Shown("gameEnd"));
		Play(Level1 + Front + "exit ParkingColliderBus ParkingCollider\n" + Rear);
		Assert.False(Shown("gameEnd"));
	}

	[Fact]
	public void CrashedOffersNoNextLevelAndNoAd() {
		// "nextLevel" never appears on the screen, and tapping it leaves level 1 loaded.
		var screen = Play(Level1 + "crash\nshow\ntap nextLevel\n");
		Assert.Contains("title \"Crashed\"", screen);
		Assert.DoesNotContain("nextLevel", screen);
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(1, Count(screen, "Chartboost showInterstitial"));
		Assert.Equal(1, PlayerPrefs.GetInt("levelCompleted"));
	}

	[Fact]
	public void AdCounterAlternatesOverEnds() {
		Play(Level1 + Park + "tap nextLevel\n" + Park);
		Assert.Equal(0, PlayerPrefs.GetInt("count"));
	}

	[Fact]
	public void PauseFreezesTheLevelUntilResumed() {
		// "tap menu" hits a hidden button, so the level stays loaded; the ten-second wait happens
		// while paused.
		var screen = Play(Level1 + "tap menu\ntap pause\nwait 10\nshow\ntap resume\nshow\n");
		Assert.Contains("\npauseMenu\n", screen);
		Assert.Contains("\"Time Left -- 1:59\"", screen);
		Assert.True(Shown("HUD") && !Shown("pauseMenu"));
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void ControlModesShowTheirControlsAndMenuLeaves() {
		Play(Level1 + "tap pause\ntap arrows\ntap resume\n");
		Assert.True(Shown("arrowButtons") && !Shown("steeringWheel"));
		Play(Level1 + "tap pause\ntap arrows\ntap steering\ntap resume\n");
		Assert.True(!Shown("arrowButtons") && Shown("steeringWheel"));
		Play(Level1 + "tap pause\ntap accelerometer\ntap resume\n");
		Assert.True(!Shown("arrowButtons") && !Shown("steeringWheel"));
		Play(Level1 + "tap pause\ntap menu\n");
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void ArrowButtonsAreHeldByEitherFinger() {
		var screen = Play(Level1 + "tap pause\ntap arrows\ntap resume\npress right\npress left\nshow\nrelease\n");
		// Both held buttons show as active; after release and one more frame, left is no longer
		// active.
		Assert.Equal(2, Count(screen, "ButtonInput(isActive=True)"));
		Assert.False(Find("left").GetComponent<ButtonInput>().isActive);
	}

	[Fact]
	public void FlipSetsTheBusUprightFiveUnitsHigher() {
		var screen = Play(Level1 + "turn Bus 0 0 90\ntap flip\nshow\n");
		// No " turned" part appears, so the rotation is back to zero.
		Assert.Contains("\nBus at (0, 5, 0) CarControllerV1_8", screen);
	}

	[Fact]
	public void BackKeyInALevelReturnsToTheMenuWithClearedState() {
		Play(Level1 + Front + "back\n");
		Assert.Equal(0, Application.loadedLevel);
		Assert.False(Communicator.GetInstance().isParkedFront);
	}

	[Fact]
	public void EndScreenButtonsStartTheirSceneWithClearedState() {
		Play(Level1 + Park + "tap restart\n");
		Assert.Equal(1, Application.loadedLevel);
		Assert.True(Shown("HUD") && !Communicator.GetInstance().isParked);
		Play(Level1 + "crash\ntap endMenu\n" + Level1);
		Assert.True(Shown("HUD") && !Communicator.GetInstance().isCrashed);
		Play(Level1 + Park + "tap nextLevel\n");
		Assert.Equal(2, Application.loadedLevel);
		// Next after level 10 goes to level 1.
		Play("tap play\ntap 10\n" + Park + "tap nextLevel\n", unlocked: 10);
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void LevelFailedShowsTheEndScreenAndFreezesTimeASecondLater() {
		var screen = Play(Level1 + "send Manager LevelFailed\nshow\n");
		Assert.True(Shown("gameEnd") && !Shown("HUD"));
		Assert.Equal(2, Count(screen, "Chartboost showInterstitial"));
		Assert.Equal(1, Time.timeScale);
		// Time only freezes after 1.1 s, that is 33 frames.
		Play(Level1 + "send Manager LevelFailed\nwait 1.1\n");
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void BarrierSwingsBetweenItsLimitsAndTheRoadWraps() {
		var screen = Play(Level1 + "wait 5\nshow\nwait 3\nshow\n");
		Assert.Contains("\nBarrier turned (90, 0, 0)", screen);
		Assert.Contains("\nBarrier turned (357, 0, 0)", screen);
		Assert.InRange(float.Parse(Regex.Matches(screen, "textureOffsetY=([0-9.]+)").Last().Groups[1].Value), 0, 1);
		Play(Level1);
		Find("Barrier").GetComponent<BarrierRotator>().rotationSpeed = 7;
		// 150 frames of 1/30 s are 5 s at rotationSpeed 7.
		for (var frame = 0; frame < 150; frame++)
			Engine.Frame();
		Assert.Equal(84, Find("Barrier").transform.eulerAngles.x);
	}

	static float Steer(string turn) {
		Play(Level1 + turn);
		return Find("TrafficCar").GetComponent<CarControllerV1_8>().steerInput;
	}

	[Fact]
	public void TrafficCarSteersInProportionThenAtFullLock() {
		// A 10 degree gap gives 0.4 and 30 degrees gives full lock. Turning the car instead of the
		// target flips the sign, and 350 counts as -10.
		Assert.Equal(0.4f, Steer("turn lookAt 0 10 0\n"), 3);
		Assert.Equal(-0.4f, Steer("turn TrafficCar 0 10 0\n"), 3);
		Assert.Equal(-0.4f, Steer("turn lookAt 0 350 0\n"), 3);
		Assert.Equal(1, Steer("turn lookAt 0 30 0\n"));
		Assert.Equal(-1, Steer("turn TrafficCar 0 30 0\n"));
	}
}
