/*
 * Runs the Bowman charge-up per frame while the shoot slider is at 1, in one of two modes.
 * Normally a timer advances, the storage bar fills per stage, a fire sound starts once, and pooled
 * focus-energy effects are swapped as thresholds pass, with index counting each effect spawned.
 * When isTriggerSkill is set, the charge jumps straight to full: index becomes the stage count,
 * both bar segments are filled once and the top effect is shown. Leaving slider 1 stops the sound,
 * releases the effect and zeroes the timer, so the next frame returns early.
 */
using UnityEngine;
using UnityEngine.UI;
using PVPServer.share.Logic;

/// <summary>
/// Bowman
/// </summary>
public class BowmanCharacter : HeroCharacter {
    // 储蓄显示序列
    private int storageIndex;
    private float[] aimTime;
    private float timer;
    private bool isPlaySound = false;  // 是否正在播放声音
    public int index;
    private Effect effect;
    private int effectIndex;

    /// <summary>
    /// While true, the timed charge is skipped and the full charge is shown.
    /// </summary>
    public bool isTriggerSkill;
    public bool skillEffectShow;

    public BowmanCharacter(ShootBehaviour sb) : base(sb) {
        index = 0;
        effectIndex = 1;
        effect = null;
        isPlaySound = false;
        skillEffectShow = false;
        aimTime = new float[2];
        aimTime[0] = Data.BulletInfo.StorageSet[1];
        aimTime[1] = Data.BulletInfo.StorageSet[2];
        isTriggerSkill = false;
    }

    public override void ApplyCharacter() {
        if (shootBehaviour.slider != 1 && timer == 0)
            return;
        if (shootBehaviour.slider == 1) {
            if (!isApply) {
                isApply = true;
            }
            if (moveBehaviour.playerOperationPanel) {
                moveBehaviour.playerOperationPanel.OpenStorageShow(shootBehaviour.isEnable);
            }
            if (isTriggerSkill) {
                // With two thresholds, index becomes 2, which also selects FocusEnergy_02 below.
                if (index != aimTime.Length) {
                    index = aimTime.Length;
                }
                // 瞄准显示
                if (moveBehaviour.playerOperationPanel && !skillEffectShow) {
                    skillEffectShow = true;
                    for (int i = 0; i <= aimTime.Length - 1; i++) {
                        moveBehaviour.playerOperationPanel.SetStorageShow(i, 1, shootBehaviour.isEnable);
                    }
                    GenericityPool<Effect>.GetGameObject("Effect/UI_eff", "Aim_powerUp_Eff", moveBehaviour.playerOperationPanel.storageShow.transform.position, Quaternion.identity).Play(null, 1f);
                }
                if (effect == null) {
                    effect = GenericityPool<Effect>.GetGameObject("Effect/Skills/Buff", "FocusEnergy_0" + index, shootBehaviour.skillPos.position + new Vector3(0, 0.3f, 0), Quaternion.identity);
                    effect.PlayAndDontDestroy(shootBehaviour.skillPos);
                    effect.transform.localScale = Vector3.one;
                    SoundManager.instance.Play("focusEnergy");
                }
            } else {
                // 瞄准显示
                if (GameController.connected) {
                    timer = (float)(Define.XTime.Now - ((NetWorkingShoot)shootBehaviour).aim.AimStart).TotalSeconds;
                } else {
                    timer += Time.deltaTime;
                }

                if (moveBehaviour.playerOperationPanel) {
                    // Bar fill within the current stage: with aimTime {1, 2}, timer 1.5 at stage 1
                    // gives (1.5 - 1) / (2 - 1) = 0.5.
                    float _timer = storageIndex > 0 ? timer - aimTime[storageIndex - 1] : timer;
                    float _aimTime = storageIndex > 0 ? aimTime[storageIndex] - aimTime[storageIndex - 1] : aimTime[storageIndex];
                    moveBehaviour.playerOperationPanel.SetStorageShow(storageIndex, _timer / _aimTime, shootBehaviour.isEnable);
                }

                if (!isPlaySound) {
                    SoundManager.instance.Play("Bowman_fireon");
                    isPlaySound = true;
                }
                // When the timer reaches aimTime[effectIndex], the current effect is released.
                // SavingsEffectShow then fetches the next one on the following frame and adds one
                // to index, so index counts the stages shown.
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
            }
        } else {
            isApply = false;
            if (isPlaySound) {
                SoundManager.instance.Stop();
                isPlaySound = false;
            }
            if (effect != null) {
                GenericityPool<Effect>.SaveGameObject(effect);
                effect = null;
            }
            // index survives a plain release and is cleared only when a break was flagged while
            // charging; the rest of the charge state is reset on every release.
            if (isBreak) {
                index = 0;
                isbreak = false;
            }
            storageIndex = 0;
            effectIndex = 1;
            timer = 0;
        }
    }

    /// <summary>
    /// Picks the highest threshold reached. For example, timer 2.1 with aimTime {1, 2} gives
    /// storageIndex 1 and FocusEnergy_02; below aimTime[0] nothing is fetched.
    /// </summary>
    private void SavingsEffectShow() {
        for (int i = aimTime.Length - 1; i >= 0; i--)
            if (timer >= aimTime[i]) {
                storageIndex = Mathf.Min(i + 1, aimTime.Length - 1);
                if (moveBehaviour.playerOperationPanel) {
                    GenericityPool<Effect>.GetGameObject("Effect/UI_eff", "Aim_powerUp_Eff", moveBehaviour.playerOperationPanel.storageShow.transform.position, Quaternion.identity).Play(null, 1f);
                }
                effect = GenericityPool<Effect>.GetGameObject("Effect/Skills/Buff", "FocusEnergy_0" + (i + 1), shootBehaviour.skillPos.position + new Vector3(0, 0.3f, 0), Quaternion.identity);
                index++;
                break;
            }
    }

    /// <summary>
    /// Clears all charge state including index, and stops the sound through the shared
    /// SoundManager.
    /// </summary>
    public override void BreakCharacter() {
        isApply = false;
        if (isPlaySound) {
            SoundManager.instance.Stop();
            isPlaySound = false;
        }
        if (effect != null) {
            GenericityPool<Effect>.SaveGameObject(effect);
            effect = null;
        }
        index = 0;
        isbreak = false;
        effectIndex = 1;
        timer = 0;
        storageIndex = 0;
    }
}
