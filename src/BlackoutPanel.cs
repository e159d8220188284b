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
		// fade; it stays on too if a TweenIn turned the fade round before it finished.
		EventDelegate.Add(alphaTween.onFinished, ()=>{collider.enabled = alphaTween.amountPerDelta > 0f;}, true);
		alphaTween.PlayReverse();
	}
}
