// Missing from the first commit: the focus slot of the local two-player pick screen; the role that enters it is the one picked.
using UnityEngine;

public class FoucsHandle : MonoBehaviour
{
    //当前焦点上的角色
    public GameObject current;

    void OnTriggerEnter(Collider other)
    {
        current = other.transform.root.gameObject;
    }
}
