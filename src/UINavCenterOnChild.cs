using UnityEngine;

public class UINavCenterOnChild : MonoBehaviour 
{
	public SpringPanel.OnFinished onFinished;
	
	public float springStrength = 8.0f;
	
	/// Reference to the scroll view that will be dragged by the script.
	UIScrollView mDrag;
	
	/// Currently centered object.
	GameObject mCenteredObject = null;
	
	/// Centered object.
	public GameObject centeredObject { get { return mCenteredObject; } }
	
	
	private int centeredIndex { get; set; }
	private int childCount { get; set; }
	
	private UINav nav { get; set; }
	
	void OnEnable () 
	{
		// Looked up once. Recenter calls into nav without a null check, so a UINav must exist in
		// the scene.
		if (nav == null) nav = FindObjectOfType(typeof(UINav)) as UINav;
		Recenter();
	}
	
	void OnDragFinished () { if (enabled) Recenter(); }
	
	/// Recenter the draggable list on the center-most child.
	public void Recenter()
	{
		if (mDrag == null)
		{
			mDrag = NGUITools.FindInParents<UIScrollView>(gameObject);
			
			if (mDrag == null)
			{
				Debug.LogWarning(GetType() + " requires " + typeof(UIScrollView) + " on a parent object in order to work", this);
				enabled = false;
				return;
			}
			else 
			{
				// Plain assignment replaces any handler already set on the scroll view and its
				// scroll bars.
				mDrag.onDragFinished = OnDragFinished;
				
				if (mDrag.horizontalScrollBar != null)
					mDrag.horizontalScrollBar.onDragFinished = OnDragFinished;
				if (mDrag.verticalScrollBar != null)
					mDrag.verticalScrollBar.onDragFinished = OnDragFinished;
			}
		}
		
		if (mDrag.panel == null) 
			return; // Can occur when building into different platforms
		
		// Calculate the panel's center in world coordinates
		Vector4 clip = mDrag.panel.baseClipRegion;
		Transform dt = mDrag.panel.cachedTransform;
		
		Vector3 panelCenter = dt.localPosition;
		panelCenter.x += clip.x;
		panelCenter.y += clip.y;
		panelCenter = dt.parent.TransformPoint(panelCenter);
		
		// Offset this value by the momentum
		Vector3 pickingPoint = panelCenter - mDrag.currentMomentum * (mDrag.momentumAmount * 0.1f);
		// Cleared so the scroll view does not keep drifting once the spring takes over.
		mDrag.currentMomentum = Vector3.zero;
		
		float min = float.MaxValue;
		Transform closest = null;
		Transform myTrans = transform;
		
		childCount = transform.childCount;
		
		for (int i = 0, imax = myTrans.childCount; i < imax; ++i)
		{
			Transform t = myTrans.GetChild(i);
			float sqrDist = (t.position - pickingPoint).sqrMagnitude;
				
			if (sqrDist < min)
			{
				min = sqrDist;
				closest = t;
				// This is the sibling order, which must match the order of the dots under UINav.
				centeredIndex = i;
			}
		}
		
		if (closest != null)
		{
			mCenteredObject = closest.gameObject;
			
			// Figure out the difference between the chosen child and the panel's center in local coordinates
			Vector3 cp = dt.InverseTransformPoint(closest.position);
			Vector3 cc = dt.InverseTransformPoint(panelCenter);
			Vector3 offset = cp - cc;
			
			// Spring the panel to where the child is centered
			SpringPanel.Begin(mDrag.gameObject, dt.localPosition - offset, springStrength).onFinished = onFinished;
			
			nav.SetDotActive(centeredIndex);
			
			// Extra panels still center, but no dot lights for them.
			if (nav.childCount < childCount)
			{
				Debug.LogWarning("You have too many Panels and not enough UINavDot Objects, you need to add one!");
			}
		} 
		else 
		{
			mCenteredObject = null;
		}
	}
}
