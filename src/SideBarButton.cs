/*
 * Slides a button between a start and an end local position with its child TweenPosition, forward
 * to show and reverse to hide. visible records the target state. Show and Hide do nothing when
 * already in that state or while the tween is still running. The instant variants cut the duration
 * to 0.01 s. The real duration is captured once in defaultDuration and restored by Show and Hide.
 */
using UnityEngine;

public class SideBarButton : FullInspector.BaseBehavior 
{

    [SerializeField]
    private int size;

	protected TweenPosition _tween;
	public TweenPosition tween
	{
		get
		{
			if(_tween == null)
			{
				// Looked up on first access and cached.
				_tween = Utils.GetComponentInChildren<TweenPosition>(this, true);
			}
			return _tween;
		}
		private set
		{
			_tween = value;
		}
	}

	protected bool visible;

	/// <summary>
	/// -1 marks that the tween's own duration has not been captured yet.
	/// </summary>
	private float defaultDuration = -1f;

	public bool EmptyButton { get; private set; }

	public virtual void Init(Vector3 to)
	{
		// The current position becomes the start point, so the layout must place the button before
		// calling Init.
		tween.from = this.transform.localPosition;
		tween.to = to;
		tween.ResetToBeginning();
	}

	public virtual void InstantShow()
	{
		if(defaultDuration < 0f) defaultDuration = tween.duration;
		tween.duration = 0.01f;
		tween.delay = 0f;
		tween.PlayForward();
		visible = true;
	}

	public virtual void InstantHide()
	{
		if(defaultDuration < 0f) defaultDuration = tween.duration;
		tween.duration = 0.01f;
		tween.delay = 0f;
		tween.PlayReverse();
		visible = false;
	}

	public virtual void Show(float delay = 0f)
	{
		if (IsVisible() || tween.enabled)
		{
			return;
		}
		
		if(defaultDuration < 0f) defaultDuration = tween.duration;

		tween.duration = defaultDuration;
		tween.PlayForward();
		tween.ResetToBeginning();
		tween.delay = delay;
		tween.Toggle();
		
		visible = true;
	}

	public virtual void Hide(float delay = 0f)
	{
		if(!IsVisible() || tween.enabled)
		{
			return;
		}
		
		if(defaultDuration < 0f) defaultDuration = tween.duration;

		tween.duration = defaultDuration;
		tween.PlayReverse();
		tween.ResetToBeginning();
		tween.delay = delay;
		tween.PlayReverse();
		
		visible = false;
	}

	public bool IsVisible()
	{
		return visible;
	}

	public int GetSize()
	{
		return size;
	}
}
