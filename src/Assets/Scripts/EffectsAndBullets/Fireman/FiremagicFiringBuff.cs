/*
 * Damage-over-time component attached to a target hit by a Firemagic bullet. Init sets the tick
 * count from the bullet level and a one-second interval, links the skill and starts the effect.
 * Unity then calls Start, which schedules Execute. Each tick deals buffValue damage until the
 * count is reached or the target's hp falls to zero. The Destroy coroutine then unregisters the
 * target from the skill, waits one second, and removes the effect and the component.
 */
using Define;
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 火爆金牛buff脚本
/// </summary>
public class FiremagicFiringBuff : MonoBehaviour
{    
    float num;
    float currentNum;
    float invertal;
    ShootBehaviour Sb;
    float buffValue;
    FiremagicSilenceSkill skill;
    Effect effect;
    bool isEnable = true;


    void Start()
    {
        // Runs after Init because Start follows AddComponent, so invertal is already 1. The first
        // tick fires immediately.
        InvokeRepeating("Execute", 0, invertal);
    }

    /// <summary>
    /// 如果火爆金牛远程爆破可以无限上buff，1、 必须中毒计时器计数结束的时候检查石化技能是否使用 2、如果使用了且为trigger状态则更改技能状态为可播放3、如果使用或者mp不够，结束所有中毒
    /// </summary>
    /// <param name="index"></param>
    /// <param name="fc"></param>
    /// <param name="skill"></param>
    public void Init(int index, FiremagicCharacter fc, FiremagicSilenceSkill skill)
    {
        if (fc == null)
        {
            throw new Exception("FiremagicCharacter   is null");
        }
        if (skill != null)
        {
            this.skill = skill;
        }
        skill.AddFiringTarget();
        buffValue = fc.buffValue;
        invertal = 1;                
        // Level index 0 gives 1 tick and index 2 gives 3 ticks, one second apart.
        num = index = index + 1;

        SoundManager.instance.Play("Firemagic_dot");

        Sb = GetComponent<ShootBehaviour>();

        effect = GenericityPool<Effect>.GetGameObject("Effect/Bullet/" + HeroType.Firemagic, "Firemagic_Debuff", Sb.skillPos.position + new Vector3(0, 0.2f, 0), Quaternion.identity);
        effect.PlayAndDontDestroy(Sb.skillPos);
    }

    void Execute()
    {
        if (!gameObject.activeSelf || !isEnable)
        {
            return;
        }
        currentNum++;
        // The first tick that sees the skill playing and not yet firing marks it firing. It
        // deducts energy locally only when offline.
        if (skill != null && skill.isTrigger== (int)SkillTrigger.IsPlaying && !skill.isfiring)
        {
            if (GameController.connected)
            {                
            }
            else
            {
                Sb.moveBehaviour.ConsumeEnergy(skill.energy);
            }
            skill.isfiring = true;
        }
        Sb.TakeDamageFromDeBuff(buffValue, 3);
        if (currentNum >= num || Sb.currnetHp <= 0)
        {
            StartCoroutine(Destroy());
        }

    }

    IEnumerator Destroy()
    {
        // Blocks further ticks during the one-second wait before the component is removed.
        isEnable = false;
        skill.ReduceFiringTarget();
        yield return new WaitForSeconds(1f);
        effect.Destroy();
        Destroy(this);
    }
}
