// Stand-in for the NGUI interface library's tweens: not the real NGUI. An enabled tween moves
// its factor from 0 to 1 over its duration and applies from..to at that factor; by its style it
// then stops (Once), starts again from the beginning (Loop) or turns back at each end (PingPong).
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	float direction = 1f;

	public Style style = Style.Once;
	public float duration = 1f;
	public bool ignoreTimeScale = true;
	public float tweenFactor;

	void Update()
	{
		float delta = ignoreTimeScale ? Engine.FrameTime : Time.deltaTime;
		float f = tweenFactor + direction * (duration > 0 ? delta / duration : 1f);
		if (style == Style.Loop && (f > 1f || f < 0f))
			f -= Mathf.FloorToInt(f);
		else if (style == Style.PingPong && (f > 1f || f < 0f))
		{
			f = f > 1f ? 2f - f : -f;
			direction = -direction;
		}
		tweenFactor = Mathf.Clamp01(f);
		Sample(tweenFactor);
		if (style == Style.Once && tweenFactor == (direction > 0 ? 1f : 0f))
			enabled = false;
	}

	protected abstract void Sample(float f);

	/// <summary>Back to the start of its direction, applied at once.</summary>
	public void ResetToBeginning()
	{
		tweenFactor = direction > 0 ? 0f : 1f;
		Sample(tweenFactor);
	}

	public void Play(bool forward)
	{
		direction = forward ? 1f : -1f;
		enabled = true;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	protected override void Sample(float f) { transform.localPosition = from + (to - from) * f; }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	protected override void Sample(float f) { transform.localScale = from + (to - from) * f; }
}

public class TweenColor : UITweener
{
	public Color from = Color.white, to = Color.white;

	protected override void Sample(float f)
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null)
			widget.color = Color.Lerp(from, to, f);
	}
}

public class UIPlayTween : MonoBehaviour
{
	/// <summary>Plays the tweens on this object.</summary>
	public void Play(bool forward)
	{
		foreach (UITweener tween in GetComponents<UITweener>())
			tween.Play(forward);
	}
}
