using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Completes when one of its buttons is clicked, unhooking itself from all of them.
/// </summary>
public class ButtonPressedSubsequence : Sequence.Subsequence {

	[SerializeField]
	private List<UIButton> buttons;

	EventDelegate _ed;
	private EventDelegate ed {
		get{
			if (_ed == null) {
				_ed = new EventDelegate(Pressed);
			}
			return _ed;
		}
	}

	protected override void RunSubsequence () {
		foreach (UIButton button in buttons) {
			EventDelegate.Add(button.onClick, this.ed);
		}
	}

	protected override bool AbortSelf () {
		foreach (UIButton button in buttons) {
			EventDelegate.Remove(button.onClick, this.ed);
		}
		return true;
	}

	void Pressed () {
		AbortSelf();
		Completed();
	}
}
