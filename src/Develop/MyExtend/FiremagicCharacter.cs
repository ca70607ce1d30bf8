/*
 * Runs the Firemagic charge-up per frame while the shoot slider is at 1. A looping aim sound is
 * enabled, a timer capped at the full-charge threshold advances, the storage bar fills per stage,
 * and pooled focus-energy effects are swapped as thresholds pass, with index counting each effect
 * spawned. The constructor adds the audio source, loads its clip once the hero's sounds finish
 * loading, and attaches a weapon fire effect to the aim line. On release, the enabled audio source
 * marks a charge in progress, so the reset runs once per release.
 */
using System.Collections;
using UnityEngine;
/// <summary>
/// Firemagic火魔技能
/// </summary>
public class FiremagicCharacter : HeroCharacter {
    private int storageIndex;
    private float timer;
    private float[] aimTime;
    private float aimSpace;
    public Vector3[] size;
    private AudioSource audio;

    private Effect effect;

    private Effect weaponEffect;

    public int index;
    public int effectIndex;
    public float buffTime;
    public float buffValue;
    public FiremagicCharacter(ShootBehaviour sb) : base(sb) {
        buffTime = sb.playerProperty.BuffTime;
        buffValue = sb.playerProperty.BuffValue;
        index = 0;
        effectIndex = 1;
        timer = 0;
        aimSpace = sb.playerProperty.AimLineMaxAsTime / 2;
        size = new Vector3[] { new Vector3(0.5f, 0.5f, 0.5f), new Vector3(0.8f, 0.8f, 0.8f), Vector3.one };
        aimTime = new float[2];
        aimTime[0] = Data.BulletInfo.StorageSet[1];
        aimTime[1] = Data.BulletInfo.StorageSet[2];
        // The source stays disabled until a charge starts and is disabled again on release or
        // break.
        audio = sb.gameObject.AddComponent<AudioSource>();
        Singleton<CoroutineManager>.Instance.StartCoroutine(SetAudioClip());
        audio.loop = true;
        audio.enabled = false;
        effect = null;
        if (weaponEffect == null) {
            // Subtracting (-0.15 * playerNormal, 0, 0) shifts x by 0.15 times playerNormal: with
            // playerNormal 1 the effect sits at x + 0.15, and with -1 at x - 0.15.
            weaponEffect = GenericityPool<Effect>.GetGameObject("Effect/Bullet/" + HeroType.Firemagic, "Firemagic_WeaponFire", shootBehaviour.aimLine.transform.position - new Vector3(-0.15f * shootBehaviour.playerNormal, 0, 0), Quaternion.identity);
            weaponEffect.PlayAndDontDestroy(shootBehaviour.aimLine.transform);
        }
    }
    public override void ApplyCharacter() {
        if (shootBehaviour.slider != 1 && timer == 0)
            return;
        if (shootBehaviour.slider == 1) {
            if (!isApply) {
                isApply = true;
            }
            if (!audio.enabled) {
                audio.enabled = true;
            }
            // 瞄准显示
            if (moveBehaviour.playerOperationPanel) {
                moveBehaviour.playerOperationPanel.OpenStorageShow(shootBehaviour.isEnable);
                // Bar fill within the current stage: with aimTime {1, 2}, timer 1.5 at stage 1
                // gives 0.5.
                float _timer = storageIndex > 0 ? timer - aimTime[storageIndex - 1] : timer;
                float _aimTime = storageIndex > 0 ? aimTime[storageIndex] - aimTime[storageIndex - 1] : aimTime[storageIndex];
                moveBehaviour.playerOperationPanel.SetStorageShow(storageIndex, _timer / _aimTime, shootBehaviour.isEnable);
            }
            if (GameController.connected) {
                timer = (float)(Define.XTime.Now - ((NetWorkingShoot)shootBehaviour).aim.AimStart).TotalSeconds;
            } else {
                timer += Time.deltaTime;
            }
            // Capping at the full-charge threshold keeps the last stage's fill at no more than 1.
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
            // audio.enabled is only true after a charging frame, so this reset block runs on the
            // first frame after release. Zeroing the timer then makes the next frame return early.
            if (audio.enabled) {
                timer = 0;
                audio.enabled = false;
                if (effect != null) {
                    GenericityPool<Effect>.SaveGameObject(effect);
                    effect = null;
                }
                if (isBreak) {
                    index = 0;
                    isbreak = false;
                }
                effectIndex = 1;
                storageIndex = 0;
            }
        }
    }

    /// <summary>
    /// Waits one frame at a time until the hero's sounds are loaded, then fetches the looping aim
    /// clip.
    /// </summary>
    IEnumerator SetAudioClip() {
        while (!shootBehaviour.hero.loadSoundsFinish) {
            yield return null;
        }
        audio.clip = SoundManager.instance.GetAudioClip("Firemagic_aim_loop");
    }
    /// <summary>
    /// The highest reached threshold wins; each fetch adds one to index, which BreakCharacter and a
    /// flagged release clear.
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

    public override void BreakCharacter() {
        isApply = false;
        if (audio.enabled) {
            timer = 0;
            audio.enabled = false;
        }
        if (effect != null) {
            GenericityPool<Effect>.SaveGameObject(effect);
            effect = null;
        }
        index = 0;
        isbreak = false;
        effectIndex = 1;
        storageIndex = 0;
    }
}
