/*
 * Runs the Qigong charge-up per frame while the shoot slider is at 1. A looping charging sound is
 * enabled, a standby effect is attached to the second weapon slot, a timer capped at the
 * full-charge threshold advances, the storage bar fills per stage, and pooled focus-energy effects
 * are swapped as thresholds pass. After release the timer is kept, so the method keeps running
 * each frame until a flagged break calls Reset through BreakCharacter. GetIndex exposes the
 * reached stage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 气功(气功弹的第一种技能)
/// </summary>
public class QigongCharacter : HeroCharacter {
    private int storageIndex;
    private float timer;
    private float[] aimTime;

    public Effect effect;
    private int effectIndex;

    private Transform standbyPos;

    private Effect standbyEffect;

    public Vector3[] size;
    private AudioSource audioSource;

    public QigongCharacter(ShootBehaviour sb) : base(sb) {
        // With playOnAwake and loop set, the clip plays whenever the source is enabled, so
        // enabling and disabling the source starts and stops the charging sound.
        audioSource = sb.gameObject.AddComponent<AudioSource>();
        audioSource.loop = true;
        audioSource.playOnAwake = true;
        audioSource.enabled = false;
        size = new Vector3[] { new Vector3(0.5f, 0.5f, 0.5f), new Vector3(0.8f, 0.8f, 0.8f), Vector3.one };
        Singleton<CoroutineManager>.Instance.StartCoroutine(SetAudioClip());
        // weapArray[1] of the model setting is the anchor for the standby effect.
        standbyPos = sb.GetComponent<QigongModelSetting>().weapArray[1].transform;
        aimTime = new float[2];
        aimTime[0] = sb.playerProperty.AimLineASX;
        aimTime[1] = sb.playerProperty.AimLineMaxAsTime;
        aimTime[0] = Data.BulletInfo.StorageSet[1];
        aimTime[1] = Data.BulletInfo.StorageSet[2];
        effectIndex = 1;
        timer = 0;
    }

    IEnumerator SetAudioClip() {
        while (!shootBehaviour.hero.loadSoundsFinish) {
            yield return null;
        }
        audioSource.clip = SoundManager.instance.GetAudioClip("Qigong_Spiral_Charging");
    }

    public override void ApplyCharacter() {
        if (shootBehaviour.slider != 1 && timer == 0)
            return;
        if (shootBehaviour.slider == 1) {
            if (!isApply) {
                isApply = true;
            }
            if (!audioSource.enabled) {
                audioSource.enabled = true;
            }
            // 瞄准显示
            if (moveBehaviour.playerOperationPanel) {
                moveBehaviour.playerOperationPanel.OpenStorageShow(shootBehaviour.isEnable);
                // Bar fill within the current stage: with aimTime {1, 2}, timer 0.5 at stage 0
                // gives 0.5, and timer 1.5 at stage 1 also gives 0.5.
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

            //蓄力炮特效播放
            if (standbyEffect == null) {
                standbyEffect = GenericityPool<Effect>.GetGameObject(shootBehaviour.bullet.BulletUrl, "Qigong_Standby", standbyPos.position, Quaternion.identity);
                standbyEffect.PlayAndDontDestroy(standbyPos);

            }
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
            // Without a flagged break nothing is reset here, so the effects and the sound stay
            // until BreakCharacter runs.
            if (isBreak) {
                BreakCharacter();
            }
        }
    }

    public override void BreakCharacter() {
        isApply = false;
        Reset();
        isbreak = false;
    }

    /// <summary>
    /// The highest reached threshold wins; below aimTime[0] nothing is fetched and effect stays
    /// null.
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
    /// <summary> //获得当前气功技能的存储状态
    /// 
    /// </summary> 
    public void GetIndex(out int _index) {
        // Starts at 2 so a timer past every threshold reports full charge; otherwise the first
        // unreached threshold is the stage. For example, timer 1.5 with aimTime {1, 2} gives 1.
        int i = 2;
        for (int j = 0; j < aimTime.Length; j++) {
            if (timer < aimTime[j]) {
                i = j;
                break;
            }
        }
        _index = i;

    }
    /// <summary> //重置
    /// 
    /// </summary>  
    public void Reset() {
        // Effects here are destroyed rather than returned to the pool, and the fields are then
        // nulled so the next charge fetches fresh ones.
        if (effect != null) {
            effect.Destroy();
        }
        if (standbyEffect != null) {
            standbyEffect.Destroy();
        }
        if (audioSource.enabled) {
            audioSource.enabled = false;
        }
        standbyEffect = null;
        effect = null;
        effectIndex = 1;
        timer = 0;
        storageIndex = 0;
    }
}
