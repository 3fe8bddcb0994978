/*
 * Moves one reticle between an offset point and its rest position, which Awake records. Animate
 * snaps it to rest and moves it in from the local point xMove, yMove. DeAnimate moves it out to
 * that point, then snaps it back to rest, so the next Animate starts from the same place.
 */
using UnityEngine;

public class ScanFrameReticle : MonoBehaviour
{
	public float xMove = 0;
	public float yMove = 0;
	
	private Vector3 startPos;
	
	const float moveTime = 0.5f;
	public iTween.EaseType easeType = iTween.EaseType.easeOutSine;

	void Awake () {
		startPos = transform.localPosition;
	}

	public void Animate () {
		transform.localPosition = startPos;
		
		iTween.MoveFrom(gameObject, iTween.Hash(
            "x", xMove,
            "y", yMove,
			"time", moveTime,
			"easetype", easeType,
			"islocal", true));
	}
	
	public void DeAnimate () {
		iTween.MoveTo(gameObject, iTween.Hash(
            "x", xMove,
            "y", yMove,
			"time", moveTime,
			"easetype", easeType,
			"islocal", true,
			"oncomplete",
			new System.Action<object>((object x) => {
				transform.localPosition = startPos;	
			})));
	}
}
