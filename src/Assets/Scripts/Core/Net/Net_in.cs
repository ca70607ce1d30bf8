/*
 * Relays gameplay messages from the server to subscribers through static events. Each inbound
 * method forwards its arguments to one matching event. Some methods filter first: round-end and
 * hit messages must belong to the current round, effect lists are de-duplicated by ID, and null
 * bone data is dropped. RoundEnd, ReStart and Hit all read CrossScene's round index, so ReStart
 * must advance it before the next round's messages can pass.
 */
using System.Collections.Generic;
using Define;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using PVPServer.share.Logic;

public static class Net_in
{
	public static bool isMatchAi = false;
	/// <summary>
	/// Highest round ID already delivered to OnRoundEnd, so a repeated round-end message fires only
	/// once.
	/// </summary>
	public static int EndedRound = 0;


	public static event onFire OnFire;

	public static event onExchange OnExchange;

	public static event onStartAim OnStartAim;

	public static event onCastSkill OnCastSkill;

	public static event onAimValue OnAimValue;

	public static event onDie OnDie;

	public static event onHit OnHit;

	public static event onRoundEnd OnRoundEnd;

	public static event onBones OnBones;

	public static event emoji OnEmoji;
    public static event onTowerBuff OnTowerBuff;

    public static event onEff OnEff;
	public static event onText OnText;

	public delegate void onFire(bool left, List<ServerFire> fire);

	public delegate void onExchange(bool left, int index);

	public delegate void onStartAim(bool left, Define.Aim aim);

	public delegate void onCastSkill(bool left, Define.Skill skill);

	public delegate void onAimValue(bool left, float AV);

	public delegate void onDie(bool left);

	public delegate void onHit(bool left, HitResult hit);

	public delegate void onRoundEnd(RoundResult result);

	public delegate void onBones(bool isleft, Bones bones);

	public delegate void emoji(bool left, int index);

    public delegate void onTowerBuff(PVPServer.share.Logic.NetTowerBuff towerBuff);
    public delegate void onEff(bool left, List<EffShow> eff);
	public delegate void onText(bool left, List<BuffText> message);

	/// <summary>
	/// Clears only the fire, exchange, aim-start, skill and aim-value subscriptions; handlers on
	/// the other events stay attached.
	/// </summary>
	public static void Reset()
	{
		OnFire = null;
		OnExchange = null;
		OnStartAim = null;
		OnCastSkill = null;
		OnAimValue = null;
	}

	/// <summary>
	/// Each relay invokes its event directly, so a handler must be subscribed first or the call
	/// throws NullReferenceException.
	/// </summary>
	public static void Fire(bool left, List<ServerFire> fire)
	{
		Net_in.OnFire(left, fire);
	}
	public static void Exchange(bool left, int index)
	{
		Debug.Log("换人：" + index);
		Net_in.OnExchange(left, index);
	}
	public static void StartAim(bool left, Define.Aim aim)
	{
		Debug.LogError("开始瞄准");
		Net_in.OnStartAim(left, aim);
		// Aim-value handlers also get a starting value of 50 for the same side.
		Net_in.OnAimValue(left, 50f);
	}
	public static void CastSkill(bool left, Define.Skill skill)
	{
		Debug.Log("释放技能");
		Net_in.OnCastSkill(left, skill);
	}
	public static void AimValue(bool left, float AV)
	{
		Net_in.OnAimValue(left, AV);
	}
	public static void Die(bool left)
	{
		Debug.Log("死亡");
	}
	public static void RoundEnd(RoundResult result)
	{
		// Example: with EndedRound 2 and CurrentRoundIndex 3, a result with ID 3 passes and sets
		// EndedRound to 3. A second ID 3 is then dropped, and so is ID 4 while the index is still
		// 3.
		if (Net_in.EndedRound < result.ID && result.ID == CrossScene.CurrentRoundIndex)
		{
			Net_in.EndedRound = result.ID;
			Debug.LogError("回合结束" + Json.GetJson(result));
			Net_in.OnRoundEnd(result);
		}
	}

	public static void ReStart()
	{
		
		// Never moves past the last roundlist entry: with 3 rounds, an index of 2 stays 2.
		if (CrossScene.CurrentRoundIndex < CrossScene.roundlist.Count - 1)
		{
			CrossScene.CurrentRoundIndex++;
		}
	}

	public static void MatchAI()
	{
		CrossScene.GameState = MatchState.AIGaming;
		Debug.Log("MatchAI");
		isMatchAi = true;
	}

	public static void Emoji(bool left, int index)
	{
		Net_in.OnEmoji(left, index);
	}

    public static void TowerBuff(PVPServer.share.Logic.NetTowerBuff buff)
    {
        if (buff.IsCreate)
        {
            // Remaining time is LifeTime minus seconds since Start. For example, 60 minus 20
            // leaves 40, which is over 35 and is logged, but the buff is forwarded either way.
            if (buff.LifeTime - (XTime.Now - buff.Start).TotalSeconds > 35)
            {
                Debug.LogError("Buff持续时间有问题");
            }
        }
        Net_in.OnTowerBuff(buff);
	}

	public static void Eff(bool left, List<EffShow> eff)
	{
		var list = new List<int>();
		var flist = new List<EffShow>();
		// Keeps the first entry for each ID in order, so IDs 4, 7, 4 yield the entries for 4 and
		// 7.
		for (int i = 0; i < eff.Count; i++)
		{
			if (list.Contains(eff[i].ID))
			{
				continue;
			}
			list.Add(eff[i].ID);
			flist.Add(eff[i]);
		}
		Net_in.OnEff(left, flist);
	}

	public static void Text(bool left, List<BuffText> text)
	{
		Net_in.OnText(left, text);
	}

	public static void Hit(bool left, HitResult hit)
	{

		if (hit.Round == CrossScene.CurrentRoundIndex)
		{
			// Break is nullable; a value above 2 is only logged and the hit is still forwarded.
			if (hit.Break != null)
			{
				if (hit.Break > 2)
				{
					Debug.Log("hit.Break:" + hit.Break);
				}
			}

			Net_in.OnHit(left, hit);
		}

	}

	public static void Bones(Bones bones,bool left)
	{
		if (bones != null)
		{
		    Net_in.OnBones(left, bones);
		}
	}

	public static void BulletScreen(Define.BulletScreen bs,bool left)
	{
	}

	public static void ForceIdle(bool left)
	{
	}

}
