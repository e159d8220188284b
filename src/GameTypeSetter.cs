using UnityEngine;
using FullInspector;

public class GameTypeSetter : BaseBehavior {



    /// <summary>
    /// Set in the inspector to tag this object with a game type.
    /// </summary>
    public Game.Type type;
}
