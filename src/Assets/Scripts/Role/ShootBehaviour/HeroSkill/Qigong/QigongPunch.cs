/*
 * Runs the Qigong punch skill model. Init links it to its skill and shooter, removes colliders
 * from the body, head and obstacle parts, adds a punch collider, reads two damage values and turns
 * the model toward the opponent. Each enable plays a sound and a pooled attack effect at the skill
 * point. Animation events then call Punch. When the punch collider reports contact, Punch either
 * sends the hit to the server or applies damage locally, and regular punches also slow the
 * opponent. End finishes the skill, and Reset restores the opponent's saved speed.
 */
using UnityEngine;

public class QigongPunch : MonoBehaviour
{
    private Transform skillPos;
    private Transform[] attackPos;
    private QigongSkill qigongSkill;
    private QigongPunchCollider qigongPunchCollider;
    private ShootBehaviour shootBehaviour;
    private MoveBehaviour mb;

    private Effect attackEffect;
    private string effecturl;
    private bool isFirstHit = true;
    private bool isleft;
    private int[] damage;
    private float moveSpeed = -1;
    private float decelerationRate;
    private int bulletID;


    /// <summary>
    /// The opponent is looked up on first access: a left-side punch targets rightPlayer and a
    /// right-side punch targets leftPlayer. It is then cached in mb and never looked up again.
    /// </summary>
    private MoveBehaviour target
    {
        get
        {
            if (mb == null)
            {
                mb = isleft ? GameController.Instance.rightPlayer : GameController.Instance.leftPlayer;
            }
            return mb;
        }
    }

    private void OnEnable()
    {
        // Until Init has assigned the skill, enabling the object plays nothing.
        if (qigongSkill == null)
        {
            return;
        }
        if (string.IsNullOrEmpty(effecturl))
        {
            effecturl = "Effect/Skills/" + HeroType.Qigong.ToString();
        }
        SoundManager.instance.Play("Qigong_skillpunch");
        attackEffect = GenericityPool<Effect>.GetGameObject(effecturl, "Qigong_skill_" + "attack"
                                , skillPos.position + new Vector3(0, 0.25f, 0)
                                , Quaternion.Euler(0, shootBehaviour.playerNormal > 0 ? 0 : 180, 0));

        attackEffect.PlayAndDontDestroy(skillPos);



        if (GameController.connected)
        {
            // On each connected enable, bulletID is reloaded from the skill definition, and Punch
            // increments it once per reported hit.
            bulletID = qigongSkill.defineSkill.BulletID;
        }
    }

    private void OnDisable()
    {
        if (attackEffect != null)
        {
            GenericityPool<Effect>.SaveGameObject(attackEffect);
            attackEffect = null;
        }
    }

    public void Init(QigongSkill skill, ShootBehaviour sb, bool isleft)
    {
        qigongSkill = skill;
        shootBehaviour = sb;
        this.isleft = isleft;

        //移除装饰碰撞
        Destroy(transform.Find("Body").GetComponent<Collider>());
        Destroy(transform.Find("Head").GetComponent<Collider>());
        Destroy(transform.Find("Obs").GetComponent<Collider>());

        QigongModelSetting qigongModelSetting = GetComponent<QigongModelSetting>();
        skillPos = transform.Find("Skill").transform;
        //伤害,击飞判定
        qigongPunchCollider = transform.Find("Punch").gameObject.AddComponent<QigongPunchCollider>();
        // The direction is the sign of the shooter's x position, so a shooter at x = -3 passes -1.
        qigongPunchCollider.Init(Mathf.Sign(sb.transform.position.x), qigongSkill.skillInfo);

        damage = new int[2];
        // BulletBodyDmg is split on '|'. Segment 0 becomes the regular punch damage and segment 2
        // the final blow damage, so fewer than three segments throws here.
        string[] temp = sb.playerProperty.BulletBodyDmg.Split('|');
        damage[0] = int.Parse(temp[0]);
        damage[1] = int.Parse(temp[2]);

        attackPos = new Transform[2];
        // Punch picks one of these two points by the leading "0" or "1" of its argument, which
        // maps to weapArray slots 1 and 3.
        attackPos[0] = qigongModelSetting.weapArray[1].transform;
        attackPos[1] = qigongModelSetting.weapArray[3].transform;

        // The model turns 90 degrees about Y toward the opponent, and the right-side model is also
        // mirrored on X.
        if (isleft)
        {
            transform.eulerAngles -= new Vector3(0, 90, 0);
        }
        else
        {
            transform.eulerAngles += new Vector3(0, 90, 0);
            transform.localScale = new Vector3(-1, 1, 1);
        }
    }

    /// <summary>
    /// 动画回调punch
    /// </summary>
    /// <param name="args">参数_粒子类型_音效</param>
    private void Punch(string args)
    {
        // The argument has the form "index_sound". For "1_2", the hit effect spawns at
        // attackPos[1] and the sound "Qigong_hit_2" plays. Any first part other than "0" or "1"
        // takes the final blow branch.
        string[] splits = args.Split('_');
        if (splits[0] == "0" || splits[0] == "1")
        {
            if (qigongPunchCollider.isCollider)
            {
                // Only the connected left-side operation reports the hit to the server. Every
                // other case applies damage locally.
                if (GameController.connected && shootBehaviour.operation.isLeft)
                {
                    Net_out.QigongSkillHit(bulletID++, HitBody.Body, target.shootBehaviour.operation.ServerLeft, shootBehaviour.operation.ServerLeft);
                }
                else
                {
                    // Local damage is (base + addDamage) * param1. For example, (10 + 2) * 1.5 =
                    // 18.
                    target.shootBehaviour.TakeDamage((damage[0] + shootBehaviour.extraAttributes.addDamage) * qigongSkill.skillInfo.param1);
                }
                //降低速度
                Deceleration();
                GenericityPool<Effect>.GetGameObject(effecturl,
                    "Qigong_skill_" + "hit01",
                    attackPos[int.Parse(splits[0])].position,
                    Quaternion.identity).Play(null, 1.5f);
                SoundManager.instance.Play("Qigong_hit" + "_" + splits[1]);
            }
        }
        else
        {
            if (qigongPunchCollider.isCollider)
            {
                if (GameController.connected && shootBehaviour.operation.isLeft)
                {
                    Net_out.QigongSkillHit(bulletID++, HitBody.Body, target.shootBehaviour.operation.ServerLeft, shootBehaviour.operation.ServerLeft);
                }
                else
                {
                    target.shootBehaviour.TakeDamage((damage[1] + shootBehaviour.extraAttributes.addDamage) * qigongSkill.skillInfo.param1, true);
                }

                SoundManager.instance.Play("Qigong_skilloverhit");
                GenericityPool<Effect>.GetGameObject(effecturl,
                   "Qigong_skill_" + "hit02",
                   attackPos[1].position,
                   Quaternion.identity).Play(null, 1.5f);
            }
        }
    }

    private void PlaySkillMoveSound()
    {
        SoundManager.instance.Play("Qigong_skillMove");
    }

    private void PlaySkillPunchSound()
    {
        SoundManager.instance.Play("Qigong_skilloverpunch");
    }

    private void InIdle()
    {

    }

    private void End()
    {
        // The order matters: the skill is ended first, then deactivation returns the attack effect
        // to the pool through OnDisable, and then Reset restores the opponent's speed.
        qigongSkill.End();
        gameObject.SetActive(false);
        Reset();
    }

    /// <summary>
    /// 重置技能状态
    /// </summary>
    public void Reset()
    {
        // A value of -1 means no speed was saved. The saved magnitude is restored with the
        // opponent's current direction sign.
        if (moveSpeed != -1)
        {
            target.moveSpeed = moveSpeed * Mathf.Sign(target.moveSpeed);
            moveSpeed = -1;
        }
        isFirstHit = true;
        decelerationRate = 0;
        qigongPunchCollider.Reset();
    }

    private void Deceleration()
    {
        // The unslowed magnitude is saved only once, even when connected, so every slowdown is
        // computed from the original speed rather than compounding.
        if (moveSpeed == -1)
        {
            moveSpeed = Mathf.Abs(target.moveSpeed);
        }
        if (GameController.connected)
        {
            return;
        }
        // The first hit adds param3 and each later hit adds param4, with the total capped at
        // param5. With speed 5, param3 0.2, param4 0.1 and param5 0.35, the speeds are 4, then
        // 3.5, then 3.25.
        if (isFirstHit)
        {
            decelerationRate += qigongSkill.skillInfo.param3;
            isFirstHit = false;
        }
        else
        {
            decelerationRate += qigongSkill.skillInfo.param4;
        }
        decelerationRate = Mathf.Min(decelerationRate, qigongSkill.skillInfo.param5);
        target.moveSpeed = moveSpeed * (1 - decelerationRate) * Mathf.Sign(target.moveSpeed);
    }
}
