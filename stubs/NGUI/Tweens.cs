// Stand-in for NGUI's tweens: a factor from 0 to 1 moved each frame in the direction that the sign
// of amountPerDelta gives, eased by animationCurve and applied to a value; at the end the tween
// stops and runs onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public AnimationCurve animationCurve = AnimationCurve.Linear(0, 0, 1, 1);
	public float duration = 1f;
	/// <summary>Seconds from the start of play before the tween moves.</summary>
	public float delay;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	private float factor;
	private float direction = 1f;
	private bool started;
	private float startTime;

	public float amountPerDelta { get { return direction / Mathf.Max(duration, 0.0001f); } }

	public float tweenFactor
	{
		get { return factor; }
		set { factor = Mathf.Clamp01(value); Sample(factor); }
	}

	public void Play(bool forward)
	{
		direction = forward ? 1f : -1f;
		if (!enabled)
		{
			started = false;
		}
		enabled = true;
	}

	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }

	/// <summary>Turns the direction round; from the very start it plays forward.</summary>
	public void Toggle()
	{
		Play(factor > 0f ? direction < 0f : true);
	}

	/// <summary>Back to the start of the current direction, and applied there.</summary>
	public void ResetToBeginning()
	{
		started = false;
		factor = direction < 0f ? 1f : 0f;
		Sample(factor);
	}

	protected void Update()
	{
		if (!started)
		{
			started = true;
			startTime = Time.time + delay;
		}
		if (Time.time < startTime)
		{
			return;
		}
		factor = Mathf.Clamp01(factor + amountPerDelta * Time.deltaTime);
		Sample(factor);
		if ((direction > 0f && factor >= 1f) || (direction < 0f && factor <= 0f))
		{
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
	}

	public void Sample(float f)
	{
		OnUpdate(animationCurve.Evaluate(f));
	}

	protected abstract void OnUpdate(float value);
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float f)
	{
		transform.localPosition = from * (1f - f) + to * f;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float f)
	{
		transform.localScale = from * (1f - f) + to * f;
	}

	/// <summary>Plays from the present scale to scale, adding the tween if the object has none.</summary>
	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale tween = go.GetComponent<TweenScale>() ?? go.AddComponent<TweenScale>();
		tween.from = go.transform.localScale;
		tween.to = scale;
		tween.duration = duration;
		tween.Play(true);
		tween.ResetToBeginning();
		return tween;
	}
}

public class TweenAlpha : UITweener
{
	public float from;
	public float to = 1f;

	protected override void OnUpdate(float f)
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null)
		{
			widget.alpha = from + (to - from) * f;
		}
	}
}
