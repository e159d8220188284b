/*
 * Sidebar layout that shows the name of the country to find, with editor menu commands to move it
 * between columns.
 */
using UnityEngine;

public class FindCountryLayout : SideBarLayout {
    [SerializeField]
    private UILabel countryLabel;

    public void SetCountryLabel(string text)
    {
        countryLabel.text = text;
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
