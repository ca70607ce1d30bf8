/*
 * Keeps this element at world rotation zero and scales it by its z distance from its grandparent,
 * so it stays upright and shrinks with depth.
 */
using UnityEngine;

public class UILookAtCam : MonoBehaviour {

    public RectTransform This;
    public RectTransform Grand;

    void Start()
    {
        This = GetComponent<RectTransform>();
        Grand = transform.parent.parent.GetComponent<RectTransform>();
    }

    // Update is called once per frame
    void Update ()
    {
        This.rotation = Quaternion.identity;
        // Scale is (300 - dz) / 300, so a z offset of 150 gives half size.
        This.localScale = Vector3.one * (300 - ((This.position.z - Grand.position.z))) / 300;
    }
}
