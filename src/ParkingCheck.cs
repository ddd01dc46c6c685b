/*
 * Sets the shared isParkedFront flag while a collider named ParkingColliderBus overlaps this
 * object's collider named ParkingCollider. It sets isParkedRear likewise for
 * ParkingColliderRearBus and ParkingColliderRear. Exiting clears the matching flag.
 */
using UnityEngine;

public class ParkingCheck : MonoBehaviour {

	private Communicator stats;
	
	// Use this for initialization
	void Start () {
	
		stats = Communicator.GetInstance();
	}

	void Update(){
	}
	
	void OnTriggerEnter(Collider other){
		
		if(other.name == "ParkingColliderBus" && collider.name == "ParkingCollider"){
			stats.isParkedFront = true;
		}
		
		if(other.name == "ParkingColliderRearBus" && collider.name == "ParkingColliderRear"){
			stats.isParkedRear = true;
		}

	}
	
	void OnTriggerExit(Collider other){
		
		if(other.name == "ParkingColliderBus" && collider.name == "ParkingCollider"){
			stats.isParkedFront = false;
		}
		
		if(other.name == "ParkingColliderRearBus" && collider.name == "ParkingColliderRear"){
			stats.isParkedRear = false;
		}
	}
}
