using FullInspector;
using UnityEngine;
using UnityEngine.SceneManagement;

public class FrameRate : BaseBehavior {
    UILabel label;

    [SerializeField]
    [InspectorDisabled]
    float average;
    int total;
    int count;

    void Start () {
        label = GetComponent<UILabel>();
    }

    /// <summary>
    /// Average, total and count are only touched by these context-menu commands; Update never adds
    /// to them.
    /// </summary>
    [ContextMenu("Reset Average")]
    void ResetAverage()
    {
        count = 0;
        total = 0;
    }

    [ContextMenu("Calculate Average")]
    void CalculateAverage()
    {
        // If count is zero this gives NaN or infinity.
        average = (float) total / count;
    }

    void Update () {
        // The smoothed delta keeps the displayed number from jittering between frames.
        int frameRate = Mathf.RoundToInt(1.0f / Time.smoothDeltaTime);
        label.text = string.Empty + frameRate;
    }

}
