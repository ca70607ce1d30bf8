// Missing from the first commit: one hero's head icon on the hero-switch bar (SwitchBtn_): dead mark and current mark.
using UnityEngine;

public class HeadIcon_ : MonoBehaviour
{
    public bool isDead;
    public GameObject DeadP;
    public GameObject CurrentP;

    public void ReLife()
    {
        isDead = false;
        DeadP.SetActive(false);
        CurrentP.SetActive(false);
    }
}
