// Missing from the first commit: the critical-hit mark that jumps up at a hero (ShootBehaviour.InDaze calls StartJump).
using UnityEngine;

/// <summary>
/// 暴击特效
/// </summary>
public class CriticalPanel : MonoBehaviour
{
    private const float jumpTime = 1f;

    private const float jumpHeight = 1f;

    private Vector3 startPos;

    private float timer;

    /// <summary>
    /// 在pos位置弹出
    /// </summary>
    /// <param name="pos"></param>
    public void StartJump(Vector3 pos)
    {
        startPos = pos;
        transform.position = pos;
        timer = 0;
        gameObject.SetActive(true);
    }

    void Update()
    {
        timer += Time.deltaTime;
        transform.position = startPos + Vector3.up * jumpHeight * Mathf.Clamp01(timer / jumpTime);
        if (timer >= jumpTime)
        {
            gameObject.SetActive(false);
        }
    }
}
