using UnityEngine;

/// <summary>
/// Duel skill: while active it locks the opponent for param1 seconds. At the end, whichever side
/// lost more HP in that window gives param3 energy to the other. ApplySkill runs per frame. On its
/// first active frame it records own HP, scales reload speed and forces a reload. On the first
/// frame with an opponent it records that HP, forces a reload or a daze, stops movement and shows
/// the lock effect. Settlement ends the duel on timeout, opponent death or Reset, and BreakSkill
/// ends it without any energy transfer.
/// </summary>
public class RevolverDuelSkill : HeroSkill
{
    private RevolverBullet revolverBullet;
    private GameController Gc;
    /// <summary>
    /// A value of 0 in selfHp or oppositeHp means "not captured yet"; ApplySkill fills each one on
    /// its first active frame.
    /// </summary>
    private float selfHp = 0;
    private float oppositeHp = 0;
    private float timer;
    private float reloadSpeed;
    private int energy;
    private MoveBehaviour oppositePlayerController;
    private Effect Lock;
    private Transform lockPos;

    public RevolverDuelSkill(ShootBehaviour sb, string skillname)
        : base(sb, skillname)
    {
        continuousCasting = false; //解决加特林转圈
        timer = 0;
        isTrigger = 0;
        // Energy moved at settlement, truncated to int (12.7 becomes 12).
        energy = (int)skillInfo.param3;
        reloadSpeed = skillInfo.param2;
        // The lock effect is anchored on the opponent's side of the UI.
        lockPos = sb.operation.isLeft ? UiController.Instance.RightLockPos : UiController.Instance.LeftLockPos;
        sound = "Revolver_skill02";
        Gc = GameController.Instance;
    }

    public override void ApplySkill()
    {
        if (isTrigger == 0)
        {
            return;
        }

        if (selfHp == 0)
        {
            selfHp = moveBehaviour.shootBehaviour.currnetHp;
            // Guarded by the selfHp check, so the reload speed is scaled by param2 once per cast,
            // not once per frame.
            shootBehaviour.extraAttributes.reloadTempSpeed *= reloadSpeed;
            shootBehaviour.PrepareReload();
            moveBehaviour.audioSource.enabled = false;
        }
        // A null right player is treated as having no opponent, so the duel only times out without
        // locking or transferring energy.
        if (GameController.Instance.rightPlayer != null)
        {
            if (oppositeHp == 0 && Gc.rightPlayer != null)
            {
                oppositeHp = oppositePlayerController.shootBehaviour.currnetHp;
                // An opponent with bullets left loses its aim and character action and is forced
                // to reload; an empty one is dazed for 1 second instead.
                if (oppositePlayerController.shootBehaviour.bulletCapacity > 0)
                {
                    oppositePlayerController.shootBehaviour.SetSliderValue();
                    if (oppositePlayerController.shootBehaviour.heroCharacter != null)
                    {
                        oppositePlayerController.shootBehaviour.heroCharacter.BreakCharacter();
                    }
                    oppositePlayerController.shootBehaviour.PrepareReload(); //强制换弹
                }
                else
                {
                    Singleton<CoroutineManager>.Instance.StartCoroutine(oppositePlayerController.shootBehaviour.InDaze(oppositePlayerController.shootBehaviour, 1f, true));
                }

                oppositePlayerController.operation.move = 0;

                oppositePlayerController.audioSource.enabled = false;

                Lock = GenericityPool<Effect>.GetGameObject("Effect/Skills/"
                                                                + HeroType.Revolver, "cowboy_lock"
                                                         , lockPos.position
                                                         , Quaternion.identity);
                // This lock effect stays until Settlement or BreakSkill hands it back to the pool.
                // Its local transform is reset so it sits exactly on lockPos.
                Lock.PlayAndDontDestroy(lockPos);
                Lock.transform.localScale = Vector3.one;
                Lock.transform.localPosition = Vector3.zero;
            }
        }
        timer += Time.deltaTime;
        // The timer adds frame time, so with param1 = 3 the duel settles after about 3 seconds, or
        // earlier if the opponent dies.
        if (timer >= skillInfo.param1
        || (oppositePlayerController != null && oppositePlayerController.shootBehaviour.isDie))
        {
            Settlement();
        }
    }

    public override void GetBullet(Bullet bullet)
    {
        revolverBullet = (RevolverBullet)bullet;
    }

    public override bool IsTriggerSkill()
    {
        // Requiring timer == 0 blocks a recast until Settlement or BreakSkill has zeroed it.
        return isTrigger == 0 && !shootBehaviour.isHit && timer == 0 && moveBehaviour.currentMoveEnergy >= consume;
    }

    public override void OnButtonClick(Define.Skill skill)
    {
        isTrigger = 1;
        base.OnButtonClick(skill);
        if (Gc.rightPlayer != null)
        {
            if (oppositePlayerController == null)
            {
                // The opponent is looked up on the first cast only and reused afterwards.
                oppositePlayerController = shootBehaviour.operation.isLeft ? Gc.rightPlayer : Gc.leftPlayer;
            }

            shootBehaviour.ForbidChangerHero();
            oppositePlayerController.shootBehaviour.ForbidChangerHero();
            
            oppositePlayerController.NoMove();
        }
    }

    public override void Reset()
    {
        // Settles only when a duel is in progress; an idle skill is left untouched.
        if (isTrigger == 1 || isTrigger == 2)
        {
            Settlement();
        }
    }

    private void Settlement()
    {
        if (Gc.rightPlayer != null)
        {
            // Each side's loss is its HP at lock time minus its HP now. For example, self 100→80
            // (20) against opponent 100→70 (30) means self gains energy and the opponent pays;
            // equal losses move nothing.
            float selfHurtHp = selfHp - moveBehaviour.shootBehaviour.currnetHp;
            float oppositeHurtHp = oppositeHp - oppositePlayerController.shootBehaviour.currnetHp;
            if (selfHurtHp > oppositeHurtHp)
            {
                if (!GameController.connected)
                {
                    oppositePlayerController.RecoverMoveEnergy(energy);
                    moveBehaviour.ConsumeEnergy(energy);
                }
            }
            else if (selfHurtHp < oppositeHurtHp)
            {
                if (!GameController.connected)
                {
                    moveBehaviour.RecoverMoveEnergy(energy);
                    oppositePlayerController.ConsumeEnergy(energy);
                }
            }


            //特效
            GenericityPool<Effect>.SaveGameObject(Lock);

            // The held lock is returned to the pool and replaced by a one-shot unlock effect. Lock
            // is nulled so later calls do not return the unlock effect to the pool.
            Lock = GenericityPool<Effect>.GetGameObject("Effect/Skills/" + HeroType.Revolver,
                    "cowboy_unlock", lockPos.position, Quaternion.identity);
            Lock.Play(lockPos);
            Lock.transform.localScale = Vector3.one;
            Lock = null;

            // oppositeHp is cleared only when there is an opponent, while selfHp and the timer are
            // cleared on every settlement.
            oppositeHp = 0;
            oppositePlayerController.shootBehaviour.RemoveForbidChangerHero();
            oppositePlayerController.StartMove();
        }
        shootBehaviour.RemoveForbidChangerHero();
        DestroyEffect();
        selfHp = 0;
        timer = 0;
        isTrigger = 0;
    }

    public override void BreakSkill()
    {
        // Unlike Settlement, this moves no energy and plays no unlock effect; it only returns the
        // lock to the pool and frees both players.
        if (isTrigger == 0)
        {
            return;
        }

        GenericityPool<Effect>.SaveGameObject(Lock);

        shootBehaviour.RemoveForbidChangerHero();
        if (oppositePlayerController != null)
        {
            oppositePlayerController.shootBehaviour.RemoveForbidChangerHero();
            oppositePlayerController.StartMove();
        }
        DestroyEffect();
        oppositeHp = 0;
        selfHp = 0;
        timer = 0;
        isTrigger = 0;
    }
}
