/*
 * Runs the sniper's charge-up aim. While the shoot slider is full, a timer climbs toward maxTime,
 * the aim line grows, and a charge effect appears at two thresholds: half of maxTime, then 0.1
 * seconds before maxTime. ApplyCharacter is called repeatedly and hands over to SavingsEffectShow
 * whenever no effect is active. Releasing the slider, or calling BreakCharacter, restores the line
 * scale, indices and pooled effect.
 */
using UnityEngine;

public class SniperCharacter : HeroCharacter
{
    private int storageIndex;

    private Transform line;

    public float timer;
    public float maxTime;

    public float addDamage;

    private Vector3 local;
    private int effectIndex;
    private float[] aimTime;
    private Effect effect;
    public SniperCharacter(ShootBehaviour sb)
        : base(sb)
    {
        timer = 0;

        line = shootBehaviour.aimLine.transform;

        maxTime = Data.WeaponInfo.AimLineMaxAsTime;

        addDamage = Data.BulletInfo.BulletBodyDmgAS;

        local = new Vector2(Data.WeaponInfo.AimLineASX, Data.WeaponInfo.AimLineASY);

        // Charge thresholds; for example, maxTime 2 gives {1, 1.9}.
        aimTime = new float[] { (maxTime / 2), (maxTime - 0.1f) };

        effectIndex = 0;
    }
    public override void ApplyCharacter()
    {
        // With the slider not full and the timer at zero, there is nothing to reset.
        if (shootBehaviour.slider != 1 && timer == 0f)
            return;
        if (shootBehaviour.slider == 1)
        {
            if (!isApply)
                isApply = true;
            if (moveBehaviour.playerOperationPanel)
            {
                moveBehaviour.playerOperationPanel.OpenStorageShow(shootBehaviour.isEnable);
                // The bar shows progress within the current segment; with thresholds {1, 1.9} and
                // storageIndex 1, a timer of 1.45 gives 0.45 / 0.9 = 0.5.
                float a = storageIndex > 0 ? (timer - aimTime[storageIndex - 1]) : timer;
                float b = storageIndex > 0 ? (aimTime[storageIndex] - aimTime[storageIndex - 1]) : aimTime[storageIndex];
                moveBehaviour.playerOperationPanel.SetStorageShow(storageIndex, a / b, shootBehaviour.isEnable);
            }

            // Once past maxTime, the timer and line scale stop changing.
            if (timer <= maxTime)
            {
                if (GameController.connected)
                    timer = (float)(Define.XTime.Now - ((NetWorkingShoot)shootBehaviour).aim.AimStart).TotalSeconds;
                else
                    timer += Time.deltaTime;

                line.localScale += local * Time.deltaTime;
            }

            if (effect == null)
                SavingsEffectShow();
            else if (effectIndex < aimTime.Length && timer >= aimTime[effectIndex] - .1f)
            {
                GenericityPool<Effect>.SaveGameObject(effect);
                effect = null;
            }
        }
        else
        {
            line.localScale = new Vector3(Data.WeaponInfo.AimLineX, Data.WeaponInfo.AimLineY, 1);
            isApply = false;
            effectIndex = 0;
            storageIndex = 0;

            // The timer is cleared here only when isBreak is set; otherwise it keeps its value
            // after release.
            if (isBreak)
            {
                timer = 0f;
                isbreak = false;
            }

            if (effect != null)
            {
                GenericityPool<Effect>.SaveGameObject(effect);
                effect = null;
            }
        }
    }
    /// <summary>
    /// 蓄力特效以及Slider显示
    /// </summary>
    private void SavingsEffectShow()
    {
        // Fires at most once per threshold, because effectIndex advances afterward.
        if (effectIndex < aimTime.Length && timer >= aimTime[effectIndex])
        {
            // Clamped to the last segment: both thresholds leave storageIndex at 1.
            storageIndex = Mathf.Min(effectIndex + 1, aimTime.Length - 1);
            if (moveBehaviour.playerOperationPanel)
            {
                GenericityPool<Effect>.GetGameObject("Effect/UI_eff", "Aim_powerUp_Eff",
                    moveBehaviour.playerOperationPanel.storageShow.transform.position, Quaternion.identity).Play(null, 1f);
            }
            // The asset suffix follows the threshold, so FocusEnergy_01 is used first and
            // FocusEnergy_02 second.
            effect = GenericityPool<Effect>.GetGameObject("Effect/Skills/Buff", "FocusEnergy_0" + (effectIndex + 1),
                        shootBehaviour.skillPos.position + new Vector3(0, 0.3f, 0), Quaternion.identity);
            // Attaches the effect to skillPos so it follows the shooter.
            effect.PlayAndDontDestroy(shootBehaviour.skillPos);
            effect.transform.localScale = Vector3.one;
            SoundManager.instance.Play("focusEnergy");
            effectIndex++;
        }
    }
    public override void BreakCharacter()
    {
        line.localScale = new Vector3(Data.WeaponInfo.AimLineX, Data.WeaponInfo.AimLineY, 1);
        isApply = false;
        effectIndex = 0;
        storageIndex = 0;
        timer = 0f;
        isbreak = false;
        if (effect != null)
        {
            GenericityPool<Effect>.SaveGameObject(effect);
            effect = null;
        }
    }
}
