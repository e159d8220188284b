using UnityEngine;
using FullInspector;

public class DifficultySetter : BaseBehavior {



    /// <summary>
    /// Set in the inspector to tag this object with a difficulty.
    /// </summary>
    public Game.Difficulty difficulty;

    /// <summary>
    /// Hands the value to the game when the button is clicked; it comes before the button's
    /// UIButton, so the value is set before the flow moves on.
    /// </summary>
    void OnClick()
    {
        Game.instance.SetDifficulty(difficulty);
    }
}
