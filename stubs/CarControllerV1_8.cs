// Stand-in for the vehicle physics controller: it keeps the steering input and drives nothing.
using UnityEngine;

public class CarControllerV1_8 : MonoBehaviour {

	public float steerInput;
}
