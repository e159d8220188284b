/*
 * End-of-round panel for the regular modes. SetData stores the score, shows the star button only
 * for a perfect round on a single continent or on All, and logs the result. OnEnable resets the
 * tickers and starts the count-up. When the star is new, OnEnable also records it and plays the
 * star button's animation. SetData must run first, because OnEnable reads the stored values.
 */
using UnityEngine;

public class GameCompleteLayout : SideBarLayout {

    [SerializeField]
    private StarSideBarButton starButton;


    [SerializeField]
    private NumberTicker markLabel;
    [SerializeField]
    private UITweener resultLabelTween;
    [SerializeField]
    private NumberTicker percentageLabel;
  

    private int correct;
    private int total;

    public void SetData(int correct, int total) {
        this.correct = correct;
        this.total = total;

        // The star button is taken out of the list on every call and put back at index 1 only when
        // earned, so repeated calls do not stack copies.
        starButton.gameObject.SetActive(false);
        buttons.Remove(starButton);
        if (CheckTrophy(correct, total))
        {
            // GetStars gives None when the selection is neither one continent nor all of them, and
            // such mixes earn no star.
            if (Trophy.GetStars(Game.instance.GetContinent()) != Continent.None)
            {
                starButton.gameObject.SetActive(true);
                buttons.Insert(1, starButton);
            }
        }


        

        // A total of zero counts as 100 percent, as in the animation.
        Game.instance.googleAnalytics.LogEvent(Game.instance.GetGameType() + " - " + Game.instance.GetDifficulty(), ContinentHelper.ToString( Trophy.GetStars(Game.instance.GetContinent())).Replace("the ", string.Empty) + " - " + (CheckTrophy(correct, total) ? "Success" : "Failure"), ContinentHelper.ToString(Trophy.GetStars(Game.instance.GetContinent()) ), (long)(total == 0 ? 100f : (float)correct / (float)total * 100));



    }


    protected override void OnEnable()
    {
        base.OnEnable();
        markLabel.suffix = "/" + total;
        markLabel.InstantSet(0);
        percentageLabel.gameObject.SetActive(false);
        resultLabelTween.ResetToBeginning();
        percentageLabel.InstantSet(0);
        Utils.DelayedCall(this, () =>
        {
            BeginAnimation(correct, total);
        }, .2f);

        if (CheckTrophy(correct, total))
        {
            Continent continent = Trophy.GetStars(Game.instance.GetContinent());
            Game.Type gameType = Game.instance.GetGameType();
            Game.Difficulty gameDifficulty = Game.instance.GetDifficulty();
            // Only a first-time star sets the button text and plays its animation 1 s later, so a
            // replayed continent shows neither.
            if (!Trophy.HasStar(gameType, gameDifficulty, continent) && continent != Continent.None)
            {
                Trophy.GiveStar(gameType, gameDifficulty, continent);

                string text = "You got a star for " + (gameType == Game.Type.FindTheCountry ? "finding" : "naming") + " the " + gameDifficulty + " countries in " + ContinentHelper.ToString(continent);
                starButton.SetText(text);
                Utils.DelayedCall(this, () =>
                {
                    starButton.PlayAnimation();
                }, 1f);

            }

        }

    }

    /// <summary>
    /// A round passes only when every answer was right.
    /// </summary>
    private bool CheckTrophy(int correct, int total)
    {
        return correct == total;
    }

    private void BeginAnimation(int correct, int total)
    {
        // Timeline from this call: the result tween plays after 1 s and the mark ticker runs over
        // 2.2 s. Then, 0.3 s later, the percentage counts up.
        Utils.DelayedCall(this, resultLabelTween.PlayForward, 1);
        markLabel.IncrementTo(correct, 2.2f, () => {
            Utils.DelayedCall(this, () =>
            {
                percentageLabel.gameObject.SetActive(true);
                var value =  ((float)correct / (float)total) * 100f ;
                // In float arithmetic 0/0 is NaN, so an empty round shows 100 percent.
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
