/*
 * Fires the police strafe skill's bullets. Offline, CharacterBullet builds each shot locally from
 * the aim line: index 0 spends one magazine round, and later indices add spread. Online, OnFire
 * queues server trajectories for the matching side. Update then replays them through the
 * NetWorkingShoot and counts each against the skill's bullet total. It calls End on the
 * PoliceStrafeAim when that total runs out, or when the magazine is full after at least two skill
 * shots. Init must run before Update or ResetIndex, because it creates the queue.
 */
using System.Collections.Generic;
using UnityEngine;

public class CreatePliceBullet : MonoBehaviour
{
    private ShootBehaviour shootBeaviour;
    /// <summary>
    /// Last index handled by CharacterBullet; -1 lets any first index through, including 0.
    /// </summary>
    private int index = -1;
    /// <summary>
    /// Queue position of the first server trajectory not yet fired; entries before it stay in the
    /// list until the list is cleared.
    /// </summary>
    private int serverIndex;
    private List<Define.ServerFire> serverFireList;
    private PoliceStrafeAim psa;
    private PoliceStrafeSkill _policeSkill;
    public CreatePliceBullet()
        : base()
    {
    }

    private PoliceStrafeSkill policeSkill
    {
        get
        {
            // While heroSkill is not a PoliceStrafeSkill the field stays null, so the cast is
            // retried on every access.
            if (_policeSkill == null)
            {
                _policeSkill = shootBeaviour.heroSkill as PoliceStrafeSkill;
            }
            return _policeSkill;
        }
    }

    public void Init(ShootBehaviour sb)
    {
        shootBeaviour = sb;
        serverFireList = new List<Define.ServerFire>();
        // Subscription depends on the connection state at Init time; OnDestroy unsubscribes either
        // way, which does nothing if no handler was added.
        if (GameController.connected)
        {
            Net_in.OnFire += OnFire;
        }
    }

    private void OnDestroy()
    {
        Net_in.OnFire -= OnFire;
    }

    public void ResetIndex()
    {
        index = -1;
        serverIndex = 0;
        serverFireList.Clear();
    }

    private void CharacterBullet(int param)
    {
        // A repeated index is ignored, so each index fires at most once until ResetIndex.
        if (index == param) { return; }
        index = param;
        if (!GameController.connected)
        {
            Vector3 temp;
            if (index == 0)
            {
                shootBeaviour.FireAngle = shootBeaviour.aimLine.transform.eulerAngles;
                temp = shootBeaviour.FireAngle;
            }
            else
            {
                temp = shootBeaviour.FireAngle;
                // Offsets z by up to two degrees either way; restoring temp after the shot keeps
                // the spread from accumulating across shots.
                shootBeaviour.FireAngle.z += Define.XRandom.Range(-2f, 2f);
            }
            shootBeaviour.FirePoint = shootBeaviour.firePoint.position;
            if (index == 0)
            {
                // With an empty magazine the opening shot and all its bookkeeping are skipped, and
                // FireAngle is left at the aim angle.
                if (shootBeaviour.currentBulletNum <= 0)
                {
                    return;
                }
                shootBeaviour.SetBulletNum();
                SoundManager.instance.Play(shootBeaviour.bulletSkin.FireSound);
            }
            shootBeaviour.CreateBullet();
            shootBeaviour.FireAngle = temp;
        }
        else
        {
            if (shootBeaviour.slider == 2)
            {
                shootBeaviour.CreateBullet();
            }
        }
    }

    /**
     * 联网模式：服务器发送开火子弹弹道
     */
    private void OnFire(bool isleft, List<Define.ServerFire> fire)
    {
        if (isleft != shootBeaviour.operation.isLeft)
        {
            return;
        }
        // Trajectories are accepted only while slider is 3 and the shooter is enabled; any others
        // are dropped, not deferred.
        if (shootBeaviour.slider == 3 && shootBeaviour.isEnable)
        {
            foreach (var serverFire in fire)
            {
                serverFireList.Add(serverFire);
            }
        }
    }

    void Update()
    {
        if(policeSkill.currentBulletNum == 0)
        {
            return;
        }
        if (serverFireList.Count > 0)
        {
            // The cast throws unless the shooter is a NetWorkingShoot, so this branch assumes
            // networked play. Entries pending on the shooter are merged first, so both sources
            // drain in one pass.
            NetWorkingShoot nws = (NetWorkingShoot)this.shootBeaviour;
            if (nws.serverFireList.Count > 0)
            {
                foreach (var item in nws.serverFireList)
                {
                    serverFireList.Add(item);
                }
                nws.serverFireList.Clear();
            }
            int count = serverFireList.Count;
            // Example: with five queued entries and serverIndex 2, entries 2, 3 and 4 fire, then
            // serverIndex becomes 5.
            for (int i = serverIndex; i < count; i++)
            {
                nws.AddServerFire(0, serverFireList[i]);
                nws.CreateBullet();
                SetPoliceSkillBullet();
                nws.setBulletNum(policeSkill.currentBulletNum);
                if(policeSkill.currentBulletNum == 0)
                {
                    if(!psa)
                    {
                        psa = GetComponent<PoliceStrafeAim>();
                    }
                    serverFireList.Clear();
                    psa.End(false);
                    // Zeroing count makes serverIndex restart at 0 for the now empty queue.
                    count = 0;
                    break;
                }
            }
            serverIndex = count;
        }
        // Example: with _currentBulletNum at 10, the check passes once 8 or fewer remain, and it
        // ends the skill only if the magazine is full.
        if(policeSkill.currentBulletNum > 0 && 
            policeSkill.currentBulletNum <= (policeSkill._currentBulletNum - 2)
            && shootBeaviour.currentBulletNum == shootBeaviour.bulletCapacity)
        {
            if (!psa)
            {
                psa = GetComponent<PoliceStrafeAim>();
            }
            serverFireList.Clear();
            psa.End(false);
        }
    }

    private void SetPoliceSkillBullet()
    {
        policeSkill.currentBulletNum --;
        if (shootBeaviour.operation.isLeft)
        {
            Debug.Log(policeSkill.currentBulletNum + "       sssssssssss " + serverFireList.Count + "     " + shootBeaviour.slider);
        }
    }
}
