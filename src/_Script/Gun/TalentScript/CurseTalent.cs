/*
 * A Hit talent that scales incoming damage by param3 and adds shootBehaviour.damage to a running
 * total on ExecuteTalentAgain. After param2 seconds, it deals param4 times that total to the same
 * ShootBehaviour. It then clears the total, removes itself from talentList and swaps the debuff
 * effect for a hit effect.
 */
using System.Collections;
using UnityEngine;

public class CurseTalent : TalentBase
{
    private float buffTime;
    private float buffValue;
    private float extraDamage;
    private float extraRate;
    private Effect effect;

    public CurseTalent(ShootBehaviour sb, Talent talent) : base(sb, talent)
    {
        talentType = TalentType.Hit;
        buffTime = float.Parse(talent.param2);
        buffValue = float.Parse(talent.param3);
        extraRate = float.Parse(talent.param4);
    }

    public override bool CanNotUseTalent()
    {
        return true;
    }

    public override void ExecuteTalent()
    {
        shootBehaviour.damage *= buffValue;
    }

    public override void ExecuteTalentAgain()
    {
        extraDamage += shootBehaviour.damage;
    }

    /// <summary>
    /// CoroutineManager
    /// </summary>
    public void Execute()
    {
        // The talent is not a MonoBehaviour, so the timer coroutine runs on CoroutineManager's
        // instance.
        Singleton<CoroutineManager>.Instance.StartCoroutine(Time());
    }

    private IEnumerator Time()
    {
        //debuff特效
        effect = GenericityPool<Effect>.GetGameObject("Effect/Bullet/" + HeroType.Clown, "clown_Debuff", shootBehaviour.skillPos.position, Quaternion.identity);
        effect.PlayAndDontDestroy(shootBehaviour.skillPos);
        SoundManager.instance.Play("Clown_debuff");
        //debuff计时
        yield return new WaitForSeconds(buffTime);
        // Example: buffTime 3, extraRate 0.5 and hits of 20 and 30 added during the wait deal 25
        // damage when the timer ends.
        shootBehaviour.TakeDamage(extraDamage * extraRate);//debuff伤害结算
        extraDamage = 0f;
        shootBehaviour.talentList.Remove(this);
        //清除debuff特效 debuff结束特效
        GenericityPool<Effect>.SaveGameObject(effect);
        effect = null;
        GenericityPool<Effect>.GetGameObject("Effect/Bullet/" + HeroType.Clown, "clown_DebuffHit", shootBehaviour.skillPos.position, Quaternion.identity).Play(shootBehaviour.skillPos, 1f);
        SoundManager.instance.Play("Clown_debuffHit");
    }
}
