// Stand-in for NGUI's tweens (UITweener, TweenAlpha, TweenPosition): a value moved over real time, unaffected by Time.timeScale.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	float mElapsed;
	bool mDone = true;

	protected void Restart(float seconds)
	{
		duration = seconds;
		mElapsed = 0f;
		mDone = false;
		if (seconds <= 0f)
		{
			Step(0f);
		}
	}

	void Update()
	{
		if (!mDone)
		{
			Step(Time.unscaledDeltaTime);
		}
	}

	void Step(float dt)
	{
		mElapsed += dt;
		// The factor goes to Sample linearly, with no easing, loop, ping-pong or finish callback,
		// all of which NGUI's UITweener offers.
		float factor = duration > 0f ? Mathf.Clamp01(mElapsed / duration) : 1f;
		mDone = factor >= 1f;
		Sample(factor, mDone);
	}

	protected abstract void Sample(float factor, bool finished);
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha tween = go.GetComponent<TweenAlpha>();
		if (tween == null)
		{
			tween = go.AddComponent<TweenAlpha>();
		}
		UIWidget[] widgets = tween.GetComponentsInChildren<UIWidget>(true);
		tween.from = widgets.Length > 0 ? widgets[0].alpha : 1f;
		tween.to = alpha;
		tween.Restart(duration);
		return tween;
	}

	protected override void Sample(float factor, bool finished)
	{
		float a = finished ? to : from + (to - from) * factor;
		foreach (UIWidget widget in GetComponentsInChildren<UIWidget>(true))
		{
			widget.alpha = a;
		}
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition tween = go.GetComponent<TweenPosition>();
		if (tween == null)
		{
			tween = go.AddComponent<TweenPosition>();
		}
		tween.from = go.transform.localPosition;
		tween.to = pos;
		tween.Restart(duration);
		return tween;
	}

	protected override void Sample(float factor, bool finished)
	{
		transform.localPosition = finished ? to : from + (to - from) * factor;
	}
}
