/*
 * Game mode sidebar. It locks the conquer button when the current conquer level is Advanced and
 * pro is not owned. It also shows conquer progress as the current level over the total levels.
 */
using UnityEngine;

public class GameTypeLayout : SideBarLayout {



    [SerializeField]
    private UpgradeLayout upgradeLayout;
    [SerializeField]
    private SideBar sideBar;

    [SerializeField]
    private UI ui;

    [SerializeField]
    GameObject lockedSprite;

    [SerializeField]
    ProgressBar progressBar;

    void Start()
    {
        // Start sets the bar without animation. OnEnable closes it, and ConquerPressed reopens it
        // and animates it to the same fraction.
        progressBar.InstantSet((float)ConquerMode.GetLevel() / (float)ConquerMode.GetTotalLevels());
    }

    protected override void OnEnable()
    {

       

        base.OnEnable();
        progressBar.Close();
        Game.Difficulty difficulty = ConquerMode.GetConquerDifficulty(ConquerMode.GetLevel());
        lockedSprite.SetActive(difficulty == Game.Difficulty.Advanced && !StoreController.HasPro() && !DifficultySidebar.BETA);
            
        
    }

    public void ConquerPressed()
    {
        // The lock sprite set in OnEnable decides between opening the upgrade layout and starting
        // conquer.
        if (lockedSprite.activeInHierarchy)
        {
            upgradeLayout.SetPreviousLayout(this);
            sideBar.ChangeButtonSet(upgradeLayout);
        }else
        {

            ui.ConquerWorldPressed();
            progressBar.Open();
            progressBar.SetValue((float)ConquerMode.GetLevel() / (float)ConquerMode.GetTotalLevels(), .4f);

        }
    }

}
