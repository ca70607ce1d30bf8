/*
 * Tracks tower buff effects by ID for both players. DealEffect creates or deletes an effect
 * according to the EffShow flag. A known ID only refreshes its start time and lifetime. OnUpdate
 * deletes any effect whose lifetime has elapsed by XTime.Now. The dictionary holds each EffShow
 * with its Effect, while the ID list gives a stable order for iterating backward during deletion.
 */
using Define;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EffectManager
{
    private static readonly object obj = new object();
    private static EffectManager instance;

    private Dictionary<int, EffShow> effectDict;
    private List<int> effectIdList;

    private EffectManager()
    {
        effectDict = new Dictionary<int, EffShow>();
        effectIdList = new List<int>();
    }

    /// <summary>
    /// Created lazily with double-checked locking, so concurrent first calls still build only one
    /// instance.
    /// </summary>
    public static EffectManager Instance
    {
        get
        {
            if (instance == null)
            {
                lock (obj)
                {
                    if (instance == null)
                    {
                        instance = new EffectManager();
                    }
                }
            }
            return instance;
        }
    }

    public void DealEffect(bool isLeft, EffShow effShow)
    {
        if (effShow.IsShow)
        {
            CreateEffect(isLeft, effShow);
        }
        else
        {
            DeleteEffect(effShow);
        }
    }

    private void CreateEffect(bool isLeft, EffShow effShow)
    {

        if (effectDict.ContainsKey(effShow.ID))
        {
            // Updates the stored EffShow, not the new one, so its existing effect keeps playing on
            // a renewed timer.
            effectDict[effShow.ID].Start = effShow.Start;
            effectDict[effShow.ID].Lifetime = effShow.Lifetime;
        }
        else
        {
            ShootBehaviour shootBehaviour = isLeft ? GameController.Instance.leftPlayer.shootBehaviour : GameController.Instance.rightPlayer.shootBehaviour;
            Effect effect = null;
            switch (effShow.Type)
            {
                case EffShowType.Tbuff_Aim:
                    GenerateBuff("Tower_Buff_Aim_", shootBehaviour.playerNormal, effShow, ref effect);
                    SoundManager.instance.Play("buff_born_atkAim");
                    break;
                case EffShowType.Tbuff_Atk:
                    GenerateBuff("Tower_Buff_Atk_", shootBehaviour.playerNormal, effShow, ref effect);
                    SoundManager.instance.Play("buff_born_atkAim");
                    break;
                case EffShowType.Tbuff_Heal:
                    GenerateBuff("Tower_Buff_Heal_", shootBehaviour.playerNormal, effShow, ref effect);
                    SoundManager.instance.Play("buff_born_hpMp");
                    break;
                // Other types return before registering, so they are not tracked and a later
                // delete for them does nothing.
                default:
                    return;
            }
            effShow.effect = effect;
            effectDict.Add(effShow.ID, effShow);
            effectIdList.Add(effShow.ID);
        }
    }

    private void GenerateBuff(string towerBuff, float normal, EffShow effShow, ref Effect effect)
    {
        // Example: "Tower_Buff_Atk_" with Level 2 loads "Tower_Buff_Atk_2" at x = 9.5 times
        // playerNormal and y = -2. It plays until deleted, while the acquire effect lasts two
        // seconds.
        effect = GenericityPool<Effect>.GetGameObject("Effect/Buff", towerBuff + effShow.Level, new Vector3(9.5f * normal, -2, 0f), Quaternion.Euler(-90, 0, 0));
        effect.PlayAndDontDestroy(null);
        Effect e = GenericityPool<Effect>.GetGameObject("Effect/Buff", "Tower_Buff_Acquire_" + effShow.Type, Vector3.zero, Quaternion.identity);
        e.Play(null, 2f);
        SoundManager.instance.Play("buff_hit_" + effShow.Type);
    }

    private void DeleteEffect(EffShow effShow)
    {
        Debug.LogError(effectIdList.Contains(effShow.ID) + "     " + effShow.ID);
        if (effectIdList.Contains(effShow.ID))
        {
            // Destroys the effect held by the stored entry, matched by ID.
            effectDict[effShow.ID].effect.Destroy();
            effectDict.Remove(effShow.ID);
            effectIdList.Remove(effShow.ID);
        }
    }

    public void DeleteAllEffect()
    {
        // Runs backward so the removals inside DeleteEffect don't shift entries not yet visited.
        for (int i = effectIdList.Count - 1; i >= 0; i--)
        {
            var effect = effectDict[effectIdList[i]];
            DeleteEffect(effect);
        }
    }

    public void OnUpdate()
    {
        for (int i = effectIdList.Count - 1; i >= 0; i--)
        {
            if(i >= effectIdList.Count)
            {
                break;
            }
            var effect = effectDict[effectIdList[i]];
            // Example: with Lifetime 10, the effect is removed on the first OnUpdate at least ten
            // seconds after Start.
            if ((XTime.Now - effect.Start).TotalSeconds >= effect.Lifetime)
            {
                DeleteEffect(effect);
            }
        }
    }

    public void Clear()
    {
        // Drops the tracking without destroying the effect objects; DeleteAllEffect destroys them.
        effectIdList = new List<int>();
        effectDict = new Dictionary<int, EffShow>();
    }
}
