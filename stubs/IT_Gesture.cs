// Stand-in for the input toolkit's gesture events: Host.Swipe raises a swipe.
using UnityEngine;

public class SwipeInfo
{
	public Vector2 startPoint;
	public float angle;
	public float speed;
}

public static class IT_Gesture
{
	public delegate void SwipeHandler(SwipeInfo sw);
	public static event SwipeHandler onSwipeE;
	internal static void Raise(SwipeInfo sw) { if (onSwipeE != null) onSwipeE(sw); }
}
