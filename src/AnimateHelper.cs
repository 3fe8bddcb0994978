/*
 * Holds the settings for one tween, all set at once by the constructor: duration, whether to
 * animate to or from the target, direction and distance, iTween easing and start delay.
 */
using UnityEngine;

public class AnimateHelper {

	public enum AnimProtocol
	{
		AnimateTo,
		AnimateFrom,
	}

	public float animateTime = 0;
	public float animDist = 0;
	public float delay = 0;
	public Vector3 direction = Vector3.zero;
	public AnimProtocol protocol = AnimProtocol.AnimateTo;
	public iTween.EaseType easeType = iTween.EaseType.linear;

	public AnimateHelper (float animateTime, AnimProtocol protocol, Vector3 dir, float animDist, iTween.EaseType easeType, float delay) {
		this.animateTime = animateTime;
		this.protocol = protocol; 
		direction = dir;
		this.easeType = easeType;
		this.animDist = animDist;
		this.delay = delay;
	}
}
