// Missing from the first commit: one hero's head icon on the rotating hero-switch bar (SwitchBtn): dead or not, and its dead mark.
using UnityEngine;

public class HeadIcon : MonoBehaviour
{
    public bool isDead;
    public GameObject DeadPanel;
}
