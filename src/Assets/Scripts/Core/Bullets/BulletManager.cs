/*
 * Singleton registry of the bullets in play. Bullets are taken from GenericityPool and recorded in
 * bulletList. GetSceneBullets returns a snapshot, RemoveBullet drops entries, and Clear empties
 * both the list and the pool. OnColliderBullet pairs two bullet-to-bullet collision reports: the
 * first is held in colliderBullet until the second arrives, then a hit is reported through Net_out
 * and each bullet receives the other's level. The skin getters forward to one BulletSkinManager
 * created with the manager.
 */
using System.Collections.Generic;
using Define;
using UnityEngine;

/// <summary>
/// 子弹管理器
/// </summary>
public class BulletManager : Singleton<BulletManager>
{
	private List<Bullet> bulletList;

	private BulletSkinManager bulletSkinManager;


	//第二枪是否对撞
	private Bullet colliderBullet = null;

    /// <summary>
    /// 子弹管理器构造器
    /// </summary>
    public BulletManager() 
	{
		bulletList = new List<Bullet>();

        bulletSkinManager = new BulletSkinManager();
    }

	public Bullet[] GetSceneBullets()
	{
		// Returns a copy, so callers can iterate while bullets are added or removed.
		return bulletList.ToArray();
	}

    /// <summary>
    /// 创建单机子弹
    /// </summary>
    /// <param name="vec"></param>
    /// <param name="qua"></param>
    /// <returns></returns>
    public Bullet CreateBullet(string folderName, string preName, Vector3 vec, Quaternion qua)
	{        
		Bullet bullet = GenericityPool<Bullet>.GetGameObject(folderName, preName, vec, qua);
		bulletList.Add(bullet);
		return bullet;
	}

    /// <summary>
    /// 创建PVP子弹
    /// </summary>
    /// <param name="vec"></param>
    /// <param name="qua"></param>
    public Bullet CreatePVPBullet(string folderName, string preName, Vector3 vec, Quaternion qua)
    {
        Bullet bullet;
        if(preName.Contains("Blackman"))
        {
            bullet = GenericityPool<Bullet>.GetGameObject(folderName, preName, vec, qua);
        }
        else
        {
            // Bullets other than Blackman ones are spawned at (999, 999) and their real start
            // point is kept in startvec instead.
            bullet = GenericityPool<Bullet>.GetGameObject(folderName, preName, new UnityEngine.Vector3(999f, 999f), qua);
            bullet.startvec = vec;
        }
        bulletList.Add(bullet);
        return bullet;
    }

    public void OnColliderBullet(Bullet bullet)
	{
		// The first report only stores the bullet. The pair is resolved on the next call.
		if (colliderBullet == null)
		{
			colliderBullet = bullet;
			return;
		}

		//如果击中的是自己，则回到发送子弹状态
		if (bullet.bulletID == colliderBullet.bulletID)
		{
			// When connected, a second report from the same bullet returns early and leaves
			// colliderBullet set, so the pair stays pending. Offline it falls through and is
			// handled as a normal pair.
			if (GameController.connected)
			{
				return;
			}
		}

		Net_out.Hit(bullet.bulletID, HitBody.Bullet, -1, bullet.ServerLeft, 0, colliderBullet.bulletID);

        //交换子弹的等级
        int levelA=colliderBullet.bulletLevel;
        int levelB = bullet.bulletLevel;
        // Each bullet receives the other's original level through its own SetBulletLevel.
        // FiremagicBullet, for example, subtracts the value it is given, so levels 3 and 1 become
        // 2 and 0.
        colliderBullet.SetBulletLevel(levelB);
        bullet.SetBulletLevel(levelA);

        // Clears the pair so the next report starts a new one.
        colliderBullet = null;

	}

	public void DestroyBullet(HitResult hit)
	{
	}

	public void DestroyBullet(Bullet bullet)
	{
		// Only tells the bullet to destroy itself. Removal from bulletList goes through
		// RemoveBullet.
		bullet.Destroy();
	}

	public bool RemoveBullet(Bullet bullet)
	{
		// Returns false for a bullet that is not tracked, so repeated removal is harmless.
		if (bulletList.Contains(bullet))
		{
			bulletList.Remove(bullet);
			return true;
		}
		return false;
	}


    /// <summary>
    /// Triggers OnCollisionBullet on tracked bullets, never on self. isOnly true targets bullets of
    /// the given type, and false targets every other type.
    /// </summary>
    public void BulletClear(BulletType type, bool isOnly,Bullet self)
    {
        if (bulletList.Count <= 0)
        {
            return;
        }
        if (isOnly)
        {
            // Iterating from the end keeps the remaining indices valid if OnCollisionBullet
            // removes the bullet from bulletList.
            for (int i = bulletList.Count - 1; i >= 0; i--)
            {
                if(bulletList[i].Equals(self))
                {
                    continue;
                }
                if (bulletList[i].bulletType==type)
                {                   
                    bulletList[i].OnCollisionBullet();                    
                }
            }
        }
        else
        {
            for (int i = bulletList.Count - 1; i >= 0; i--)
            {
                if (bulletList[i].Equals(self))
                {
                    continue;
                }
                if (bulletList[i].bulletType!=type)
                {
                    bulletList[i].OnCollisionBullet();                    
                }
            }
        }
        
    }
	

	public void Clear()
	{		
		// Drops any pending collision pair along with the tracked bullets and the pooled objects.
		if (colliderBullet != null)
		{
			colliderBullet = null;
		}
		bulletList.Clear();
		GenericityPool<Bullet>.Clear();
	}

    /// <summary>
    /// 获取bazooka子弹
    /// </summary>
    /// <param name="bulletSkinName"></param>
    /// <param name="sceneName"></param>
    /// <returns></returns>
    public BulletSkin GetBazookaBullet(string bulletSkinName, string sceneName)
    {
        // Each getter below forwards the skin name and scene name unchanged to bulletSkinManager.
        return bulletSkinManager.GetBazookaBullet(bulletSkinName,sceneName);
    }

    /// <summary>
    /// 获取Revolver子弹
    /// </summary>
    /// <param name="bulletSkinName"></param>
    /// <param name="sceneName"></param>
    /// <returns></returns>
    public BulletSkin GetRevolverBullet(string bulletSkinName, string sceneName)
    {
        return bulletSkinManager.GetRevolverBullet(bulletSkinName, sceneName);
    }

    /// <summary>
    /// 获取Sniper子弹
    /// </summary>
    /// <param name="bulletSkinName"></param>
    /// <param name="sceneName"></param>
    /// <returns></returns>
    public BulletSkin GetSniperBullet(string bulletSkinName, string sceneName)
    {
        return bulletSkinManager.GetSniperBullet(bulletSkinName,sceneName);
    }

    /// <summary>
    /// 获取Ninjia子弹
    /// </summary>
    /// <param name="bulletSkinName"></param>
    /// <param name="sceneName"></param>
    /// <returns></returns>
    public BulletSkin GetNinjiaBullet(string bulletSkinName, string sceneName)
    {
        return bulletSkinManager.GetNinjiaBullet(bulletSkinName,sceneName);
    }

    /// <summary>
    /// 获取Firemagic子弹
    /// </summary>
    /// <param name="bulletSkinName"></param>
    /// <param name="sceneName"></param>
    /// <returns></returns>
    public BulletSkin GetFireMagicBullet(string bulletSkinName, string sceneName)
    {
        return bulletSkinManager.GetFireMagicBullet(bulletSkinName,sceneName);
    }

    /// <summary>
    /// 获取Bowman子弹
    /// </summary>
    /// <param name="bulletSkinName"></param>
    /// <param name="sceneName"></param>
    /// <returns></returns>
    public BulletSkin GetBowManBullet(string bulletSkinName, string sceneName)
    {
        return bulletSkinManager.GetBowManBullet(bulletSkinName,sceneName);
    }

    /// <summary>
    /// 获取Police子弹
    /// </summary>
    /// <param name="bulletSkinName"></param>
    /// <param name="sceneName"></param>
    /// <returns></returns>
    public BulletSkin GetPoliceBullet(string bulletSkinName, string sceneName)
    {
        return bulletSkinManager.GetPoliceBullet(bulletSkinName,sceneName);
    }

    /// <summary>
    /// 获取Blackman子弹
    /// </summary>
    /// <param name="bulletSkinName"></param>
    /// <param name="sceneName"></param>
    /// <returns></returns>
    public BulletSkin GetBlackmanBullet(string bulletSkinName,string sceneName)
    {
        return bulletSkinManager.GetBlackmanBullet(bulletSkinName,sceneName);
    }

    /// <summary>
    /// 获取Clown子弹
    /// </summary>
    /// <param name="bulletSkinName"></param>
    /// <param name="sceneName"></param>
    /// <returns></returns>
    public BulletSkin GetClownBullet(string bulletSkinName,string sceneName)
    {
        return bulletSkinManager.GetClownBullet(bulletSkinName,sceneName);
    }

    /// <summary>
    /// 获取Qigong子弹
    /// </summary>
    /// <param name="bulletSkinName"></param>
    /// <param name="sceneName"></param>
    /// <returns></returns>
    public BulletSkin GetQigongBullet(string bulletSkinName, string sceneName)
    {
        return bulletSkinManager.GetQigongBullet(bulletSkinName, sceneName);
    }
}
