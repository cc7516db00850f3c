/*
 * Shows progress by stretching a fill transform along x.
 */
using UnityEngine;

/// <summary>
/// 无遮罩进度条，按填充条的x缩放显示进度
/// </summary>
public class ProgressBarNoMask : MonoBehaviour
{
    public Transform fill;

    public void SetProgress(float progress)
    {
        // Clamp01 keeps the scale between 0 and 1, so 1.3 shows full and -0.2 shows empty.
        fill.localScale = new Vector3(Mathf.Clamp01(progress), 1f, 1f);
    }
}
