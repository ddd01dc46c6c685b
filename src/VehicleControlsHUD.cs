using UnityEngine;

/// <summary>
/// Shows the on-screen controls of the chosen handling mode: the steering wheel, the arrow buttons,
/// or neither when the accelerometer steers.
/// </summary>
public class VehicleControlsHUD : MonoBehaviour {

	public GameObject steeringWheel, arrowButtons;

	public void SteeringHaldelingMode(){
		steeringWheel.SetActive(true);
		arrowButtons.SetActive(false);
	}

	public void ArrowsHandelingMode(){
		steeringWheel.SetActive(false);
		arrowButtons.SetActive(true);
	}

	public void AccelerometerHandelingMode(){
		steeringWheel.SetActive(false);
		arrowButtons.SetActive(false);
	}
}
