using UnityEngine;
using System.Collections.Generic;
using FullInspector;

/// <summary>
/// Toggle that plays press tweens on the objects in toBeAnimated while held, flips its value on
/// release and fires onChange only when the value really changes.
/// </summary>
public class MaterialToggle : BaseBehavior
{
	#region Fields

	//to allow animations on the toggle to happen, we tie animations to when the toggle (or anything else we define) is "pressed".
	//these are the game objects we want to animate when the toggle is started pressing and stopped pressing
	[SerializeField]
	private List<GameObject> toBeAnimated;
	private List<UITweener> animations;

	//these are the animations we want to go off when the toggle value changes
	[SerializeField]
	private List<UITweener> changeAnimations;

	//events to go off when the toggle switches
	public List<EventDelegate> onChange;

	private bool animationsTweened;

	//sprite components are cached for easier toggling between colors
	private UISprite _sprite;
	private UISprite sprite
	{
		get
		{
			if (_sprite == null)
			{
				_sprite = GetComponent<UISprite>();
			}
			return _sprite;
		}
		set { _sprite = value; }
	}

	[SerializeField]
	private bool _value;
	[HideInInspector]
	public bool value
	{
		get
		{
			return _value;
		}
		set
		{
			// Assigning the same value is a no-op, so change tweens and onChange never fire twice
			// for one state.
			if (_value == value)
			{
				return;
			}
			_value = value;
			TweenAnimations(changeAnimations, value);
			EventDelegate.Execute(onChange);
		}
	}

	[SerializeField]
	private bool startValue;
	#endregion Fields

	void Start()
	{
		if (toBeAnimated != null)
		{
			animations = new List<UITweener>();
			// Every UITweener on each listed object is collected once here; objects added to
			// toBeAnimated after Start are not animated.
			foreach (GameObject go in toBeAnimated)
			{
				animations.AddRange(go.GetComponents<UITweener>());
			}
		}
	}

	#region Implementation

	void OnPress(bool isDown)
	{
		//If pressed down - play the animation
		if (isDown)
		{
			if (animations != null)
			{
				TweenAnimations(animations, true);
				//when we tween the animations, we need to remember the tween so we can reverse the animation when the press is let go
				animationsTweened = true;
			}
		}
		else
		{
			//if released - toggle the button
			value = !value;
			// Release always flips the value first, then reverses any press tweens.
			UntweenAfter();
		}
	}

	/// <summary>
	/// Dragging off the toggle reverses the press tweens but leaves the value unchanged.
	/// </summary>
	void OnDragOut(GameObject other)
	{
		UntweenAfter();
	}

	void UntweenAfter()
	{
		// The flag makes this run at most once per press, so a drag-out followed by a release does
		// not reverse twice.
		if (animationsTweened)
		{
			animationsTweened = false;
			foreach (UITweener tween in animations)
			{
				//if the tweens are enabled, untween on finished, else we need to reverse now
				if (tween.enabled)
				{
					// A tween still running is reversed from its finished callback (removed after
					// one call) so it is not cut off mid-play.
					EventDelegate.Add(tween.onFinished, tween.PlayReverse, true);
				}
				else
				{
					tween.PlayReverse();
				}
			}
		}
	}

	/// <summary>
	/// Tween animations if they exist
	/// </summary>
	/// <param name="tweens">A list of tweens to play</param>
	/// <param name="forward">If true, play forward, else play in reverse</param>
	void TweenAnimations(List<UITweener> tweens, bool forward)
	{
		if (tweens != null)
		{
			foreach (UITweener tween in tweens)
			{
				tween.Play(forward);
			}
		}
	}
	#endregion Implementation

	public void Toggle()
	{
		value = !value;
	}
}
