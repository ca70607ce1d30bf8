using UnityEngine;

public class GearControlLeft : MonoBehaviour
{
    public float offset;
    private float gearConut = 0f;
    private MoveBehaviour leftPlayer;
    /// <summary>
    /// 倍数
    /// </summary>
    public float multiple = 1;

    /// <summary>
    /// 旋转方向 是1还是-1 
    /// </summary>
    public int direction = 1;
    /// <summary>
    /// 齿轮旋转速度
    /// </summary>
    public float speed = 30;

    /// <summary>
    /// 获得左边玩家
    /// </summary>
    public void GetPlayer(MoveBehaviour player)
    {
        leftPlayer = player;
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
        if (leftPlayer == null)
            return;
        transform.rotation = Quaternion.Euler(0, 0, leftPlayer.absSpeed * speed * multiple * direction + offset);
    }
}
