/*
 * Per-question result panel. Init sets the verdict text, the country name and the sprite, then
 * replays the sprite tween. On a correct answer it also runs the particle effect until the tween
 * finishes. With autoMove on, the game moves on after the delay, but only if every sidebar button
 * is visible by then.
 */
using UnityEngine;
using FullInspector;

public class QuestionCompleteLayout : SideBarLayout
{

    [SerializeField]
    private UILabel correctLabel;
    [SerializeField]
    private UILabel countryLabel;

    [SerializeField]
    private MultiSprite successSprite;

    [SerializeField]
    private string correctSpriteName;
    [SerializeField]
    private string incorrectSpriteName;

    [SerializeField]
    private ParticleSystem particleEffect;

    [SerializeField]
    private bool autoMove;
    [InspectorRange(1,10), InspectorShowIf("autoMove"), SerializeField]
    private int autoMoveDelay;

    private UITweener _tween;
    /// <summary>
    /// The tween is looked up from the success sprite on first use and then cached.
    /// </summary>
    private UITweener tween
    {
        get
        {
            if(_tween == null)
            {
                _tween = successSprite.GetComponent<UITweener>();
            }
            return _tween;
        }
    }



    public void Init(bool correct, CountryInfo country)
    {


        correctLabel.text = correct ? "Correct!" : "Incorrect!";
        countryLabel.text = country.name;

        if (correct)
        {
            successSprite.SetSprite(correctSpriteName);
            if (particleEffect != null)
            {
                particleEffect.Play();
                // The stop handler is added as one-shot, so it does not pile up on the tween
                // across questions.
                EventDelegate.Add(tween.onFinished, particleEffect.Stop, true);
            }
        }
        else
            successSprite.SetSprite(incorrectSpriteName);

        tween.ResetToBeginning();
        tween.PlayForward();

        // Scheduled on Game.instance after autoMoveDelay seconds, which the inspector limits to
        // the range 1 to 10.
        if (autoMove)
            Utils.DelayedCall(Game.instance, AutoMove, autoMoveDelay);
    }

    /// <summary>
    /// An empty override, so this layout leaves the title as it is.
    /// </summary>
    public override void SetTitle(TitleScroller scroller)
    {
        
    }

    public void InfoButtonPressed()
    {
        Game.instance.OpenWiki(countryLabel.text);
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

    void AutoMove()
    {

        // If any button is still hidden, the move is skipped, and nothing here schedules it again.
        foreach (SideBarButton b in buttons)
        {
            if (!b.IsVisible())
            {
                return;
            }
        }

        Game.instance.ProgressGame();
    }
}
