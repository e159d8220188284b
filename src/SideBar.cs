/*
 * Slides a side panel in and out with a tween and swaps which group of buttons, a SideBarLayout,
 * it shows, staggering the old buttons out and the new ones in. Open and Close ignore calls while
 * the panel tween is still running, and each fires onOpen or onClose once when that tween
 * finishes. Layout swaps are serialized: while one swap is transitioning, the latest request is
 * parked in waiting and applied by StopTransitioning, which each swap schedules after its total
 * delay. Other classes read currentLayout to tell which menu is showing.
 */
using UnityEngine;

public class SideBar : FullInspector.BaseBehavior
{

    [SerializeField]
    private UITweener panelTween;
	[SerializeField]
	private TitleScroller title;
	[SerializeField]
	private UITweener backButtonTween;

	[HideInInspector]
	public EventDelegate onClose;
	[HideInInspector]
	public EventDelegate onOpen;

	private bool open;

	[HideInInspector]
	public SideBarLayout currentLayout { get; private set; }

    [ContextMenu("Open")]
    public void Open()
    {
		// The panel tween stays enabled while it plays, so a second call mid-animation is dropped
		// rather than reversing it.
		if (IsOpen() || panelTween.enabled) 
		{ 
			return;
		}
		// The third argument registers a one-shot delegate that is removed after it fires, so
		// repeated opens don't pile up callbacks.
		EventDelegate.Add(panelTween.onFinished, delegate {
			if(onOpen != null)
			{
				onOpen.Execute();
			}
		}, true);
        panelTween.PlayForward();
		// Set at once, before the tween ends, so IsOpen reports the target state during the
		// animation.
		open = true;
    }

    [ContextMenu("Close")]
    public void Close()
    {
		if (!IsOpen() || panelTween.enabled)
		{
			return;
		}
		EventDelegate.Add(panelTween.onFinished, delegate {
			if(onClose != null)
			{
				onClose.Execute();
			}
		}, true);
		panelTween.PlayReverse();
		open = false;
    }

    public bool IsOpen()
    {
		return open;
    }

	private bool transitioning;
	/// <summary>
	/// Holds only the newest request; several requests during one transition collapse to the last.
	/// </summary>
	private SideBarLayout waiting;

	public void ChangeButtonSet(SideBarLayout layout)
	{
		if(transitioning)
		{
			waiting = layout;
		}
		else
		{
			ChangeButtonSetInternal(layout);
		}
	}

	private void StopTransitioning()
	{
		transitioning = false;
		if(waiting != null)
		{
			ChangeButtonSetInternal(waiting);
			waiting = null;
		}
	}

	private void ChangeButtonSetInternal(SideBarLayout layout)
	{
		// Returns before setting transitioning, so a repeated request never blocks the queue.
		if(currentLayout == layout)
		{
			return;
		}

		// delay carries over from the exit loop into the entry loop, so the new buttons start
		// after the old ones. With buttonDelay 0.1 and three old buttons, they hide at 0, 0.1 and
		// 0.2, and the first new button shows at 0.3.
		float delay = 0f;
		float delayAmount = 0f;

		transitioning = true;

		//Handle previous buttons
		if(currentLayout != null && currentLayout.buttons != null)
		{
			delayAmount = IsOpen() ? currentLayout.buttonDelay : 0f;

			// Forward walks 0 up to Count-1 and Reverse walks Count-1 down to 0. For four buttons
			// in Reverse, i=3, max=-1, incr=-1.
			int i = currentLayout.exit == SideBarLayout.Direction.Forward ? 0 : currentLayout.buttons.Count - 1;
			int max = currentLayout.exit == SideBarLayout.Direction.Forward ? currentLayout.buttons.Count : -1;
			int incr = i < max ? 1 : -1;
			for(; i != max;  i+= incr)
			{
				//If it isnt actually a button we're trying to keep visible, make it go away
				if(currentLayout.buttons[i] is SharedSideBarButton && layout != null && layout.buttons.Contains(currentLayout.buttons[i]))
				{
					// A shared button that also sits in the new layout stays shown and takes no
					// stagger slot.
					currentLayout.buttons[i].InstantShow();
				}
				else
				{
					// Empty buttons are skipped without using up a delay step.
					if(currentLayout.buttons[i].EmptyButton) continue;

					if(IsOpen())	currentLayout.buttons[i].Hide(delay);
					else 			currentLayout.buttons[i].InstantHide();
					delay += delayAmount;
				}
			}
			SideBarLayout prevLayout = currentLayout;
			// The loop ends with i == max, so i - incr is the last index visited. For a Forward
			// list of 3, that is index 2: a 0.3 s tween plus 0.3 s of accumulated delay gives 0.7
			// s.
			float totalDelay = prevLayout.buttons[i - incr].tween.duration + delay + 0.1f;
			Utils.DelayedCall(this, () => {
				// If the bar has switched back to prevLayout in the meantime, its object is left
				// active.
				if(currentLayout != prevLayout)
				{
					NGUITools.SetActive(prevLayout.gameObject, false);
				}
				foreach(SideBarButton button in prevLayout.buttons)
				{
					// Disabling the tweens clears the enabled flag that Show and Hide treat as
					// busy.
					button.tween.enabled = false;
				}
			}, totalDelay);
		}

		//Handle new buttons
        if (layout != null && layout.buttons != null)
        {
			SetBackButton(layout.showBackButton);
			delayAmount = IsOpen() ? layout.buttonDelay : 0f;
			
			NGUITools.SetActive(layout.gameObject, true);
			int i = layout.entry == SideBarLayout.Direction.Forward ? 0 : layout.buttons.Count - 1;
			int max = layout.entry == SideBarLayout.Direction.Forward ? layout.buttons.Count : -1;
			int incr = i < max ? 1 : -1;
			// The title scrolls when the first new button starts, after the old ones have left.
			Utils.DelayedCall(this, () => { 
				layout.SetTitle(title); 
			}, delay);
			for(; i != max;  i+= incr)
			{
				//If it isnt actually a button we're trying to keep visible, make it go away
				if(layout.buttons[i] is SharedSideBarButton && currentLayout != null && currentLayout.buttons.Contains(layout.buttons[i]))
				{
					layout.buttons[i].InstantShow();
				}
				else
				{
					if(layout.buttons[i].EmptyButton) continue;
					
					if(IsOpen())	layout.buttons[i].Show(delay);
					else 			layout.buttons[i].InstantShow();
					delay += delayAmount;
				}
			}
        }

		currentLayout = layout;

		// The queued layout, if any, runs 0.25 s after the last button's start time.
		Utils.DelayedCall(this, StopTransitioning, delay + 0.25f);
	}

	private void SetBackButton(bool active)
	{
		// Play(true) runs the back-button tween forward and Play(false) runs it in reverse.
		backButtonTween.Play(active);
		UILabel mainLabel = title.GetCurrentLabel();
		UILabel altLabel = title.GetAlternateLabel();
		
		Vector3 mainPos = mainLabel.transform.localPosition;
		
		float newCenter = 0f;
		
		if(active)
		{
			// The alternate label is the one the next TitleScroller.SetText scrolls in, and center
			// feeds its target position. These settings take effect on the title change that
			// ChangeButtonSetInternal schedules after this call.
			altLabel.width = 360;
		}
		else
		{
			altLabel.width = 412;

			newCenter = -50;
		}
		title.SetCenter(newCenter);
	}
}
