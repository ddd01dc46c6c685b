/*
 * Runs the main menu as two screens switched by gameState: 0 shows the play, rate and more-games
 * buttons, and 1 shows the level grid and a back button. Awake shows an ad interstitial and
 * initialises the ad SDK, and Start sizes every GUI texture against the screen. LateUpdate quits
 * on Escape, which is the Android back key. It passes the first touch to the handler for the
 * current screen, and a button fires only when that touch ends on it.
 */
using UnityEngine;

public class MainMenuController : MonoBehaviour {

	private Communicator stats;
	public GUITexture play,rate,moreGames,mainMenuGUI,backButton,background;
	public GameObject levels;
	int gameState;

	void Awake(){
		ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Default);
		AdMobAndroid.init("");
	
	}
	
	// Use this for initialization
	void Start () {
		stats = Communicator.GetInstance();

	
		// Sizes are fractions of the screen: at 1280x720 the play, rate and more-games buttons are
		// 265.6 by 106.7 pixels.
		play.pixelInset = new Rect(0,0,Screen.width/(4.8192f),Screen.height/(6.751f));
		rate.pixelInset = new Rect(0,0,Screen.width/(4.8192f),Screen.height/(6.751f));
		moreGames.pixelInset = new Rect(0,0,Screen.width/(4.8192f),Screen.height/(6.751f));
		mainMenuGUI.pixelInset = new Rect(0,0,Screen.width/(5.1063f),(Screen.height)/(1.28f));
		backButton.pixelInset = new Rect(0,0,Screen.width/(15f),(Screen.width/(15)));
		background.pixelInset = new Rect(0,0,Screen.width,Screen.height);

	}

	void Update(){

	}
	
	// Update is called once per frame
	void LateUpdate () {
		
		if(Input.GetKeyUp(KeyCode.Escape)){
			Application.Quit();
		}

		if(Input.touchCount > 0){
			
			if(gameState == 0){
				MainMenuButtonActive();
			}
			
			if(gameState == 1){
				BackButtonActive();
			}
			
			
		}
		
	}
	
	/// <summary>
	/// Play swaps the menu for the level grid and back button. Rate and more-games only open a
	/// store page and leave the screen as it is.
	/// </summary>
	void MainMenuButtonActive(){
		
		if(play.HitTest(Input.GetTouch(0).position) == true ){
			if(Input.GetTouch(0).phase == TouchPhase.Ended){

				play.gameObject.SetActive(false);
				levels.SetActive(true);
				backButton.gameObject.SetActive(true);
				mainMenuGUI.gameObject.SetActive(false);
				gameState = 1;
			}
		}
		
		
		
		if(rate.HitTest(Input.GetTouch(0).position) == true ){
			if(Input.GetTouch(0).phase == TouchPhase.Ended){
				
				Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.parkinggame");
			}
		}
		
		
		if(moreGames.HitTest(Input.GetTouch(0).position) == true ){
			if(Input.GetTouch(0).phase == TouchPhase.Ended){
				
				Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
			}
		}
		
		
		
	}

	
	void BackButtonActive(){
		
		if(backButton.HitTest(Input.GetTouch(0).position) == true ){
			if(Input.GetTouch(0).phase == TouchPhase.Ended){

				play.gameObject.SetActive(true);
				levels.SetActive(false);
				backButton.gameObject.SetActive(false);
				mainMenuGUI.gameObject.SetActive(true);
				gameState = 0;
			}
		}
		
	}
	public void Policy(){
		Application.OpenURL("http://policy.example/p/privacy-policy.html");
	}
}
