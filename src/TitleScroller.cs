using UnityEngine;

/// <summary>
/// Shows a title on one of two labels and swaps them by sliding the old label out while the new one
/// slides in from the other side.
/// </summary>
public class TitleScroller : FullInspector.BaseBehavior
{
	//Label position
	enum LabelPosition
	{
		HiddenBefore = -1,
		Showing = 0,
		HiddenAfter = 1
	}
	
	public enum ScrollDirection
	{
		Left, Right, Top, Bottom
	}
	
	[SerializeField]
	private UILabel label1;
	[SerializeField]
	private UILabel label2;
	[SerializeField]
	private float length;
	[SerializeField]
	private float tweenDuration;
	[SerializeField]
	private AnimationCurve tweenCurve;
	[SerializeField]
	private ScrollDirection direction;
	
	private UILabel currentLabel;
	
	private float center;
	
	private void Update()
	{
		if(currentLabel == null)
		{
			currentLabel = label1;
		}
		//need to update label for the animation that NGUI does on runtime to display;
		currentLabel.text = currentLabel.text;
	}
	
	public void InstantSetText(string text)
	{
		if(currentLabel == null)
		{
			currentLabel = label1;
		}
		// The same text does nothing, so no scroll plays.
		if(currentLabel.text == text) return;
		currentLabel.text = text;
		
	}

	public void SetText(string text)
	{
		if(currentLabel == null)
		{
			currentLabel = label1;
		}
		if(currentLabel.text == text) return;
		
		UILabel otherLabel = GetOtherLabel(currentLabel);
		
		otherLabel.text = text;
		// The incoming label first goes to the position before the visible one, then slides to
		// Showing while the current label moves on to HiddenAfter.
		otherLabel.transform.localPosition = GetPosition(
												otherLabel.transform.localPosition, 
												LabelPosition.HiddenBefore);
		
		//We're putting these on the labels for now coz i cant be bothered to make nested prefabs with tweens.
		TweenPosition tp1 = currentLabel.GetComponent<TweenPosition>() ?? currentLabel.gameObject.AddComponent<TweenPosition>();
		TweenPosition tp2 = otherLabel.GetComponent<TweenPosition>() ?? otherLabel.gameObject.AddComponent<TweenPosition>();
		
		tp1.duration = tweenDuration;
		tp1.animationCurve = tweenCurve;
		tp1.from = currentLabel.transform.localPosition;
		tp1.to = GetPosition(tp1.from, LabelPosition.HiddenAfter);
		tp1.ResetToBeginning();
		
		tp2.duration = tweenDuration;
		tp2.animationCurve = tweenCurve;
		tp2.from = otherLabel.transform.localPosition;
		tp2.to = GetPosition(tp2.from, LabelPosition.Showing);
		tp2.ResetToBeginning();
		
		// Both labels share the same duration and curve, so they move together.
		tp2.PlayForward();
		tp1.PlayForward();
		// The new label becomes current straight away, while its tween is still running.
		currentLabel = otherLabel;
	}
	
	public string GetText()
	{
		if(currentLabel == null)
		{
			currentLabel = label1;
		}
		return currentLabel.text;
	}

	public UILabel GetCurrentLabel()
	{
		if(currentLabel == null)
		{
			currentLabel = label1;
		}
		return currentLabel;
	}

	public UILabel GetAlternateLabel()
	{
		if(currentLabel == null)
		{
			currentLabel = label1;
		}
		if(currentLabel == label1)
		{
			return label2;
		}
		return label1;
	}

	public void SetCenter(float value)
	{
		// Only used by later GetPosition calls, so the shift shows on the next scroll, not right
		// away.
		center = value;
	}
	
	/// <summary>
	/// Gets the label that is opposite the main one. For like getting the one that you dont see
	/// </summary>
	/// <returns>The other label.</returns>
	/// <param name="main">label you want the opposite of.</param>
	private UILabel GetOtherLabel(UILabel main)
	{
		return main == label1 ? label2 : label1;
	}
	
	/// <summary>
	/// Only the scroll axis changes; with length 400 and centre -50, HiddenBefore is -450 and
	/// HiddenAfter is 350. Right and Bottom reverse the sign.
	/// </summary>
	private Vector3 GetPosition (Vector3 cPos, LabelPosition position)
	{
		int pos = (int) position;
		if(direction == ScrollDirection.Right || direction == ScrollDirection.Bottom)
		{
			pos *= -1; //opposite position
		}
		
		if(direction == ScrollDirection.Left || direction == ScrollDirection.Right)
		{
			return new Vector3(pos*length + center, cPos.y, cPos.z);
		}
		return new Vector3(cPos.x, pos*length + center, cPos.z);
	}
}
