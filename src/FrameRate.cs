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
    /// Update adds each frame's rate to total and count; these context-menu commands reset them and
    /// work out the average.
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
        total += frameRate;
        count++;
    }

}
