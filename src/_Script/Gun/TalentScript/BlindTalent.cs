// Missing from the first commit: talent Blind (TalentManager names it).
using System.Collections;
using UnityEngine;

/// <summary>
/// 天赋：致盲
/// 描述：子弹命中敌人时有概率缩短敌人的瞄准线一段时间
/// </summary>

public class BlindTalent : TalentBase
{
    private float shorten;
    private float time;
    private Bullet bullet;

    public BlindTalent(ShootBehaviour sb, Talent talent) : base(sb, talent)
    {
        talentType = TalentType.Bullet;
        // param2 is a percent: 30 gives 0.3, so the aim line drops to 70% of its length for param3
        // seconds.
        shorten = float.Parse(talent.param2) / 100f;
        time = float.Parse(talent.param3);
    }

    public override bool CanNotUseTalent(string tag, float damage, Bullet bullet)
    {
        // Kept for ExecuteTalent, which reads the opponent from it; fires only on Head or Body
        // hits, with rate as a percent chance.
        this.bullet = bullet;
        return (tag == "Head" || tag == "Body") && Define.XRandom.Range(0f, 100f) < rate;
    }

    public override void ExecuteTalent()
    {
        ShootBehaviour target = bullet.GetOpponentShootBehaviour();
        shootBehaviour.StartCoroutine(Blind(target.aimLine.transform));
    }

    IEnumerator Blind(Transform aimLine)
    {
        // The scale from before the shortening is restored after the wait; the coroutine runs on
        // this talent's owner.
        Vector3 scale = aimLine.localScale;
        aimLine.localScale = new Vector3(scale.x * (1 - shorten), scale.y, scale.z);
        yield return new WaitForSeconds(time);
        aimLine.localScale = scale;
    }
}
