/*
 * Follows Unity's visibility callbacks, and resets to not visible on each enable until
 * OnBecameVisible fires.
 */
using UnityEngine;

/// <summary>
/// 子弹有时候判定会超前 用这个判断目标是否为显示区域
/// </summary>
public class EnemyDisplay : MonoBehaviour
{
    public bool isDisplay { get; private set; }

    private void OnEnable ()
    {
        isDisplay = false;
    }

    public void OnBecameInvisible ()
    {
        isDisplay = false;
    }

    public void OnBecameVisible ()
    {
        isDisplay = true;
    }
}
