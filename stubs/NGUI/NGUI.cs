// Stand-in for NGUI (not NGUI): labels, sprites, buttons and the tweens, with only the members the
// game calls. A tween plays in unscaled time, so it still moves while Time.timeScale is 0.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UISprite : MonoBehaviour
{
	public Color color = Color.white;
}

public class UIButton : MonoBehaviour
{
	public Color hover, pressed, disabledColor;
}

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1;
	public GameObject eventReceiver;
	public string callWhenFinished;
	// 0 at from, 1 at to.
	public float factor { get; private set; }
	bool forward = true;

	public void Play(bool forward)
	{
		this.forward = forward;
		enabled = true;
	}

	public void Reset()
	{
		factor = forward ? 0 : 1;
		Sample(factor);
	}

	void Update()
	{
		factor = System.Math.Clamp(factor + (forward ? 1 : -1) * Time.unscaledDeltaTime / duration, 0, 1);
		Sample(factor);
		if (factor != (forward ? 1 : 0)) return;
		enabled = false;
		if (!string.IsNullOrEmpty(callWhenFinished)) (eventReceiver != null ? eventReceiver : gameObject).SendMessage(callWhenFinished);
	}

	protected abstract void Sample(float t);
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	protected override void Sample(float t) { transform.localPosition = from + (to - from) * t; }
}

public class TweenScale : UITweener
{
	public Vector3 from = new Vector3(1, 1, 1), to = new Vector3(1, 1, 1);
	protected override void Sample(float t) { transform.localScale = from + (to - from) * t; }
}

public class TweenAlpha : UITweener
{
	public float from = 1, to = 1, alpha = 1;
	protected override void Sample(float t) { alpha = from + (to - from) * t; }
}
