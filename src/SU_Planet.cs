using UnityEngine;

public class SU_Planet : MonoBehaviour
{
    
	public Vector3 planetRotation;

	private Transform _cacheTransform;
	
	
	
	// Use this for initialization
	void Start ()
	{
		_cacheTransform = transform; //Cache this for better performance.
	}
	
	// Update is called once per frame
	void Update ()
	{
		if ( _cacheTransform != null )
		{
			//Rotate our planet based on given 3D axis.
			_cacheTransform.Rotate( planetRotation * Time.deltaTime );
		}
		
	}
}
