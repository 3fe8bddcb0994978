using UnityEngine;

public class HotspotManager : MonoBehaviour {

	const int rayDistance = 5000;
	const string hotspotTag = "Hotspot";
	
	void Update () {
		
	}
}
