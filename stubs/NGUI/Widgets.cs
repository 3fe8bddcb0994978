// Stand-in for NGUI's widgets, panels and root: they keep what is set on them; nothing is drawn.
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

public class UIRect : MonoBehaviour
{
	[SerializeField] protected float mAlpha = 1;
	public virtual float alpha { get { return mAlpha; } set { mAlpha = value; } }
	public Transform cachedTransform { get { return transform; } }
	public Transform anchor { get; private set; }
	public void SetAnchor(Transform t) { anchor = t; }
	/// <summary>
	/// The body is empty here; NGUI's version looks up the parent rect again.
	/// </summary>
	public void ParentHasChanged() { }
}

public class UIWidget : UIRect
{
	public int width = 100, height = 100;
	public Vector4 drawRegion = new Vector4(0, 0, 1, 1);
}

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";
	public int fontSize = 16;
	public string text { get { return mText; } set { mText = value ?? ""; } }

	// The text laid out on one line across the label's width; the link under the point, if any.
	public string GetUrlAtPosition(Vector3 worldPos)
	{
		var plain = Regex.Replace(mText, @"\[/?url[^\]]*\]", "");
		if (plain.Length == 0) return null;
		float x = transform.InverseTransformPoint(worldPos).x + width / 2f;
		int index = Mathf.Clamp((int)(x / width * plain.Length), 0, plain.Length - 1), at = 0;
		foreach (Match m in Regex.Matches(mText, @"\[url=([^\]]*)\](.*?)\[/url\]|\[[^\]]*\]|[^\[]+"))
		{
			int length = m.Groups[1].Success ? m.Groups[2].Length : m.Value.StartsWith("[") ? 0 : m.Length;
			if (index < at + length) return m.Groups[1].Success ? m.Groups[1].Value : null;
			at += length;
		}
		return null;
	}
}

public class UISprite : UIWidget
{
	public string spriteName;
	public float fillAmount = 1;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIPanel : UIRect
{
	public Vector4 baseClipRegion;
	public int refreshCount { get; private set; }
	protected virtual void Awake() { }
	/// <summary>
	/// This only counts the calls, and refreshCount is not part of NGUI's UIPanel. NGUI's Refresh
	/// rebuilds the panel's draw calls.
	/// </summary>
	public void Refresh() { refreshCount++; }
}

public class UIRoot : MonoBehaviour
{
	public static List<UIRoot> list = new List<UIRoot>();
	public int manualHeight = 720, minimumHeight = 320, maximumHeight = 1536;
	protected void OnEnable() { list.Add(this); }
	protected void OnDisable() { list.Remove(this); }
}

public class UICamera : MonoBehaviour
{
	public static Vector3 lastWorldPosition;
	public static GameObject currentTouchObject;
}

public class UIAtlas : MonoBehaviour
{
	public UIAtlas replacement;
	public Material spriteMaterial;
}

public class UIFont : MonoBehaviour
{
	public UIFont replacement;
	public Material material;
}

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		var go = (GameObject)Object.Instantiate(prefab);
		go.name = prefab.name;
		var t = go.transform;
		t.SetParent(parent.transform, false);
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
		return go;
	}
	public static T FindInParents<T>(GameObject go) where T : Component { return go.GetComponentInParent<T>(); }
	public static int RandomRange(int min, int max) { return min == max ? min : Random.Range(min, max + 1); }
}
