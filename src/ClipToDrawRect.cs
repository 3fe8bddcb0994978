/*
 * Each frame, sets this panel's clip region to the share of the nearest parent widget's size that
 * the widget's draw region covers. The panel is turned off when that share has zero width or
 * height.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(UIPanel))]
public class ClipToDrawRect : MonoBehaviour {

  private UIWidget parent;
  private UIPanel panel;

  protected void OnEnable() {
    parent = transform.parent.GetComponentInParent<UIWidget>();
    panel  = GetComponent<UIPanel>();
  }

  protected void Update() {
    var drawRegion = parent.drawRegion;
    var widthFraction = drawRegion.z - drawRegion.x;
    var heightFraction = drawRegion.w - drawRegion.y;

    var s = new Vector2(parent.width, parent.height);
    var r = new Vector2(s.x * widthFraction, s.y * heightFraction);
    // Example: a widget 200 wide that draws from 0.25 to 0.75 gives r.x 100 and o.x -50.
    var o = (r - s) / 2;

    var region = new Vector4(o.x, o.y, r.x, r.y);
    panel.baseClipRegion = region;
    panel.enabled = r.x != 0 && r.y != 0;
  }
}
