/*
 * Unity component that checks an increase flag and a decrease flag on every frame in Update; both
 * flags start false.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinIncreaseAndDecrease : MonoBehaviour
{
    bool isIncrease = false;
    bool isDecrease = false;
    float lastTime, time;
    void Start()
    {

    }

    void Update()
    {
        if (isIncrease)
        {
        }
        if (isDecrease)
        {
        }
    }
}
