using UnityEngine;
using FullInspector;

public class ContinentSetter : BaseBehavior {



    /// <summary>
    /// Set in the inspector to tag this object with a continent.
    /// </summary>
    public Continent continent;
}
