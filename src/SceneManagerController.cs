/*
 * Runs a level. Each LateUpdate refreshes the countdown, ends the round once the shared
 * Communicator reports parked, time up or crashed, and handles touches on the HUD and the pause
 * menu. The front and rear parking flags come from ParkingCheck, while isParked and isTimeUp are
 * set here. LevelComplete freezes time, stores progress and activates gameEndManager. Pausing and
 * ending both stop time through Time.timeScale, and the chosen camera view is kept in PlayerPrefs
 * across levels.
 */
using UnityEngine;
using System.Collections;

public class SceneManagerController : MonoBehaviour {
    
	private Communicator stats;
    public GUIText banditsKilledText;
    public int numberOfRebels;
    public GUITexture pauseButton;
    public GameObject HUD;
    /// <summary>
    /// Seconds allowed for the level, measured against Time.timeSinceLevelLoad. A value set in the
    /// inspector replaces the 120 default.
    /// </summary>
    public float levelTime = 120;

    public GUITexture resume,mainMenu,steeringMode,buttonMode,accelerometerMode;
    public GameObject pauseMenu;
    public GUITexture flip;
    public GameObject player;
    public GameObject gameEndManager;
    public GUITexture cameraChange;
    /// <summary>
    /// Must hold at least three views, because the stored camera value 0, 1 or 2 indexes them
    /// directly.
    /// </summary>
    public GameObject[] cameras;



    // Use this for initialization
    void Start()
    {

		// Restores normal speed, because pausing and the end screens leave timeScale at 0 and that
		// value persists across scene loads.
		Time.timeScale = 1;
		stats = Communicator.GetInstance();

		ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);
         // This text shows the countdown written by TimeCalculator; a 1280-wide screen gives font
         // size 32.
         banditsKilledText.fontSize = Mathf.RoundToInt(Screen.width / (40f));

        pauseButton.pixelInset = new Rect(0,0,Screen.width/(20f),Screen.width/(20f));

        mainMenu.pixelInset = new Rect(0, 0, (Screen.width) / (5.33f), (Screen.height) / (12.8f));
        resume.pixelInset = new Rect(0, 0, (Screen.width) / (5.33f), (Screen.height) / (12.8f));
        steeringMode.pixelInset = new Rect(0, 0, (Screen.width) / (4.615300f), (Screen.height) / (5.565f));
        buttonMode.pixelInset = new Rect(0, 0, (Screen.width) / (4.615300f), (Screen.height) / (5.565f));
        accelerometerMode.pixelInset = new Rect(0, 0, (Screen.width) / (4.615300f), (Screen.height) / (5.565f));
        flip.pixelInset = new Rect(0, 0, (Screen.width) / (20f), (Screen.width) / (20f));
        cameraChange.pixelInset = new Rect(0, 0, (Screen.width) / (19.2f), (Screen.width) / (19.2f));

        // Found by tag, which replaces any inspector assignment; FlipTheCar moves this object.
        player = GameObject.FindGameObjectWithTag("Player");
        SetCamera();
        

    }
	

    // Update is called once per frame
    void Update()
    {

    }

    void LateUpdate()
    {
		// Runs first so that an isTimeUp set this frame is seen by the end check below.
		TimeCalculator();
	

  
        // Parking counts only while both the front and rear triggers are occupied. Nothing here
        // clears isParked, so it stays set until the Communicator is discarded.
        if (stats.isParkedFront == true && stats.isParkedRear == true)
        {
            stats.isParked = true;
        }


		if (stats.isParked == true || stats.isTimeUp == true || stats.isCrashed == true )
        {
            // The active HUD guards the end check: LevelComplete hides it, so the end screen fires
            // once even though the result flags stay set. While paused, the hidden HUD also holds
            // the check off.
            if (HUD.activeSelf == true)
            {
                stats.gameState = 4;
                LevelComplete();

            }



        }



		// Escape returns to scene 0 and discards the round's results first.
		if(Input.GetKeyUp(KeyCode.Escape)){
			stats.DestroyInstance();
			Application.LoadLevel(0);
		}


        if (Input.touchCount > 0)
        {
            if (pauseButton.HitTest(Input.GetTouch(0).position) == true)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                    PauseButtonPressed();
                }
            }

            if (cameraChange.HitTest(Input.GetTouch(0).position) == true)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                    // Each tap advances the stored view 0, 1, 2, then back to 0, and activates
                    // only that camera. A stored value outside 0 to 2 matches no branch, so the
                    // tap changes nothing.
                    if (PlayerPrefs.GetInt("camera",0) == 0)
                    {
                        cameras[0].SetActive(false);
                        cameras[1].SetActive(true);
                        cameras[2].SetActive(false);
                        PlayerPrefs.SetInt("camera",1);
                    }
                    else if (PlayerPrefs.GetInt("camera",0) == 1)
                    {
                        cameras[0].SetActive(false);
                        cameras[1].SetActive(false);
                        cameras[2].SetActive(true);
                        PlayerPrefs.SetInt("camera", 2);
                    }
                    else if (PlayerPrefs.GetInt("camera",0) == 2)
                    {
                        cameras[0].SetActive(true);
                        cameras[1].SetActive(false);
                        cameras[2].SetActive(false);
                        PlayerPrefs.SetInt("camera", 0);
                    }
                    PlayerPrefs.Save();
                }
            }

            // While paused, the control-mode, resume and main-menu buttons answer touches;
            // otherwise only flip does. The pause and camera buttons are tested either way.
            if (pauseMenu.activeSelf == true)
            {
                if (steeringMode.HitTest(Input.GetTouch(0).position) == true)
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Ended)
                    {
                        // The control-mode handlers are on a VehicleControlsHUD component that has
                        // to sit on this same object.
                        gameObject.GetComponent<VehicleControlsHUD>().SteeringHaldelingMode();
                    }
                }

                if (buttonMode.HitTest(Input.GetTouch(0).position) == true)
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Ended)
                    {
                        gameObject.GetComponent<VehicleControlsHUD>().ArrowsHandelingMode();
                    }
                }

                if (accelerometerMode.HitTest(Input.GetTouch(0).position) == true)
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Ended)
                    {
                        gameObject.GetComponent<VehicleControlsHUD>().AccelerometerHandelingMode();
                    }
                }

                if (resume.HitTest(Input.GetTouch(0).position) == true)
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Ended)
                    {
                        ResumeButtonPressed();
                    }
                }

                if (mainMenu.HitTest(Input.GetTouch(0).position) == true)
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Ended)
                    {
						stats.DestroyInstance();
                        Application.LoadLevel(0);
                    }
                }
            }
            else if (pauseMenu.activeSelf == false)
            {
                if (flip.HitTest(Input.GetTouch(0).position) == true)
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Ended)
                    {
                        FlipTheCar();
                    }
                }

            }


        }
    }

    /// <summary>
    /// A timeScale of 0 freezes physics and Time.timeSinceLevelLoad, so the countdown stops while
    /// paused. gameState 3 marks the paused state.
    /// </summary>
    public void PauseButtonPressed()
    {
		stats.gameState = 3;
        Time.timeScale = 0;
        HUD.gameObject.SetActive(false);
        pauseMenu.gameObject.SetActive(true);

    }

    public void ResumeButtonPressed()
    {
		stats.gameState = 0;
        Time.timeScale = 1;
        HUD.gameObject.SetActive(true);
        pauseMenu.gameObject.SetActive(false);

    }


    /// <summary>
    /// Lifts the player 5 units and zeroes its rotation, which also discards its heading.
    /// </summary>
    public void FlipTheCar()
    {
        player.transform.position = new Vector3(player.transform.position.x, player.transform.position.y + 5, player.transform.position.z);
        player.transform.eulerAngles = new Vector3(0, 0, 0);
    }

    public void LevelComplete()
    {
        // Freezes the level under the end screen; the restart and menu loads work because the next
        // scene's Start resets timeScale.
        Time.timeScale = 0;

        // Unlocks the next level when the bus is parked, not on time up or a crash: finishing scene
        // 3 stores 4. Only raised, so replaying an early level never lowers progress.
        if (stats.isTimeUp != true && stats.isCrashed != true && PlayerPrefs.GetInt("levelCompleted") < Application.loadedLevel + 1)
        {
            PlayerPrefs.SetInt("levelCompleted", Application.loadedLevel + 1);

        }
        PlayerPrefs.Save();

        gameEndManager.SetActive(true);
        HUD.gameObject.SetActive(false);

		// Every ending except a crash, time up included, shows an ad and steps count, which
		// alternates 1, 0, 1 because any value above 1 resets to 0.
		if (stats.isCrashed != true )
        {
			ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Default);
			
			PlayerPrefs.SetInt("count",PlayerPrefs.GetInt("count",0) + 1);
			
			if(PlayerPrefs.GetInt("count",0) > 1){
				
				PlayerPrefs.SetInt("count",0);
				
			}
			
			PlayerPrefs.Save();
        }



    }
    /// <summary>
    /// Unlike LevelComplete, the game keeps running for one second before it freezes.
    /// </summary>
    public void LevelFailed()
    {
		ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Default);
        StartCoroutine(StopTime());
        gameEndManager.SetActive(true);
        HUD.gameObject.SetActive(false);
    }

    public IEnumerator StopTime()
    {
        // WaitForSeconds counts scaled time, so with timeScale already at 0 this wait would not
        // finish.
        yield return new WaitForSeconds(1.0f);
		
		
			Time.timeScale = 0;
    }
    /// <summary>
    /// Applies the stored view without changing it. An out-of-range value leaves the cameras as the
    /// scene set them.
    /// </summary>
    public void SetCamera()
    {
        if (PlayerPrefs.GetInt("camera", 0) == 0)
        {
            cameras[0].SetActive(true);
            cameras[1].SetActive(false);
            cameras[2].SetActive(false);
        }
        else if (PlayerPrefs.GetInt("camera", 0) == 1)
        {
            cameras[0].SetActive(false);
            cameras[1].SetActive(true);
            cameras[2].SetActive(false);
        }

        else if (PlayerPrefs.GetInt("camera",0) == 2)
        {
            cameras[0].SetActive(false);
            cameras[1].SetActive(false);
            cameras[2].SetActive(true);
        }

    }


	public void TimeCalculator(){

		// Shows minutes:seconds left, e.g. 75 seconds left reads 1:15; seconds take two digits, so
		// 65 reads 1:05.
		banditsKilledText.text = "Time Left -- " + Mathf.FloorToInt((levelTime-Time.timeSinceLevelLoad)/60) + ":" + Mathf.FloorToInt((levelTime-Time.timeSinceLevelLoad)%60).ToString("00");

		// Set once elapsed time passes levelTime; the end check in LateUpdate reads it in the same
		// frame.
		if(Time.timeSinceLevelLoad > levelTime){

			stats.isTimeUp = true;

		}

		// With under 15 seconds left the text turns red, and the color test skips reassigning it
		// on later frames.
		if((levelTime - Time.timeSinceLevelLoad) < 15 && banditsKilledText.color != Color.red ){
			banditsKilledText.color = Color.red;

		}
	}
}
