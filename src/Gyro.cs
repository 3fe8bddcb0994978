/*
 * Rotates this object with the device gyroscope when one is present. Start inserts a new parent at
 * the same position between the object and its old parent and gives that parent a fixed base
 * rotation. Update then only sets the local rotation from the gyro attitude. Without a gyroscope,
 * Update does nothing.
 */
using UnityEngine;

public class Gyro : MonoBehaviour {
  
  public GUIText accelText;
  bool supportsGyro;
  bool supportsAccel;
  Gyroscope gyro;
  Quaternion rotFix;
  float AccelerometerUpdateInterval = 1.0f/60.0f;
  float LowPassKernelWidthInSeconds = 1.0f;
  float LowPassFilterFactor;
  Vector3 lowPassValue = Vector3.zero;
  
  void Start() {
    Transform orig = transform.parent;
    GameObject camParent = new GameObject("camParent");
    camParent.transform.position = transform.position;
    transform.parent = camParent.transform;
    camParent.transform.parent = orig;
    
    supportsGyro = SystemInfo.supportsGyroscope;
    if (supportsGyro) {
      gyro = Input.gyro;
      gyro.updateInterval = AccelerometerUpdateInterval;
      gyro.enabled = true;
      camParent.transform.eulerAngles = new Vector3(90f, 180f, 0f);
      // A 180-degree rotation about z, applied on the right of the attitude in UpdateGyro.
      rotFix = new Quaternion(0, 0, 1, 0);
    } else
      Debug.Log("NO GYRO");
    
    supportsAccel = SystemInfo.supportsAccelerometer;
    // With these values the factor is (1/60) / 1, about 0.0167.
    LowPassFilterFactor = AccelerometerUpdateInterval / LowPassKernelWidthInSeconds;
    lowPassValue = Input.acceleration;
  } 
  
  
  
  void Update() {
    if (supportsGyro)
      UpdateGyro();
  }
  
  void UpdateGyro() {
    Quaternion q = gyro.attitude * rotFix;
    transform.localRotation = q;
  }
  
  void UpdateMovement() {
    float speed = 1f;
    
    Vector3 movement = Vector3.zero;
    movement.x = -Input.acceleration.y;
    movement.z = Input.acceleration.x;
    // Clamps the tilt vector to unit length; for example, x=1, z=1 becomes about (0.707, 0,
    // 0.707).
    if (movement.sqrMagnitude > 1)
      movement.Normalize();
    
    movement *= Time.deltaTime;
    
    transform.Translate(movement * speed);
    
    accelText.text = movement.ToString();
  }
  
  Vector3 LowPassFilterAccelerometer() {
    return lowPassValue;
  }
}
