// Stand-in for NGUI's layout parts: grids and tables that place their children, a scroll view
// whose panel springs to a position, and centering on the child nearest the panel's centre.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }
	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200, cellHeight = 200;
	public int maxPerLine;

	public List<Transform> GetChildList()
	{
		return transform.children.Where(t => t.gameObject.activeSelf).ToList();
	}
	public int GetIndex(Transform t) { return GetChildList().IndexOf(t); }

	public void Reposition()
	{
		var list = GetChildList();
		for (int i = 0; i < list.Count; i++)
		{
			int line = maxPerLine > 0 ? i / maxPerLine : 0, cell = maxPerLine > 0 ? i % maxPerLine : i;
			list[i].localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cell * cellWidth, -line * cellHeight, 0)
				: new Vector3(line * cellWidth, -cell * cellHeight, 0);
		}
	}
}

// Stacks its children downward, each taking its widget's height.
public class UITable : MonoBehaviour
{
	public Vector2 padding;
	public void Reposition()
	{
		// This stacks children in one column, each at its own UIWidget height plus padding.y, and
		// ignores padding.x. NGUI's UITable measures each child's whole bounds and can lay out
		// several columns.
		float y = 0;
		foreach (var t in transform.children.Where(c => c.gameObject.activeSelf))
		{
			t.localPosition = new Vector3(0, y, 0);
			var w = t.GetComponent<UIWidget>();
			y -= (w != null ? w.height : 0) + padding.y;
		}
	}
}

public class UIScrollView : MonoBehaviour
{
	public delegate void OnDragNotification();
	public OnDragNotification onDragFinished;
	public UIProgressBar horizontalScrollBar, verticalScrollBar;
	public Vector3 currentMomentum;
	public float momentumAmount = 35;
	public UIPanel panel { get { return GetComponent<UIPanel>(); } }
}

// Moves a scroll view's panel toward a target each frame, then calls onFinished.
public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();
	public Vector3 target;
	public float strength = 10;
	public OnFinished onFinished;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		var sp = go.GetComponent<SpringPanel>() ?? go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}

	protected void Update()
	{
		var t = transform;
		// This is a plain linear Lerp scaled by the frame time, where NGUI's SpringPanel uses its
		// spring lerp.
		Move(Vector3.Lerp(t.localPosition, target, Mathf.Clamp01(strength * Time.unscaledDeltaTime)));
		if ((t.localPosition - target).sqrMagnitude > 0.01f) return;
		Move(target);
		enabled = false;
		if (onFinished != null) onFinished();
	}

	// As a scroll view moves, its clip region moves the other way: what is seen stays in place.
	void Move(Vector3 to)
	{
		var delta = to - transform.localPosition;
		transform.localPosition = to;
		var panel = GetComponent<UIPanel>();
		// NGUI's SpringPanel shifts the panel's clipOffset rather than its baseClipRegion.
		if (panel != null) panel.baseClipRegion = new Vector4(panel.baseClipRegion.x - delta.x, panel.baseClipRegion.y - delta.y, panel.baseClipRegion.z, panel.baseClipRegion.w);
	}
}

public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);
	public float springStrength = 8;
	public OnCenterCallback onCenter;
	public SpringPanel.OnFinished onFinished;
	public GameObject centeredObject { get; private set; }

	UIScrollView ScrollView { get { return NGUITools.FindInParents<UIScrollView>(gameObject); } }

	// The panel's centre, in world space.
	Vector3 Center(UIPanel panel)
	{
		var clip = panel.baseClipRegion;
		return panel.transform.TransformPoint(new Vector3(clip.x, clip.y, 0));
	}

	public void Recenter()
	{
		var sv = ScrollView;
		if (sv == null) return;
		var center = Center(sv.panel);
		var closest = transform.children.Where(t => t.gameObject.activeSelf)
			.OrderBy(t => (t.position - center).sqrMagnitude).FirstOrDefault();
		if (closest != null) CenterOn(closest);
	}

	public void CenterOn(Transform target)
	{
		var sv = ScrollView;
		if (sv == null || target == null) return;
		var pt = sv.panel.transform;
		var offset = pt.InverseTransformPoint(target.position) - pt.InverseTransformPoint(Center(sv.panel));
		SpringPanel.Begin(sv.gameObject, pt.localPosition - offset, springStrength).onFinished = onFinished;
		centeredObject = target.gameObject;
		if (onCenter != null) onCenter(centeredObject);
	}

	protected void OnEnable() { Recenter(); }
}
