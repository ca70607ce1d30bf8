/*
 * Declares an empty MonoBehaviour component that has no fields or logic.
 */
using UnityEngine;

public class FirePoint : MonoBehaviour
{

}
