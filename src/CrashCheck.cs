using UnityEngine;

/// <summary>
/// Sits on the player's bus; any collision ends the level as crashed.
/// </summary>
public class CrashCheck : MonoBehaviour {

	private Communicator stats;

	// Use this for initialization
	void Start () {

		stats = Communicator.GetInstance();
	}

	void OnCollisionEnter(Collision collision){

		stats.isCrashed = true;
	}
}
