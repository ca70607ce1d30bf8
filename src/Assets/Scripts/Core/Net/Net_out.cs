/*
 * Sends the local player's actions to the server through Client.Sync_S, tagging each with side 0
 * or 1 from CrossScene.isLeft. Most senders draw a fresh sequence number from InfoID and return
 * it. Aim-value, emoji and test messages carry no number and pass false as the second argument.
 * OrderList holds pending numbers that CheckOrderList consumes under a lock.
 */
using System;
using System.Collections.Concurrent;
using System.Net.Sockets;
using Define;
using UnityEngine;
using System.Collections.Generic;
public static class Net_out
{
	public static List<int> OrderList = new List<int>();

	public static int InfoID_ = 0;
	/// <summary>
	/// Every read increments the counter and returns the new value, so the first read gives 1. The
	/// setter ignores assignments, so resetting means writing InfoID_ directly.
	/// </summary>
	public static int InfoID
	{
		get
		{
			Net_out.InfoID_++;
			return Net_out.InfoID_;
		}
		set
		{ }
	}
	public static int Move()
	{
		var infoid = Net_out.InfoID;
		Client.Sync_S(SyncInfo.Move(CrossScene.isLeft ? 0 : 1, 1, infoid));
		return infoid;
	}
	public static int Slide()
	{
		var infoid = Net_out.InfoID;
		// Same message as Move, but with mode 2 instead of 1.
		Client.Sync_S(SyncInfo.Move(CrossScene.isLeft ? 0 : 1, 2, infoid));
		return infoid;
	}
	public static int Exchange(int heroIndex)
	{
		var infoid = Net_out.InfoID;
		Client.Sync_S(SyncInfo.Exchange(CrossScene.isLeft ? 0 : 1, heroIndex, infoid));
		return infoid;
	}
	public static int Aim()
	{
		var infoid = Net_out.InfoID;
		Debug.Log("准备发出瞄准");
		Define.Sec.Start("发出", "瞄准");
		Client.Sync_S(SyncInfo.Aim(CrossScene.isLeft ? 0 : 1, null, infoid));
		return infoid;
	}
	public static void Aimming(float aimvalue)
	{
		// The value is scaled by 100 and truncated, so 0.537 is sent as 53.
		Client.Sync_S(SyncInfo.AV(CrossScene.isLeft ? 0 : 1,(int)( aimvalue*100)),false);
	}
	public static int Fire(float aimvalue)
	{
		var infoid = Net_out.InfoID;
		Define.Sec.Start("发出", "开火");
        Client.Sync_S(SyncInfo.Aim(CrossScene.isLeft ? 0 : 1, new ClientFire((int)( aimvalue*100)), infoid));
		return infoid;
	}
	public static int Wrath()
	{
		Debug.Log("使用怒气");
		var infoid = Net_out.InfoID;
		Client.Sync_S(SyncInfo.wrath(CrossScene.isLeft ? 0 : 1, infoid));
		return infoid;
	}
	public static int Skill(float aimvalue)
	{
		var infoid = Net_out.InfoID;
		Client.Sync_S(SyncInfo.Skill(CrossScene.isLeft ? 0 : 1, infoid, (int)(aimvalue * 100)));
		return infoid;
	}

	public static DateTime LastEmoji;
	public static int? Triggle;


	public static int Hit(int Bulletid,HitBody on,int onleft,int hitby,int hitpart = 0,int? hitid = null)
	{
		// Returns -1 while disconnected, without consuming a sequence number.
		if (!GameController.connected) return -1;
		var infoid = Net_out.InfoID;
		Client.Sync_S(SyncInfo.Hit(CrossScene.CurrentRoundIndex, hitby, Bulletid, on, onleft,infoid,hitpart,hitid));
		return infoid;

	}



	public static int QigongSkillHit(int Bulletid, HitBody on, int onleft, int hitby)
	{
		if (!GameController.connected) return -1;
		var infoid = Net_out.InfoID;
		Client.Sync_S(SyncInfo.Hit(CrossScene.CurrentRoundIndex, hitby, Bulletid, on, onleft, infoid, 0, null,1));
		return infoid;
	}





	public static void Emoji(int index)
	{
		Debug.Log("发出表情");
		// Sends only when more than 2 seconds have passed since LastEmoji; otherwise the emoji is
		// skipped.
		if ((XTime.Now - Net_out.LastEmoji).TotalSeconds > 2)
		{
			Client.Sync_S(SyncInfo.Emoji(CrossScene.isLeft ? 0 : 1, index),false);
		}
	}

	public static void Test(int index)
	{
		Client.Sync_S(SyncInfo._Test(CrossScene.isLeft ? 0 : 1, index),false);
	}

	

	public static bool CheckOrderList(int index)
	{
		bool flag;
		// Consumes one occurrence: returns true and removes it, so a repeat call returns false
		// unless the number was added twice.
		lock (Net_out.OrderList)
		{
			flag = Net_out.OrderList.Contains(index);
			if (flag)
			{
				Net_out.OrderList.Remove(index);
			}
		}
		return flag;
	}
}
