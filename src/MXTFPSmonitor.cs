using UnityEngine;

public class MXTFPSmonitor : MonoBehaviour {
	
	float updateInterval;
	
	float accumulated;
	float framesDrawn;
	float timeLeft;
	
	
	void Start () 
	{
		updateInterval = 0.5F;
		timeLeft = updateInterval;
	}

	void Update () 
	{
		timeLeft -= Time.deltaTime;
		accumulated += Time.timeScale/Time.deltaTime;
		framesDrawn++;
		
		// Interval ended - update GUI text and start new interval
		if( timeLeft <= 0.0 )
		{
			// display two fractional digits (f2 format)
			float fps = accumulated/framesDrawn;
			gameObject.GetComponent<UILabel>().text = System.String.Format("{0:F2} FPS",fps);
			timeLeft = updateInterval;
			accumulated = 0f;
			framesDrawn = 0f;
		}	
	}
}
