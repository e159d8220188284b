/*
 * Score display. A plain dummy label shows the current value at once. The scrolling label takes
 * over 1.5 s after enable, or as soon as the score changes through the listener registered in
 * Start.
 */
using FullInspector;
using UnityEngine;


public class ScoreLabel : BaseBehavior {

    [SerializeField]
    private TitleScroller scoreScroller;
    [SerializeField]
    private UILabel attemptsLabel;

    [SerializeField]
    private UILabel dummyText;

    [SerializeField]
	private UILabel scoreLabel;

    [SerializeField]
    private UnityEngine.GameObject topBorder;

    void Start()
    {
        Game.instance.score.Listen(this, SetScoreLabel);
    }

    public void Init()
    {
        
        // Shows the attempt limit after the score, e.g. a maximum of 10 reads /10.
        attemptsLabel.text = "/" + Game.instance.maxAttempts;

        dummyText.gameObject.SetActive(true);

        dummyText.text = "" + Game.instance.score.value;
    }

    void OnEnable()
    {
        dummyText.gameObject.SetActive(true);
        dummyText.text = "" + Game.instance.score.value;
        Utils.DelayedCall(this, () =>
        {
            scoreScroller.InstantSetText("" + Game.instance.score.value);
            dummyText.gameObject.SetActive(false);

        }, 1.5f);
    }

    void SetScoreLabel(int v)
    {
        // A score change hides the dummy at once, so only the scroller shows the new value.
        dummyText.gameObject.SetActive(false);
        scoreScroller.SetText( "" + v);
    }

    public void SetTopBorder(bool active)
    {
        topBorder.SetActive(active);
    }

	
}
