/*
 * Component with no members; it adds no data or behaviour.
 */
using UnityEngine;

public class BodySpine : MonoBehaviour
{
    
}
