/*
 * Shows the end-of-round screen from the shared Communicator results. Start picks the heading,
 * hides the next-level button when time ran out or the bus crashed, and sizes the text and buttons
 * from the screen width. LateUpdate acts when the first touch lifts off a button. It calls
 * DestroyInstance before each scene load so the next round begins with cleared flags.
 */
using UnityEngine;

public class GameEndGuiManager : MonoBehaviour {

	private Communicator stats;
	public GUIText levelComplete;
	public GUITexture restart,mainMenu,nextLevel;
	// Use this for initialization

	void Start () {
	
		stats = Communicator.GetInstance();

		// Time up is tested first, so a round that also crashed reads Time Up.
		if(stats.isTimeUp == true){
			nextLevel.gameObject.SetActive(false);
			levelComplete.text = "Time Up";

				}
		else if(stats.isCrashed == true){
			
			nextLevel.gameObject.SetActive(false);
			levelComplete.text = "Crashed";
		}
		else{
			levelComplete.text = "Level " + Application.loadedLevel.ToString() + " Complete";

		}

		levelComplete.fontSize = Mathf.RoundToInt(Screen.width/15f);

		restart.pixelInset = new Rect(0,0,Screen.width/7.5f,Screen.width/7.5f);
		mainMenu.pixelInset = new Rect(0,0,Screen.width/7.5f,Screen.width/7.5f);
		nextLevel.pixelInset = new Rect(0,0,Screen.width/7.5f,Screen.width/7.5f);

	}
	// Update is called once per frame
	void LateUpdate () {
		
		if(Input.touchCount > 0){
			
			if(restart.HitTest(Input.GetTouch(0).position) == true ){
				if(Input.GetTouch(0).phase == TouchPhase.Ended){
			         
					stats.DestroyInstance();
					Application.LoadLevel(Application.loadedLevel);

				}
			}


			if(mainMenu.HitTest(Input.GetTouch(0).position) == true ){
				if(Input.GetTouch(0).phase == TouchPhase.Ended){
					stats.DestroyInstance();
					Application.LoadLevel(0);
				}
			}

			// The next-level button is hidden on time up and on a crash, so neither result reaches it.
			if(stats.isTimeUp == false && stats.isCrashed == false){
			if(nextLevel.HitTest(Input.GetTouch(0).position) == true ){
				if(Input.GetTouch(0).phase == TouchPhase.Ended){
					stats.DestroyInstance();
					// After scene 10 the sequence wraps to scene 1 instead of loading scene 11.
					if(Application.loadedLevel == 10 ){
						Application.LoadLevel(1);

					}
					else{
					Application.LoadLevel(Application.loadedLevel + 1);
				}
				}
			}

			}
		}

	

	}
}
