/*
 * Waits for the sidebar's advanced button: running installs one cached delegate that calls
 * Completed, and aborting removes it only while that same delegate is still installed.
 */
using UnityEngine;
using FullInspector;

public class AdvancedPressedSubsequence : Sequence.Subsequence {

	[SerializeField]
	private DifficultySidebar sidebar;

	EventDelegate _ed;
	private EventDelegate ed {
		get{
			if (_ed == null) {
				_ed = new EventDelegate(Completed);
			}
			return _ed;
		}
	}

	protected override void RunSubsequence () {
		sidebar.advancedPressed = this.ed;
	}

	protected override bool AbortSelf () {
		if (sidebar.advancedPressed == this.ed) {
			sidebar.advancedPressed = null;
			return true;
		}
		return false;
	}
}
