/*
 * Empty marker component; ShellSpecialEffect finds its object with GetComponentInChildren to show
 * or hide it.
 */
using UnityEngine;

public class ShellWeapon : MonoBehaviour 
{
}
