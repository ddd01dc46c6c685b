/*
 * Drives one level-select button: its child text holds the level number and its object name is the
 * scene index it loads. Start raises the stored levelCompleted progress to at least 1 and tints
 * the button green when its number does not exceed that progress. A touch ending on it loads the
 * scene only when it is green.
 */
using UnityEngine;

public class ResizeLevelScreens : MonoBehaviour {

	private Communicator stats;

	// Use this for initialization
	void Start () {

		if(PlayerPrefs.GetInt("levelCompleted") <  1){
			PlayerPrefs.SetInt("levelCompleted",1);
			PlayerPrefs.Save();
		}

		if(int.Parse(transform.GetComponentInChildren<GUIText>().text) <= PlayerPrefs.GetInt("levelCompleted")){
			
			guiTexture.color = Color.green;
			
		}

		stats = Communicator.GetInstance();
		gameObject.guiTexture.pixelInset = new Rect(0,0,Screen.width/(15f),Screen.width/(15f));


		// Label offsets of exactly 10, 6 or 4 pixels are replaced by screen-scaled ones, and any
		// other offset is kept.
		if(transform.GetChild(0).gameObject.guiText.pixelOffset.x == 10){
			transform.GetChild(0).gameObject.guiText.pixelOffset = new Vector2(Screen.width/48f,Screen.width/48f);
			
		}else if(transform.GetChild(0).gameObject.guiText.pixelOffset.x == 6){
			transform.GetChild(0).gameObject.guiText.pixelOffset = new Vector2(Screen.width/80f,Screen.width/48f);
			
		}else if(transform.GetChild(0).gameObject.guiText.pixelOffset.x == 4){
			transform.GetChild(0).gameObject.guiText.pixelOffset = new Vector2(Screen.width/120f,Screen.width/48f);
			
		}
		transform.GetChild(0).gameObject.guiText.fontSize = Mathf.RoundToInt(Screen.width/60f);

		
	
	}
	


	void Update(){
	}
	void LateUpdate(){

		if(Input.touchCount > 0){
			if(guiTexture.HitTest(Input.GetTouch(0).position) == true ){
				if(Input.GetTouch(0).phase == TouchPhase.Ended && guiTexture.color == Color.green){
					
					Application.LoadLevel(int.Parse(gameObject.name));
				}
			}
		}

	}

}
