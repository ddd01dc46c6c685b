/*
 * Sets steerInput on this object's CarControllerV1_8 from the yaw gap between this object's world
 * yaw and temp's local yaw: proportional within 25 degrees, full lock beyond. target only gates
 * the steering, and when empty it is looked up by the name Target.
 */
using UnityEngine;

public class SmoothLookAtwC : MonoBehaviour {
	public Transform target,temp;
	public float damping = 6.0f;
	public bool smooth = true;
	



	void Update () {
	
		if(target){

			// The yaw difference is taken the short way round, so 350 against 5 reads -15. Within 25
			// degrees either way, steering is proportional: 10 degrees gives 0.4, 25 would give 1.
			if(Mathf.DeltaAngle(this.transform.eulerAngles.y, temp.transform.localEulerAngles.y) < 25 && Mathf.DeltaAngle(this.transform.eulerAngles.y, temp.transform.localEulerAngles.y) > 0){
				gameObject.GetComponent<CarControllerV1_8>().steerInput = 0.04f * (Mathf.DeltaAngle(this.transform.eulerAngles.y, temp.transform.localEulerAngles.y));
			}

			else if(Mathf.DeltaAngle(this.transform.eulerAngles.y, temp.transform.localEulerAngles.y) > -25 && Mathf.DeltaAngle(this.transform.eulerAngles.y, temp.transform.localEulerAngles.y) < 0){
				gameObject.GetComponent<CarControllerV1_8>().steerInput = 0.04f * (Mathf.DeltaAngle(this.transform.eulerAngles.y, temp.transform.localEulerAngles.y));
			}
		
	
			else{
		
				// At exactly 25 degrees this branch gives 1, matching the proportional rule's
				// limit. At a gap of 0 no branch runs, and steerInput keeps its last value.
				if(Mathf.DeltaAngle(this.transform.eulerAngles.y, temp.transform.localEulerAngles.y) <0 ){
					gameObject.GetComponent<CarControllerV1_8>().steerInput = -1;
				
				}
				else if (Mathf.DeltaAngle(this.transform.eulerAngles.y, temp.transform.localEulerAngles.y) >0 ){
					gameObject.GetComponent<CarControllerV1_8>().steerInput = 1;

				}
			}
		}
		else{
			
			target = GameObject.Find("Target").transform;

		}
	}
	
	void Start(){

	}
}
