using UnityEngine;
/// <summary>
/// 武器位置点
/// </summary>

public class WeaponPos : MonoBehaviour
{

}
