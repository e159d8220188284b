/*
 * Adds press feedback and step snapping to a UISlider. A child scale tween grows on press or
 * drag-over and shrinks when dragging ends. When steps is positive, the slider is then animated to
 * the nearest multiple of 1/steps.
 */
using UnityEngine;
using FullInspector;

public class MaterialSlider : BaseBehavior {
	[SerializeField] UISlider slider;

	[SerializeField] TweenScale _scaleTween;
	TweenScale scaleTween {
		get {
			if (_scaleTween == null) {
				_scaleTween = GetComponentInChildren<TweenScale> ();
			}
			return _scaleTween;
		}
	}

	[SerializeField] int steps;
	[InspectorRange (0f, 1f)]
	[SerializeField] float recenterDuration;

	// Use this for initialization
	void Start () {
		// Plain assignment replaces any drag-finished handler the slider already had.
		slider.onDragFinished = DragFinished;
	}

	void OnPress(bool isDown) {
		if (isDown) {
			scaleTween.PlayForward ();
		}
	}

	void OnDragOver(GameObject obj) {
		scaleTween.PlayForward ();
	}

	void DragFinished() {
		scaleTween.PlayReverse ();
		if (steps > 0) {
			// Figure out wantedValue and where the slider starts
			float startValue = slider.value;
			float wantedValue = FindWantedValue (slider.value);

			// Animate within recenterDuration seconds
			Utils.For (this, recenterDuration, delegate(float v) {
				slider.value = startValue + (wantedValue - startValue) * v;
			});
		}
	}

	/// <summary>
	/// With steps = 4 and value 0.6, RoundToInt(2.4) = 2, giving 2 × 0.25 = 0.5. steps must be
	/// positive, and DragFinished checks this before calling.
	/// </summary>
	float FindWantedValue(float value) {
		float diff = 1f / steps;
		int wantedSteps = Mathf.RoundToInt (value * steps);
		return wantedSteps * diff;
	}
}
