using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game through the example's host, as a player would, from a fresh install.
/// </summary>
public class GameTests {

	static string Play(string commands) {
		PlayerPrefs.DeleteAll();
		Communicator.instance = null;
		var output = new StringWriter();
		Program.Run(new StringReader(commands), output);
		return output.ToString();
	}

	[Fact]
	public void ParkingBothSensorsCompletesTheLevel() {
		var screen = Play("tap play\ntap 1\nenter ParkingColliderBus ParkingCollider\nenter ParkingColliderRearBus ParkingColliderRear\nshow\n");
		Assert.Contains("title \"Level 1 Complete\"", screen);
		Assert.DoesNotContain("\nHUD\n", screen);
	}

	[Fact]
	public void FlipSetsTheBusUprightFiveUnitsHigher() {
		var screen = Play("tap play\ntap 1\nturn Bus 0 0 90\ntap flip\nshow\n");
		Assert.Contains("\nBus at (0, 5, 0) CarControllerV1_8", screen);
	}

	[Fact]
	public void CrashedOffersNoNextLevel() {
		var screen = Play("tap play\ntap 1\ncrash\nshow\ntap nextLevel\n");
		Assert.Contains("title \"Crashed\"", screen);
		Assert.DoesNotContain("nextLevel", screen);
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void CountdownShowsSecondsWithTwoDigits() {
		Assert.Contains("\"Time Left -- 1:05\"", Play("tap play\ntap 1\nwait 54.5\nshow\n"));
	}
}
