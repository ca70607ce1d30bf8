/*
 * Runs the Ninjia charge-and-burst. While the slider is at 1, elapsed aim time raises effectIndex
 * at each threshold, swapping the focus-energy effect and the bar stage. After release with a shot
 * pending, it checks that the charge was long enough, then fires one bullet per reached stage,
 * 0.07 s apart, before InitData resets the state. A beginTime of -1 marks no charge in progress.
 */
using UnityEngine;
using UnityEngine.UI;
using PVPServer.share.Logic;
/// <summary>
/// Ninjia
/// </summary>
public class NinjiaCharacter : HeroCharacter {
    private int storageIndex;
    private float fireTimer;
    private float[] aimTime;
    private int fireNum;
    private RuntimePlatform currentPlatform;

    private float beginTime = -1;
    private float endTime = -1;

    public float buffTime;
    public float buffValue;
    public NinjiaCharacter(ShootBehaviour sb) : base(sb) {
        aimTime = new float[2];
        aimTime[0] = sb.playerProperty.AimLineASX;
        aimTime[1] = sb.playerProperty.AimLineMaxAsTime;
        aimTime[0] = Data.BulletInfo.StorageSet[1];
        aimTime[1] = Data.BulletInfo.StorageSet[2];
        currentPlatform = Application.platform;
        buffTime = sb.playerProperty.BuffTime;
        buffValue = sb.playerProperty.BuffValue;
        InitData();
    }
    public override void ApplyCharacter() {
        if (shootBehaviour.slider != 1 && beginTime == -1)
            return;
        // 瞄准显示
        if (shootBehaviour.slider == 1) {
            if (!isApply) {
                isApply = true;
            }
            if (beginTime == -1) {
                beginTime = Time.time;
            }
            // Online, time is measured from the networked aim start; offline, it is measured from
            // beginTime, which is set on the first charging frame.
            float timer = GameController.connected ? (float)(Define.XTime.Now - ((NetWorkingShoot)shootBehaviour).aim.AimStart).TotalSeconds : Time.time - beginTime;

            if (moveBehaviour.playerOperationPanel) {
                moveBehaviour.playerOperationPanel.OpenStorageShow(shootBehaviour.isEnable);
                float _timer = storageIndex > 0 ? timer - aimTime[storageIndex - 1] : timer;
                float _aimTime = storageIndex > 0 ? aimTime[storageIndex] - aimTime[storageIndex - 1] : aimTime[storageIndex];
                moveBehaviour.playerOperationPanel.SetStorageShow(storageIndex, _timer / _aimTime, shootBehaviour.isEnable);
            }
            // effectIndex counts thresholds passed, starting from 0. With aimTime {1, 2}, at 1 s
            // it becomes 1 (FocusEnergy_01, storageIndex 1) and at 2 s it becomes 2
            // (FocusEnergy_02, storageIndex capped at 1).
            if (effectIndex < aimTime.Length && timer >= aimTime[effectIndex]) {
                effectIndex++;
                storageIndex = Mathf.Min(effectIndex, aimTime.Length - 1);
                if (moveBehaviour.playerOperationPanel) {
                    GenericityPool<Effect>.GetGameObject("Effect/UI_eff", "Aim_powerUp_Eff", moveBehaviour.playerOperationPanel.storageShow.transform.position, Quaternion.identity).Play(null, 1f);
                }
                if (effect != null) {
                    GenericityPool<Effect>.SaveGameObject(effect);
                    effect = null;
                }
                SavingsEffectShow();
            }
        } else if (shootBehaviour.isShoot) {
            CloseSavingsEffect();
            if (endTime == -1) {
                endTime = Time.time;
            }
            // A charge below the first threshold resets without firing. Otherwise bullets are
            // fired until fireNum equals effectIndex; for example, effectIndex 2 gives two bullets
            // 0.07 s apart.
            if (!CheckAimTime()) {
                InitData();
            } else if (fireNum < effectIndex) {
                fireTimer += Time.deltaTime;
                if (fireTimer >= 0.07f) {
                    shootBehaviour.CreateBullet();
                    ++fireNum;
                    fireTimer = 0;
                }
            } else {
                InitData();
            }
        } else if (moveBehaviour.CheckPlayerState(PlayerState.Idle)) {
            isApply = false;
            InitData();
            CloseSavingsEffect();
        } else {
            isApply = false;
        }
        if (isBreak) {
            BreakCharacter();
        }
    }
    private Effect effect;

    private int effectIndex;

    void InitData() {
        effectIndex = 0;
        fireNum = 0;
        beginTime = -1;
        endTime = -1;
        fireTimer = 0;
        storageIndex = 0;
    }

    /// <summary>
    /// Online, the shot count comes from the server fire list: effectIndex becomes count + 1, so a
    /// count of 2 fires three bullets, and an empty list fails the check. Offline, the held time
    /// must reach aimTime[0].
    /// </summary>
    bool CheckAimTime() {
        if (GameController.connected) {
            int count = ((NetWorkingShoot)shootBehaviour).serverFireList.Count;
            effectIndex = count + 1;
            return (effectIndex > 0 && count != 0);
        } else {
            return endTime - beginTime >= aimTime[0];
        }
    }

    /// <summary>
    /// Guards against a negative effectIndex. effectIndex 1 or 2 selects FocusEnergy_01 or _02,
    /// offset on x by 0.2 against playerNormal.
    /// </summary>
    private void SavingsEffectShow() {
        if (effectIndex < 0)
            return;
        effect = GenericityPool<Effect>.GetGameObject("Effect/Skills/Buff", "FocusEnergy_0" + effectIndex, shootBehaviour.skillPos.position + new Vector3(0.2f * -shootBehaviour.playerNormal, 0.3f, 0), Quaternion.identity);
        effect.PlayAndDontDestroy(shootBehaviour.skillPos);
        effect.transform.localScale = Vector3.one;
        SoundManager.instance.Play("focusEnergy");
    }

    private void CloseSavingsEffect() {
        if (effect != null) {
            GenericityPool<Effect>.SaveGameObject(effect);
            effect = null;
        }
    }

    /// <summary>
    /// Clears the charge and the effect; isbreak is written directly since the setter ignores
    /// false.
    /// </summary>
    public override void BreakCharacter() {
        isApply = false;
        InitData();
        CloseSavingsEffect();
        isbreak = false;
    }

}
