/*
 * Shooting component for the AI's heroes: it records the start time, gives gold and counts kills
 * through RewardManager when a hero dies, updates the health bar and headshot streak on damage,
 * and tells the owning AiController to bring in the next hero. The aim-slider callbacks are empty.
 */
using UnityEngine;
using AI;

public class AiShoot : ShootBehaviour
{
    private void Start()
    {
        OnStart();
        RewardManager.Instance.RecordStartTime();
    }

    protected override void InIdle()
    {
        // Clears the hit flag on both this hero and its controller, which MoveState and FireState
        // read.
        base.InIdle();
        isHit = false;
        moveBehaviour.isHit = false;
    }
    /// <summary>
    /// 死亡，重置数据，让敌人换人或进入爆区
    /// </summary>
    public override void Die()
    {
        // The isDie guard keeps a second call from paying the reward twice.
        if (isDie) return;
        base.Die();
        // Max hp of 100 or less pays the normal kill reward, anything higher the boss reward; the
        // +1 is needed because the integer Range excludes its maximum, so a reward of (10, 20)
        // yields 10 to 20.
        if (hp <= 100)
        {
            RewardManager.Instance.AddGold(Random.Range((int)RewardManager.Instance.killRewards.x, (int)RewardManager.Instance.killRewards.y + 1));
        }
        else
        {
            RewardManager.Instance.AddGold(Random.Range((int)RewardManager.Instance.killBossRewards.x, (int)RewardManager.Instance.killBossRewards.y + 1));
        }
        RewardManager.Instance.AddKillNum();
        RewardManager.Instance.TimeToReward(Time.time);
        ((AiController)moveBehaviour).ExChangeHeroByDie();
    }
    
    public override void OnTakeDamage(float damage, bool ishit, bool ishead, Define.ServerFire fire, bool igonre)
    {
        // Damage is only taken while canNotTakeDamage is true.
        if (!canNotTakeDamage) return;
        currnetHp -= damage;
        // The health bar gets the remaining fraction, e.g. 60 of 100 gives 0.6.
        uiDisplay.ReduceHaemal(currnetHp / hp);
        if (currnetHp <= 0)
        {
            Die();
        }
        else
        {
            // A headshot that does not kill plays the skin's head-hit sound and extends the
            // headshot streak; a body hit ends the streak.
            if (ishead)
            {
                SoundManager.instance.Play(heroSkin.HeadHitSound);
                RewardManager.Instance.ContinuousHeadShot();
            }
            else
            {
                RewardManager.Instance.ContinuousHeadShotStop();
            }
            if (ishit)
            {
                Hit();
            }
        }
    }

    public override void Resurgence()
    {
        // Max hp goes back to 100 before the base revive runs, so after a revive this hero pays
        // the normal kill reward.
        hp = 100;
        base.Resurgence();
    }

    public override void GetAimSliderValue(float value)
    {
        
    }
    public override void OnSliderDown() { }
    
    public override void OnSliderUp()
    {
        
    }
}
