/*
 * Turns swipes that start inside a normalized screen rectangle into four direction events. It
 * listens to IT_Gesture.onSwipeE only while enabled and classifies the swipe angle in degrees as
 * right, up, left or down when it lies within allowedDeviation of 0 or 360, 90, 180 or 270.
 */
using System;
using UnityEngine;
public class SwipeAsButtons : MonoBehaviour
{
	[Tooltip("Screen area as a percentage, numbers are normalized")]
	public Rect screenBounds;
	public float allowedDeviation = 10f;
	
	/// <summary>
	/// True when a and b differ by strictly less than difference. Equal values return true.
	/// </summary>
	private static bool DifferenceLessThan(float a, float b, float difference)
	{
		// With a = 355, b = 360 and difference 10, the first clause holds since 355 <= 360 and 360
		// < 365.
		return (a <= b && b < (a+difference)) || (b < a && a < (b+difference));
	}
	
	protected void OnEnable()
	{
		IT_Gesture.onSwipeE += HandleSwipe;
	}
	protected void OnDisable()
	{
		IT_Gesture.onSwipeE -= HandleSwipe;
	}
	
	public event Action SwipedUp, SwipedDown, SwipedLeft, SwipedRight;
	private void HandleSwipe(SwipeInfo sw)
	{
		int width = Screen.width;
		int height = Screen.height;
		// Bounds are fractions scaled by the screen size in pixels; with xMin 0.5 on a
		// 1000-pixel-wide screen, startPoint.x must exceed 500.
		bool xInRange = (screenBounds.xMin*width < sw.startPoint.x && sw.startPoint.x < (width*screenBounds.xMax));
		bool yInRange = (screenBounds.yMin*height < sw.startPoint.y && sw.startPoint.y < (height*screenBounds.yMax));
		if (enabled && xInRange && yInRange)
		{
			if (DifferenceLessThan(sw.angle, 0, allowedDeviation) || DifferenceLessThan(sw.angle, 360, allowedDeviation))
			{
				if(SwipedRight != null)
					SwipedRight();
			}
			else if (DifferenceLessThan(sw.angle, 90, allowedDeviation))
			{
				if(SwipedUp != null)
					SwipedUp();
			}
			else if (DifferenceLessThan(sw.angle, 180, allowedDeviation))
			{
				if(SwipedLeft != null)
					SwipedLeft();
			}
			else if (DifferenceLessThan(sw.angle, 270, allowedDeviation))
			{
				if(SwipedDown != null)
					SwipedDown();
			}
		}
		
	}
}
