/*
 * Makes this object follow a target from behind and above while its rotation follows device
 * orientation. Update sets the rotation from the OrientationInput attitude composed with a stored
 * offset, and FixedUpdate eases the position toward DesiredLocation.
 */
using UnityEngine;

[RequireComponent(typeof(OrientationInput))]
public class CameraFacingController : MonoBehaviour {

  private OrientationInput orientation;
  private Transform _transform;

  [Tooltip("Base rotation to apply in addition to gyro")]
  public Quaternion offset = Quaternion.identity;

  [Tooltip("Object to follow, defaults to player")]
  public Transform target;
  [Tooltip("Distance behind target to follow")]
  public float distance = 60.0f;
  [Tooltip("Height above target to follow")]
  public float chaseHeight = 15.0f;
  [Tooltip("Damping to apply to follow")]
  public float damping = 10.0f;

  private Transform Transform { get { return _transform; } }

  public Vector3 DesiredLocation {
    // Example with the defaults: a target at the origin facing +Z with up +Y gives (0, 15, -60).
    get { return target.position - target.forward * distance + target.up * chaseHeight; }
  }

  public void UpdateOffset() {
    // Inverting the current attitude makes offset * Attitude the identity right now, so the
    // present device pose becomes the neutral rotation.
    offset = Quaternion.Inverse(orientation.Attitude);
  }

  protected void Awake() {
    _transform = transform;
    orientation = GetComponent<OrientationInput>();
    if (!target) {
      SetTargetToPlayer();
    }
  }

  protected void Update() {
    Transform.rotation = offset * orientation.Attitude;
  }

  protected void FixedUpdate() {
    UpdatePosition();
  }

  [ContextMenu("Update Position")]
  public void UpdatePosition() {
    // Inside FixedUpdate, Time.deltaTime is the fixed step. At 0.02 with damping 10, the object
    // closes 20% of the gap each step, and Lerp clamps t at 1.
    Transform.position = Vector3.Lerp(Transform.position, DesiredLocation, Time.deltaTime * damping);
  }

  [ContextMenu("Move To Desired Location")]
  public void MoveToDesiredLocation() {
    Transform.position = DesiredLocation;
  }

  [ContextMenu("Set Target To Player")]
  public void SetTargetToPlayer() {
    target = GameObject.FindWithTag("Player").transform;
  }
}
