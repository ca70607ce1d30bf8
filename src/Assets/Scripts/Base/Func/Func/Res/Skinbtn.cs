using UnityEngine;

public class Skinbtn : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    void FixedUpdate()
    {

    }
}
