/*
 * Copies a camera's rotation onto this object in every LateUpdate, using the main camera when none
 * is assigned.
 */
using UnityEngine;

public class FollowCameraRotation : MonoBehaviour {
	[Tooltip("Camera to use for rotation, if not specified uses Main Camera")]
	public Camera _camera;
	
	private Transform _transform;

	protected void Awake() {
		if (_camera == null) _camera = Camera.main;
		_transform = transform;
	}

	protected void LateUpdate() {
		if (_camera != null)
			_transform.rotation = _camera.transform.rotation;
	}
}
