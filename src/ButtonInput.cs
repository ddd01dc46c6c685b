/*
 * Sets isActive every frame to whether the first or second touch lies on this GUI texture and has
 * not reached its Ended phase. Other scripts can poll it like a held button, and with no touches
 * it is false.
 */
using UnityEngine;

public class ButtonInput : MonoBehaviour {

	public bool isActive;

	// Use this for initialization
	void Start () {

	
	}
	
	// Update is called once per frame
	void Update () {
		
		
		if(Input.touchCount > 1){
		
			if(guiTexture.HitTest(Input.GetTouch(1).position) && Input.GetTouch(1).phase != TouchPhase.Ended){
			
				isActive =true;
		
			}
			else if(guiTexture.HitTest(Input.GetTouch(0).position) && Input.GetTouch(0).phase != TouchPhase.Ended){
			
				isActive =true;
			}
			else{
				
				isActive =false;
			}
		}
		
		else if(Input.touchCount > 0) {
			
			if(guiTexture.HitTest(Input.GetTouch(0).position) && Input.GetTouch(0).phase != TouchPhase.Ended){
				
				isActive =true;
				
			}
			else{
				
				isActive =false;
			}
		}
			
		else{
			
			isActive = false;	
		}
		
		
		
		
	}
}
