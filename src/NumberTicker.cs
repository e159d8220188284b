using UnityEngine;
using System;
using FullInspector;

/// <summary>
/// Label that counts from its current number to a new one over time, eased by curve.
/// </summary>
public class NumberTicker : BaseBehavior
{
	#region Fields
	private UILabel _label;
	[HideInInspector]
	public UILabel label {
		get
		{
			if (_label == null)
			{
				_label = GetComponent<UILabel>();
				if (_label == null)
				{
					Debug.LogError("This script must be attached to the same object as a UILabel");
				}
			}
			return _label;
		}
		private set { _label = value; }
	}

	//the prefix for the label (ie '$' in '$100')
	public string prefix;
	//the suffix for the label (ie 'Points' in '1000 Points')
	public string suffix;

	public int decimalPlaces;

	public AnimationCurve curve;

	private float currentValue;

	private bool inited;
	#endregion Fields

	public void IncrementTo(float value, float duration = 3f, Action onComplete = null)
	{
		// The first call reads the starting number from the label text; later calls use
		// currentValue.
		if (!inited)
		{
			try
			{
				//We need to remove the prefix and suffix else we cant convert to a float
				string labelText = label.text;
				if (!string.IsNullOrEmpty(prefix))
				{
					labelText = labelText.Replace(prefix, string.Empty);
				}
				if (!string.IsNullOrEmpty(suffix))
				{
					labelText = labelText.Replace(suffix, string.Empty);
				}
				//trim all whitespace
				labelText = labelText.Trim();
				//convert the whole shabang to a float to see how many ticks there are
				currentValue = Convert.ToSingle(labelText);
			}
			catch (FormatException) { }
			inited = true;
		}

		float start = currentValue;
		Utils.For(this, duration,
		 (float v) =>
		 {
			 //ping the animation curve to see what the current value should be at
			 float temp = curve.Evaluate(v);

			 //set the text of the label to prefix + animation value + suffix
			 //the animation value is (animvalue * valuechange) + lastvalue so to always animate
			 //between the last thing and the new thing
			 currentValue = (float) Math.Round((temp * (value - start)) + start, decimalPlaces);
			 label.text = prefix + currentValue + suffix;
			 // onComplete runs on the last step, when the stepped value has reached at least 1.
			 if (v >= 1f)
			 {
				 if (onComplete != null)
				 {
					 onComplete();
				 }

			 }
		 }
		);
	}

	public void InstantSet(float value)
	{
		// Always rounds to 2 places here, whatever decimalPlaces holds.
		currentValue = (float) Math.Round(value, 2);
		label.text = prefix + currentValue + suffix;
	}
}
