/*
 * Links a collider to the object that dragging it moves.
 */
using UnityEngine;

public class BoxToSelect : MonoBehaviour {

    public GameObject Tar;
    public Vector3 Dir = new Vector3(0, 0, 0);

}
