/*
 * Adds a star reveal to a sidebar button. Init rewinds the star tween and clears and stops the
 * particles, so a re-enabled layout starts without the effect. PlayAnimation plays both.
 */
using UnityEngine;

public class StarSideBarButton : SideBarButton {

	[SerializeField]
	private UITweener starTween;
	[SerializeField]
	private ParticleSystem starParticle;
	[SerializeField]
	private UILabel starUnlockLabel;

	public override void Init (UnityEngine.Vector3 to)
	{
		base.Init (to);
		starTween.ResetToBeginning();
		starParticle.Clear();
		starParticle.Stop();
	}

	public void SetText(string text)
	{
		starUnlockLabel.text = text;
	}

	public void PlayAnimation()
	{
		starTween.PlayForward();
		starParticle.Play();
	}
}
