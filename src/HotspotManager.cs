using UnityEngine;

public class HotspotManager : MonoBehaviour {

	const int rayDistance = 5000;
	const string hotspotTag = "Hotspot";
	
	// A tap casts a ray from the main camera; a hit on a collider tagged "Hotspot" activates it.
	void Update () {
		if (Input.GetMouseButtonDown(0)) {
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit, rayDistance) && hit.collider.CompareTag(hotspotTag)) {
				hit.collider.GetComponent<Hotspot>().Activate();
			}
		}
	}
}
