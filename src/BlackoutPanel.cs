using UnityEngine;

public class BlackoutPanel : MonoBehaviour {

	public UITweener alphaTween;

	[SerializeField]
	private Collider collider;

	public void TweenIn() {
		alphaTween.PlayForward();
		collider.enabled = true;
	}

	public void TweenOut() {
		// The collider stays on until the fade-out finishes, so input stays blocked during the
		// fade.
		EventDelegate.Add(alphaTween.onFinished, ()=>{collider.enabled = false;}, true);
		alphaTween.PlayReverse();
	}
}
