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
}
