/*
 * End-of-round panel for conquer mode. SetData stores the score and logs it. OnEnable resets the
 * tickers, starts a delayed count-up animation, and on a perfect round awards the continent star
 * and picks the next button's text and lock state. SetData must run before the layout is enabled,
 * because OnEnable reads correct and total. ContinuePressed then either opens the upgrade layout,
 * when the lock sprite is shown, or starts the next game.
 */
using UnityEngine;

public class ConquerCompleteLayout : SideBarLayout {
    [SerializeField]
    private NumberTicker markLabel;
    [SerializeField]
    private UITweener resultLabelTween;
    [SerializeField]
    private NumberTicker percentageLabel;
    [SerializeField]
    private ProgressBar progressBar;
    [SerializeField]
    private UILabel nextButtonLabel;
    [SerializeField]
    private UILabel passLabel;

    [SerializeField]
    private GameObject lockedSprite;


    [SerializeField]
    private UpgradeLayout upgradeLayout;
    [SerializeField]
    private SideBar sideBar;


    private int correct;
    private int total;



    public void SetData(int correct, int total)
    {
        this.correct = correct;
        this.total = total;

        // The label is the continent name with "the " removed, plus Success or Failure, and the
        // value is the percentage cut to a whole number, e.g. 7 of 10 logs 70.
        Game.instance.googleAnalytics.LogEvent(Game.instance.GetGameType() + " - " + Game.instance.GetDifficulty(), ContinentHelper.ToString(Trophy.GetStars(Game.instance.GetContinent())).Replace("the ", string.Empty) + " - " + (CheckTrophy(correct, total) ? "Success" : "Failure"), ContinentHelper.ToString(Trophy.GetStars(Game.instance.GetContinent())), (long)((float)correct / (float)total * 100f));

    }


    protected override void OnEnable()
    {
        base.OnEnable();
        // The mark ticker counts up to correct with this suffix, so 7 of 10 reads 7/10.
        markLabel.suffix = "/" + total;
        markLabel.InstantSet(0);
        percentageLabel.gameObject.SetActive(false);
        resultLabelTween.ResetToBeginning();
        percentageLabel.InstantSet(0);
        lockedSprite.SetActive(false);

        // The animation starts 0.2 s after enabling, so every reset above is in place and the
        // count starts from zero.
        Utils.DelayedCall(this, () =>
        {
            BeginAnimation(correct, total);
        }, .2f);

        if (CheckTrophy(correct, total))
        {
            Continent continent = Trophy.GetStars(Game.instance.GetContinent());
            Game.Type gameType = Game.instance.GetGameType();
            Game.Difficulty gameDifficulty = Game.instance.GetDifficulty();

            passLabel.text = "You passed level " + (ConquerMode.GetLevel() + 1) + "!";
            // The star is written only when the selection maps to one continent or to All, and
            // only the first time.
            if (!Trophy.HasStar(gameType, gameDifficulty, continent) && continent != Continent.None)
            {
                Trophy.GiveStar(gameType, gameDifficulty, continent);
            }

            // The bar shows the current level over the total, e.g. level 3 of 12 gives 0.25.
            float value = (float)ConquerMode.GetLevel() / (float)ConquerMode.GetTotalLevels();
            progressBar.SetValue(value, .4f);

            // When the next level is Advanced and pro is not owned, the lock sprite is turned on.
            // ContinuePressed reads that sprite to choose its action.
            if (ConquerMode.GetConquerDifficulty(ConquerMode.GetLevel()) == Game.Difficulty.Advanced && !StoreController.HasPro())
            {
                nextButtonLabel.text = "Buy Advanced to Continue";
                lockedSprite.SetActive(true);
            }
            else
            {
                nextButtonLabel.text = "Continue";
            }

        }else
        {
            passLabel.text = "You failed level " + (ConquerMode.GetLevel() + 1) + "!";
            nextButtonLabel.text = "Retry";
        }

    }

    public void ContinuePressed()
    {
        // The lock sprite set in OnEnable is the flag here. The upgrade layout is told to return
        // to this panel.
        if (lockedSprite.activeInHierarchy)
        {
            upgradeLayout.SetPreviousLayout(this);
            sideBar.ChangeButtonSet(upgradeLayout);
        }
        else
        {
            Game.instance.StartGame();
        }
    }



    /// <summary>
    /// A round passes only when every answer was right, so 0 of 0 also passes.
    /// </summary>
    private bool CheckTrophy(int correct, int total)
    {
        return correct == total;
    }

    /// <summary>
    /// Timeline from this call: the result tween plays after 1 s, and the mark ticker runs to
    /// correct over 2.2 s. Then, 0.3 s after the ticker finishes, the percentage appears and counts
    /// up to its value.
    /// </summary>
    private void BeginAnimation(int correct, int total)
    {
        Utils.DelayedCall(this, resultLabelTween.PlayForward,1f);
        markLabel.IncrementTo(correct, 2.2f, () => {
            Utils.DelayedCall(this, () =>
            {
                percentageLabel.gameObject.SetActive(true);
                float value = ((float)correct / (float)total) * 100f;
                // In float arithmetic 0/0 is NaN, so a round with no questions is shown as 100
                // percent.
                if (total == 0)
                    value = 100f;

                percentageLabel.IncrementTo(value, 2.2f, null);

            }, .3f);
        });
    }



    [ContextMenu("Move to Right Column")]
    void AlignRight()
    {
        MoveToRight();
    }
    [ContextMenu("Move to Left Column")]
    void AlignLeft()
    {
        MoveToLeft();
    }
}
