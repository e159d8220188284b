/*
 * Press feedback: the object shrinks to scale while pressed and returns to full size on release.
 * It is ignored while a UIButton on the same object exists but is disabled.
 */
using UnityEngine;

public class ScaleOnClick : MonoBehaviour {

    public Vector3 scale = new Vector3(.97f, .97f, 1f);
    public float duration = .2f;

    TweenScale tween;

    UIButton button;

	// Use this for initialization
	void Start () {
        button = GetComponent<UIButton>();
	}

    void OnPress(bool isDown)
    {


        // The first press creates the tween, running from one toward scale. Later presses play it
        // forward on press and backward on release.
        if (tween == null)
        {
            if (button == null || button.enabled)
            {
                tween = TweenScale.Begin(gameObject, duration, scale);
                tween.from = Vector3.one;
            }
        } else
        {
            if(button == null || button.enabled)
                tween.Play(isDown);
        }


    }


}
