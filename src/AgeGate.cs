/*
 * Shows a modal hold-to-continue check and runs a callback when the player holds one randomly
 * chosen shape button. ShowDialog lazily creates a single shared instance from a prefab, and Show
 * picks the shape and registers Continue as that button's hold action. The opening animation
 * enables the buttons when it finishes. Continue runs the callback and then Cleanup, which clears
 * the registered hold action and plays the animation in reverse; Cancel does the Cleanup alone.
 */
using UnityEngine;

public class AgeGate : Menu {

  private static AgeGate instance;
  /// <summary>
  /// Prompt text read from the prefab label in Awake; ShowDialog uses it when no text is passed.
  /// </summary>
  private static string defaultText;

  public HoldButton square;
  public HoldButton triangle;
  public HoldButton circle;
  public UILabel prompt;
  public string format = "Hold the {0} for 3 seconds to continue.";

  private System.Action action;
  private HoldButton activeShape;
  private Animation _animation;

  private string Text {
    get { return prompt.text; }
    set { prompt.text = value; }
  }

  public static void ShowDialog(System.Action action, string text = null) {
    // Unity's null check also catches a destroyed instance, so a fresh copy is added under the
    // first UIRoot.
    if (!instance) {
      var go = NGUITools.AddChild(UIRoot.list[0].gameObject, Resources.Load<GameObject>("Age Gate"));
      instance = go.GetComponent<AgeGate>();
    }

    if (string.IsNullOrEmpty(text)) {
      instance.Text = defaultText;
    } else {
      instance.Text = text;
    }

    instance.Show(action);
  }

  public void Cancel() {
    Cleanup();
  }

  public void Continue() {
    action();
    Cleanup();
  }

  protected override void Awake() {
    base.Awake();

    _animation = GetComponent<Animation>();
    defaultText = Text;
  }

  private void Show(System.Action action) {
    this.action = action;

    // 1/3 each
    var button = Random.Range(0, 3);
    switch (button) {
      case 0:
        SetupShape(square, "square");
      break;
      case 1:
        SetupShape(circle, "circle");
      break;
      case 2:
        SetupShape(triangle, "triangle");
      break;
    }

    // Buttons stay disabled until the opening animation's onFinished calls EnableButtons.
    DisableButtons();

    var anim = ActiveAnimation.Play(_animation, _animation.clip.name, AnimationOrTween.Direction.Forward, AnimationOrTween.EnableCondition.EnableThenPlay, AnimationOrTween.DisableCondition.DoNotDisable);
    anim.onFinished.Add(new EventDelegate(EnableButtons));
  }

  private void Cleanup() {
    DisableButtons();

    // Removes the Continue delegate added by SetupShape, so the next Show starts with only the
    // newly chosen shape registered.
    activeShape.holdActions.Clear();
    action = null;

    ActiveAnimation.Play(_animation, _animation.clip.name, AnimationOrTween.Direction.Reverse, AnimationOrTween.EnableCondition.DoNothing, AnimationOrTween.DisableCondition.DisableAfterReverse);
  }

  private void SetupShape(HoldButton button, string shapeName) {
    activeShape = button;
    // Replaces the prompt with the formatted instruction, for example "HOLD THE CIRCLE FOR 3
    // SECONDS TO CONTINUE.".
    prompt.text = string.Format(format, shapeName).ToUpper();
    button.holdActions.Add(new EventDelegate(Continue));
  }
}
