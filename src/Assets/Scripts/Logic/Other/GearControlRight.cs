using UnityEngine;

public class GearControlRight : MonoBehaviour
{
    public float offset;
    private float gearConut = 0f;
    private MoveBehaviour rightPlayer;

    public float multiple = 1;

    public int direction = 1;
    /// <summary>
    /// 齿轮旋转速度
    /// </summary>
    public float speed = 30;

    /// <summary>
    /// 获得右边玩家
    /// </summary>
    public void GetPlayer(MoveBehaviour player)
    {
        rightPlayer = player;
    }

    // Update is called once per frame
    void Update()
    {
        GearRotate();
    }

    /// <summary>
    /// 转动齿轮
    /// </summary>
    private void GearRotate()
    {
        if (rightPlayer == null)
            return;
        transform.rotation = Quaternion.Euler(0, 0, rightPlayer.absSpeed * speed * multiple * direction + offset);
    }
}
