/*
 * Switches a weapon's shell visuals between a copy held in a hand object and the one on the
 * weapon. Integer codes for the shooting and reloading phases, together with the ShootBehaviour's
 * bullet counts, decide which is shown.
 */
using UnityEngine;

public class ShellSpecialEffect : MonoBehaviour 
{
	private GameObject shellHand;
	private GameObject shellWeapon;
	private ShootBehaviour sb;
	private Animator animator;

	void Awake()
	{
		shellHand = GetComponentInChildren<ShellHand>().gameObject;
		shellWeapon = GetComponentInChildren<ShellWeapon>().gameObject;
		// A copy of the weapon shell is parented to the hand at zero local position and rotation,
		// so the hand carries its own shell.
		GameObject obj = Instantiate(shellWeapon);
		obj.transform.parent = shellHand.transform;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localEulerAngles = Vector3.zero;

		sb = GetComponent<ShootBehaviour> ();
		shellHand.SetActive(false);
		shellWeapon.SetActive(true);
		animator = GetComponent<Animator> ();
	}

	public void Reset()
	{
		shellHand.SetActive(false);
		shellWeapon.SetActive(true);
	}

	//arg:-1=shoot 0=ready 1=reload 2=idle 3=reloaded
	private void ReloadDistinguish(int number)
	{
		if(number == -1)
		{
			shellHand.SetActive(false);
			// After a shot the weapon shell reappears only if bullets remain or the capacity is
			// zero; otherwise it stays as it was.
			if(sb.currentBulletNum > 0 || sb.bulletCapacity == 0)
			{
				shellWeapon.SetActive(true);
			}
			
		}
		else if(number == 0)
		{
			shellHand.SetActive(false);
			shellWeapon.SetActive(false);
		}
		else if(number == 1)
		{
			shellHand.SetActive(true);
			shellWeapon.SetActive(false);
		}
		else if(number == 2)
		{
			shellHand.SetActive(false);
			shellWeapon.SetActive(true);
		}
		else if(number == 3)
		{
			// Code 3 leaves the hand shell untouched, and any code outside -1 to 3 changes
			// nothing.
			if(sb.currentBulletNum > 0)
			{
				shellWeapon.SetActive(true);
			}
		}

	}

}
