/*
 * Gives the device's downward direction and orientation, from the gyroscope when the device has
 * one and otherwise from the raw accelerometer. Awake overwrites the inspector flag with hardware
 * support.
 */
using UnityEngine;

public class OrientationInput : MonoBehaviour
{
	[Tooltip("Yes to use gyro, no to use accellerometer")]
	public bool useGyroscope;

	private Gyroscope gyroscope;
	
	protected void Awake()
	{
		useGyroscope = SystemInfo.supportsGyroscope;
		gyroscope = Input.gyro;
		gyroscope.enabled = useGyroscope;
	}
	
	public Vector3 Down
	{
		get
		{
			if (useGyroscope) {
				return gyroscope.gravity;
			} else {
				return Input.acceleration;
			}
		}
	}

	public Quaternion Attitude
	{
		get
		{
			if (useGyroscope) {
				return gyroscope.attitude;
			} else {
				// Without a gyroscope, attitude is only the rotation from measured acceleration to
				// world down, so rotation about that axis is lost.
				return Quaternion.FromToRotation(Input.acceleration, Vector3.down);
			}
		}
	}
}
