/*
 * Keeps this camera's field of view and rotation matched to another camera, defaulting to the main
 * camera, while leaving its own position alone.
 */
using UnityEngine;
public class SpaceBackgroundCamera : MonoBehaviour
{
    #region Public Fields

    [Tooltip("Camera to copy, if not set uses Main Camera")]
    public Camera otherCamera;

    #endregion

    #region Private Fields

    Camera _camera;

    Transform _transform;
    
    Transform _cameraTransform;

    #endregion

    // Use this for initialization
    protected void Awake ()
    {
        if (otherCamera == null)
        {
            otherCamera = Camera.main;
        }

        _transform = transform;
        _camera = GetComponent <Camera> ();
        _cameraTransform = otherCamera.transform;
    }
	
    // Update is called once per frame
    protected void LateUpdate ()
    {
        // Copied in LateUpdate so it picks up changes the other camera received during Update this
        // frame.
        _camera.fieldOfView = otherCamera.fieldOfView;
        _transform.rotation = _cameraTransform.rotation;
    }
}
