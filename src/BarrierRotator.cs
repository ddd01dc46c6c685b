using UnityEngine;

/// <summary>
/// Swings a barrier back and forth: every delay seconds the direction flips and the rotation runs
/// until the angle limit for that direction is reached.
/// </summary>
public class BarrierRotator : MonoBehaviour {

    public float delay,lastChangeTime,rotationSpeed;
    public int direction;
    public bool rotate;

	void Start () {
        lastChangeTime = Time.timeSinceLevelLoad;
	}
	
	// Update is called once per frame
	void Update () {
        // Measured from level load, so timing restarts whenever the scene reloads.
        if ((delay + lastChangeTime) < Time.timeSinceLevelLoad)
        {
            lastChangeTime = Time.timeSinceLevelLoad;
            direction *= -1;
            rotate = true;
        }

        if (rotate)
        {

            if (direction == 1)
            {
                transform.Rotate(direction * rotationSpeed, 0, 0);

                // eulerAngles.x never reads above 90: past upright it reads back down, so the swing
                // stops on the last step that does not pass 90.
                if (transform.eulerAngles.x > 90 - rotationSpeed)
                {
                    rotate = false;
                }

            }
            else if (direction == -1)
            {
                transform.Rotate(direction * rotationSpeed, 0, 0);

                // eulerAngles.x is reported in 0..360, so rotating backwards past zero wraps to
                // values near 360.
                if (transform.eulerAngles.x <= 360 && transform.eulerAngles.x >=95)
                {
                    rotate = false;
                }

            }
        }
	}
}
