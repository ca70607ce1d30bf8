/*
 * Faces an item toward Tar along z and scales it and its animation by depth; the item nearest z
 * 97.5 becomes the current PVE role.
 */
using UnityEngine;

public class LookAtCam : MonoBehaviour {

    public Transform Tar;
    public Animator anima;
    public float Speed;
    public int Index;

    public int Current
    {
        get { return PVEMainScreen.EMSM.CurrentRoleIndex; }
        set { PVEMainScreen.EMSM.CurrentRoleIndex = value; }
    }

    public string[] PVESocket
    {
        get { return CrossScene.AllInfo.PVESocket; }
    }
	
	// Update is called once per frame
	void Update () {

        transform.LookAt(new Vector3(transform.position.x, transform.position.y, Tar.position.z));
        // Scale is 1 at z 97.5 and reaches 0 at z 109.5.
        transform.localScale = Vector3.one * (1 - (transform.position.z - 97.5f) / 12);
        // Clamped at 0 but not capped at 1; it passes 0.8 once z falls below 98.1.
        Speed = 1 - (transform.position.z - 97.5f) / 3 > 0 ? 1 - (transform.position.z - 97.5f) / 3 : 0;
        if (anima != null)
        {
            anima.speed = Speed;
        }
        if (Speed > 0.8 && Current != Index)
        {
            SoundManager.instance.Play("pickHero");
            // Null and "LOCK" sockets have no role entry, so they are skipped.
            if (PVESocket[Current] != null && PVESocket[Current] != "LOCK")
            {
                PVEMainScreen.EMSM.RoleDic[PVESocket[Current]].DisactiveAll();
            }
            Current = Index;
            if (PVESocket[Current] != null && PVESocket[Current] != "LOCK")
            {
                PVEMainScreen.EMSM.RoleDic[PVESocket[Current]].ActiveAll();
            }
        }
        
	}
}
