// Stand-in for the iTween plug-in: MoveTo, ShakeScale and ShakeRotation done by a component over game time (linear easing).
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Each call adds a component that waits out its delay in scaled game time, stops any running tween
/// of the same kind on that object when it begins, then moves or shakes linearly and removes
/// itself.
/// </summary>
public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear
	}

	enum Kind
	{
		Move, ShakeScale, ShakeRotation
	}

	static System.Random sShake = new System.Random(1);
	Kind mKind;
	Vector3 mFrom;
	Vector3 mTo;
	float mTime;
	float mDelay;
	float mElapsed;
	bool mLocal;
	bool mBegun;
	bool mStopped;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	/// <summary>
	/// Any easetype argument is ignored here; iTween itself honors it.
	/// </summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		iTween tween = Add(target, Kind.Move, (Vector3)args["position"], args["time"], args["delay"]);
		tween.mLocal = args["islocal"] is bool && (bool)args["islocal"];
	}

	public static void ShakeScale(GameObject target, Vector3 amount, float time)
	{
		Add(target, Kind.ShakeScale, amount, time, null);
	}

	public static void ShakeRotation(GameObject target, Vector3 amount, float time)
	{
		Add(target, Kind.ShakeRotation, amount, time, null);
	}

	static iTween Add(GameObject target, Kind kind, Vector3 to, object time, object delay)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.mKind = kind;
		tween.mTo = to;
		tween.mTime = time == null ? 1f : Convert.ToSingle(time);
		tween.mDelay = delay == null ? 0f : Convert.ToSingle(delay);
		return tween;
	}

	void Update()
	{
		if (mStopped)
		{
			return;
		}
		if (!mBegun)
		{
			mDelay -= Time.deltaTime;
			if (mDelay > 0f)
			{
				return;
			}
			Begin();
			mElapsed = -mDelay;
		}
		else
		{
			mElapsed += Time.deltaTime;
		}
		float factor = mTime > 0f ? Mathf.Clamp01(mElapsed / mTime) : 1f;
		Apply(factor);
		if (factor >= 1f)
		{
			Stop();
		}
	}

	void Begin()
	{
		mBegun = true;
		mFrom = Current();
		foreach (iTween other in GetComponentsInChildren<iTween>(true))
		{
			if (other != this && other.gameObject == gameObject && other.mKind == mKind && other.mBegun && !other.mStopped)
			{
				if (mKind != Kind.Move)
				{
					mFrom = other.mFrom;
				}
				other.Stop();
			}
		}
	}

	Vector3 Current()
	{
		if (mKind == Kind.Move)
		{
			return mLocal ? transform.localPosition : transform.position;
		}
		return mKind == Kind.ShakeScale ? transform.localScale : transform.localEulerAngles;
	}

	void Apply(float factor)
	{
		if (mKind == Kind.Move)
		{
			Vector3 p = factor >= 1f ? mTo : mFrom + (mTo - mFrom) * factor;
			if (mLocal)
			{
				transform.localPosition = p;
			}
			else
			{
				transform.position = p;
			}
			return;
		}
		Vector3 v = mFrom;
		if (factor < 1f)
		{
			float left = 1f - factor;
			v += new Vector3(mTo.x * Shake() * left, mTo.y * Shake() * left, mTo.z * Shake() * left);
		}
		if (mKind == Kind.ShakeScale)
		{
			transform.localScale = v;
		}
		else
		{
			transform.localEulerAngles = v;
		}
	}

	static float Shake()
	{
		return (float)(sShake.NextDouble() * 2.0 - 1.0);
	}

	void Stop()
	{
		mStopped = true;
		Destroy(this);
	}
}
