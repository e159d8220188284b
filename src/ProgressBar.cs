/*
 * Shows a value as the fill of a sprite and an optional number label. Open and Close slide and
 * scale the bar in and out. SetValue animates the bar to a new value and stores that value as
 * current straight away.
 */
using UnityEngine;

public class ProgressBar : MonoBehaviour
{
	#region Fields
	[SerializeField]
	private UISprite foreground;
	[SerializeField]
	private UILabel valueLabel;
	[SerializeField]
	private int valueMultiplier;
	[SerializeField]
	private int decimalPlaces;
	[SerializeField]
	private string valueSuffix;

	[SerializeField]
	private TweenPosition posTween;
	[SerializeField]
	private TweenScale scaleTween;

	[SerializeField]
	private AnimationCurve valueChangeAnimation;

	//Value that we're currently at. Use this to animate to a new value instead of just setting it
	private float currentValue;
	private Coroutine valueChange;
	#endregion Fields

	#region Opening / Closing
	public void Open()
	{
		// Zeroing first makes SetValue animate the bar up from empty to the kept value. If the
		// kept value is 0, SetValue returns early and nothing animates.
		float prevValue = currentValue;
		currentValue = 0;

		gameObject.SetActive(true);

		posTween.PlayForward();
		scaleTween.PlayForward();
		SetValue(prevValue);
	}

	public void Close()
	{
		posTween.PlayReverse();
		scaleTween.PlayReverse();

		EventDelegate.Add(posTween.onFinished,
							() =>
							{
								// This handler runs once. The bar stays active only if the
								// position tween is running forward again when it finishes, as
								// happens when Open is called during a close.
								gameObject.SetActive(posTween.amountPerDelta > 0f);
							},
							true
						   );

	}
	#endregion Opening / Closing

	public void InstantSet(float value)
	{
		SetValueLabel(value);
		foreground.fillAmount = value;
		currentValue = value;
	}

	public void SetValue(float value, float time = 1f)
	{
		if (value == currentValue)
		{
			return;
		}

		float start = currentValue;

		// A new value stops the animation to the last one, so only the newest target is shown.
		if (valueChange != null)
		{
			StopCoroutine(valueChange);
		}
		valueChange = Utils.For(this, time,
		 (float v) =>
		 {
			 // The curve is sampled at the linearly interpolated value, not at the time. Going
			 // from 0.2 to 0.6, the halfway step samples it at 0.4.
			 float res = valueChangeAnimation.Evaluate((value - start) * v + start);
			 foreground.fillAmount = res;
			 SetValueLabel(res);
		 }
		);

		currentValue = value;
	}

	private void SetValueLabel(float value)
	{
		if (valueLabel != null)
		{
			double t = System.Math.Round(value * valueMultiplier, decimalPlaces); 
			valueLabel.text = t + valueSuffix;
		}
	}
}
