/*
 * Difficulty sidebar. The lock icon shows whenever pro is not owned. Pressing Advanced either
 * opens the upgrade layout or runs the advancedPressed callback.
 */
using UnityEngine;

public class DifficultySidebar : SideBarLayout {

    public const bool BETA = false;



    [SerializeField]
    UnityEngine.GameObject lockedIcon;

    [SerializeField]
    private UpgradeLayout upgradeLayout;
    [SerializeField]
    private SideBar sideBar;

    [HideInInspector]
    public EventDelegate advancedPressed;

    protected override void OnEnable()
    {
        base.OnEnable();
        lockedIcon.SetActive(!StoreController.HasPro() );
    }

    public void AdvancedPressed()
    {
        if (!StoreController.HasPro())
        {
            upgradeLayout.SetPreviousLayout(this);
            sideBar.ChangeButtonSet(upgradeLayout);
            return;
        }


        if (advancedPressed != null)
        {
            advancedPressed.Execute();
            // A one-shot callback is dropped after it runs, so later presses do nothing until it
            // is set again.
            if(advancedPressed.oneShot)
                advancedPressed = null;
        }

    }

}
