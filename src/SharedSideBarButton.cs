/*
 * Side bar button that runs its init only while hidden, then shows itself and refreshes its score
 * label.
 */
using UnityEngine;
using FullInspector;

public class SharedSideBarButton : SideBarButton
{
    [SerializeField]
    ScoreLabel score;

    public override void Init(Vector3 to)
    {
        if (visible)
            return;

        base.Init(to);
        gameObject.SetActive(true);
        if(score != null)
            score.Init();
    }
}
