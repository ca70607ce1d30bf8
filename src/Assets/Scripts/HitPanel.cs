// Missing from the first commit: the panel of the words that jump out when a hero is hit (UiController, MoveBehaviour hold it).
using UnityEngine;

/// <summary>
/// 每次出伤害后会出来的鲜明的文字
/// </summary>
public class HitPanel : MonoBehaviour
{
}
