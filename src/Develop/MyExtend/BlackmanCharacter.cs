/*
 * Runs the Blackman charge-up once per frame while the shoot slider is at 1. It advances a charge
 * timer that is capped at the full-charge threshold, fills the storage bar stage by stage, and
 * swaps pooled focus-energy effects as the timer passes each threshold in aimTime. At slider 2 it
 * attaches a charge effect to the fire point. After release, a nonzero timer keeps ApplyCharacter
 * running until a flagged break calls BreakCharacter, which zeroes the timer and counters and
 * releases both effects.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 黑曼技能
/// </summary>
public class BlackmanCharacter : HeroCharacter {
    private int storageIndex;                                // 储蓄显示序列
    private float timer;
    private float[] aimTime;
    public Effect effect;
    private int effectIndex;
    private bool isPlaySound = false;  // 是否正在播放声音

    private Effect aimEffect; //获得瞄准时的特效


    //保存两个点的瞄准线
    private List<Vector3> linePos;

    //保存黑曼子弹实例队列
    private List<BlackmanBullet> blackmanBullets;

    public BlackmanCharacter(ShootBehaviour sb) : base(sb) {
        aimEffect = null;
        effectIndex = 1;
        aimTime = new float[2];
        aimTime[0] = sb.playerProperty.AimLineASX;
        aimTime[1] = sb.playerProperty.AimLineMaxAsTime;
        aimTime[0] = Data.BulletInfo.StorageSet[1];
        aimTime[1] = Data.BulletInfo.StorageSet[2];

        //初始化两个线列队
        linePos = new List<Vector3>();
        //黑鳗子弹实例队列
        blackmanBullets = new List<BlackmanBullet>();
    }

    public override void ApplyCharacter() {
        if (shootBehaviour.slider != 1 && timer == 0)
            return;
        if (shootBehaviour.slider == 1) {
            if (!isApply) {
                isApply = true;
            }
            // 瞄准显示
            if (moveBehaviour.playerOperationPanel) {
                moveBehaviour.playerOperationPanel.OpenStorageShow(shootBehaviour.isEnable);
                // Bar fill is progress within the current stage. With aimTime {1, 2}, stage 0 at
                // timer 0.5 gives 0.5 / 1, and stage 1 at timer 1.5 gives (1.5 - 1) / (2 - 1);
                // both are 0.5.
                float _timer = storageIndex > 0 ? timer - aimTime[storageIndex - 1] : timer;
                float _aimTime = storageIndex > 0 ? aimTime[storageIndex] - aimTime[storageIndex - 1] : aimTime[storageIndex];
                moveBehaviour.playerOperationPanel.SetStorageShow(storageIndex, _timer / _aimTime, shootBehaviour.isEnable);
            }

            if (GameController.connected) {
                timer = (float)(Define.XTime.Now - ((NetWorkingShoot)shootBehaviour).aim.AimStart).TotalSeconds;
            } else {
                timer += Time.deltaTime;
            }
            if (timer > aimTime[1])
                timer = aimTime[1];

            //聚气特效
            if (effect == null) {
                SavingsEffectShow();
                if (effect != null) {
                    effect.PlayAndDontDestroy(shootBehaviour.skillPos);
                    effect.transform.localScale = Vector3.one;
                    SoundManager.instance.Play("focusEnergy");
                }
            } else if (effectIndex < aimTime.Length && timer >= aimTime[effectIndex]) {
                effectIndex++;
                GenericityPool<Effect>.SaveGameObject(effect);
                effect = null;
            }
        } else {
            isApply = false;
            if (shootBehaviour.slider == 2 && aimEffect == null) {
                aimEffect = GenericityPool<Effect>.GetGameObject("Effect/Bullet/" + HeroType.Blackman.ToString(), "Blackman_Charge", shootBehaviour.firePoint.position, Quaternion.identity);
                aimEffect.PlayAndDontDestroy(shootBehaviour.firePoint);
                aimEffect.transform.localEulerAngles = Vector3.zero;
            }
            if (isBreak) {
                BreakCharacter();
            }

        }
    }

    /// <summary>
    /// The stage is the first threshold not yet reached, or 2 once all are reached. With aimTime
    /// {1, 2}, timer 0.4 gives 0, 1.5 gives 1 and 2 gives 2.
    /// </summary>
    public void GetIndex(out int _index, out float _timer) {
        int i = -1;
        for (int j = 0; j < aimTime.Length; j++) {
            if (timer < aimTime[j]) {
                i = j;
                break;
            }
        }
        _index = i == -1 ? 2 : i;
        _timer = timer;
    }
    public void AddBlackmanBullet(BlackmanBullet bullet) {
        if (!blackmanBullets.Contains(bullet)) {
            blackmanBullets.Add(bullet);
        }
    }

    /// <summary>
    /// Scans from the highest threshold down so the strongest reached stage wins; the effect is
    /// fetched here but played by the caller.
    /// </summary>
    private void SavingsEffectShow() {
        for (int i = aimTime.Length - 1; i >= 0; i--)
            if (timer >= aimTime[i]) {
                storageIndex = Mathf.Min(i + 1, aimTime.Length - 1);
                if (moveBehaviour.playerOperationPanel) {
                    GenericityPool<Effect>.GetGameObject("Effect/UI_eff", "Aim_powerUp_Eff", moveBehaviour.playerOperationPanel.storageShow.transform.position, Quaternion.identity).Play(null, 1f);
                }
                effect = GenericityPool<Effect>.GetGameObject("Effect/Skills/Buff", "FocusEnergy_0" + (i + 1), shootBehaviour.skillPos.position + new Vector3(0, 0.3f, 0), Quaternion.identity);
                break;
            }
    }

    /// <summary>
    /// isbreak is cleared on the field because the isBreak setter ignores false.
    /// </summary>
    public override void BreakCharacter() {
        isApply = false;
        timer = 0;
        storageIndex = 0;
        effectIndex = 1;
        if (effect != null) {
            GenericityPool<Effect>.SaveGameObject(effect);
            effect = null;
        }
        if (aimEffect != null) {
            aimEffect.Destroy();
            aimEffect = null;
        }
        isbreak = false;
    }
}
