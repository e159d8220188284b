using UnityEngine;
using FullInspector;

public class DifficultySetter : BaseBehavior {



    /// <summary>
    /// Set in the inspector to tag this object with a difficulty.
    /// </summary>
    public Game.Difficulty difficulty;
}
