using UnityEngine;
using FullInspector;

public class ContinentSetter : BaseBehavior {



    /// <summary>
    /// Set in the inspector to tag this object with a continent.
    /// </summary>
    public Continent continent;

    /// <summary>
    /// Hands the value to the game when the button is clicked; it comes before the button's
    /// UIButton, so the value is set before the flow moves on.
    /// </summary>
    void OnClick()
    {
        Game.instance.SetContinent(continent);
    }
}
