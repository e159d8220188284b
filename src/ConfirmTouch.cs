/*
 * Pressing down cancels the confirm panel, and the click that follows still goes to the world at
 * the touch position.
 */
using UnityEngine;
using FullInspector;

public class ConfirmTouch : BaseBehavior
{
    [SerializeField]
    private ConfirmPanel confirm;

    void OnPress(bool isDown)
    {
        if (isDown)
        {
            confirm.CancelPressed();
        }
    }

    void OnClick()
    {
        Game.instance.GetWorld().ClickedAt(UICamera.currentTouch.pos);
    }
}
