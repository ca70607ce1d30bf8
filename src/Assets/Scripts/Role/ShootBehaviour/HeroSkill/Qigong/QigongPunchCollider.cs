// Missing from the first commit: the punch of the Qigong clone; isCollider while it touches the enemy hero (the side the clone faces).
using UnityEngine;

/// <summary>
/// 气功拳头碰撞
/// </summary>
public class QigongPunchCollider : MonoBehaviour
{
    public bool isCollider;

    private float side;

    private SkillInfo skillInfo;

    /// <summary>
    /// side: 施法者所在的一边（x的符号）
    /// </summary>
    public void Init(float side, SkillInfo skillInfo)
    {
        this.side = side;
        this.skillInfo = skillInfo;
        isCollider = false;
    }

    void OnTriggerEnter(Collider col)
    {
        if (IsEnemy(col))
        {
            isCollider = true;
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (IsEnemy(col))
        {
            isCollider = false;
        }
    }

    private bool IsEnemy(Collider col)
    {
        return (col.CompareTag("Body") || col.CompareTag("Head")) && Mathf.Sign(col.transform.position.x) != side;
    }

    public void Reset()
    {
        isCollider = false;
    }
}
