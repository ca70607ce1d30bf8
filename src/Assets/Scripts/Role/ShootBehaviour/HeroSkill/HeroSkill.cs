/*
 * Base class for hero skills. The constructor keeps the shooter's skill-type talents, loads this
 * skill's SkillInfo row by name, copies its energy cost, and seeds the shared skill cooldown if
 * none is set yet. OnButtonClick runs the cast: talents and skin adjustments, sound, the offline
 * energy charge, a pause in energy recovery, the cast effect and the CD display. DestroyEffect
 * later removes that effect, resumes recovery and restarts the clock. Pause and ReStart save and
 * put back the stop-recover level, so Pause must come first.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class HeroSkill
{
    protected MoveBehaviour moveBehaviour;
    protected ShootBehaviour shootBehaviour;
    protected Effect useSkillEffect;
    protected List<TalentBase> talentList;
    protected string skillName;
    public int isTrigger = 0;
    public int consume;
    protected string sound;

    public bool continuousCasting; //莎弗是否可以重复放技能 解决技能测CD问题

    //isTrigger=0 没有触发技能
    //isTrigger=1 触发技能状态
    //isTrigger=2 通过Update判断自动释放技能

    /// <summary>
    /// 上次停止回能等级
    /// </summary>
    private int currentStopRecoverNum = 0;
    #region 虚函数
    public abstract void ApplySkill();
    public abstract bool IsTriggerSkill();
    public abstract void Reset();
    public abstract void BreakSkill();
    #endregion

    public abstract void GetBullet(Bullet bullet);

    public SkillInfo skillInfo = new SkillInfo();

    public HeroSkill(ShootBehaviour shootBehaviour, string _skillname)
    {
        skillName = _skillname;
        this.shootBehaviour = shootBehaviour;
        this.moveBehaviour = shootBehaviour.moveBehaviour;

        AddTalent(shootBehaviour);
        // Fills skillInfo from the row whose "SkillName" field equals skillName, so skillName has
        // to be assigned before this call.
        Singleton<JsonDateManager>.Instance.GetInfo<SkillInfo>(ref skillInfo, Singleton<JsonDateManager>.Instance.HeroSkillInfo, "SkillName", skillName);

        this.consume = skillInfo.consume;

        // The shared cooldown is written only while it is still zero, so any nonzero value already
        // on the move behaviour is kept.
        if (shootBehaviour.moveBehaviour.commonHeroSkillCD == 0)
        {
            shootBehaviour.moveBehaviour.commonHeroSkillCD = skillInfo.cd;
        }

    }

    public Define.Skill defineSkill { get; protected set; }

    protected SkillBtn skillCDImage { get { return shootBehaviour.moveBehaviour.skillButton; } }


    public void Pause()
    {
        currentStopRecoverNum = shootBehaviour.moveBehaviour.stopRecover;
    }
    public void ReStart()
    {
        shootBehaviour.moveBehaviour.SetStopRecoverEnergy(currentStopRecoverNum);
    }
    public virtual void OnButtonClick(Define.Skill skill)
    {
        defineSkill = skill;
        // Talents and the skin receive this skill and may change consume. Snapshotting it lets any
        // such change price this cast only; the value is put back below.
        int tempConsume = consume;
        ExecuteTalent();
        shootBehaviour.heroSkin.SkinPropertyApply(this);
        SoundManager.instance.Play(sound);
        // Energy is deducted locally only when not connected; when connected this method takes no
        // energy.
        if (!GameController.connected)
        {
            moveBehaviour.ConsumeEnergy(consume);
        }

        moveBehaviour.StopRecoverEnergy();
        PlayEffect();

        if (consume != tempConsume)
        {
            consume = tempConsume;
        }

        if (skillCDImage != null)
        {
            skillCDImage.SetCDActive(true);
            skillCDImage.SetCDValue(1);
        }
    }

    protected void PlayEffect()
    {
        // A new cast effect is created only when none is active, so repeated clicks do not stack
        // effects at skillPos.
        if (!useSkillEffect)
        {
            Debug.LogError(moveBehaviour.shootBehaviour.skillPos);
            useSkillEffect = GenericityPool<Effect>.GetGameObject("Effect/Skills/Talent", "Skill_Tanlent"
                                           , moveBehaviour.shootBehaviour.skillPos.position, Quaternion.identity);
            useSkillEffect.Play(moveBehaviour.shootBehaviour.skillPos);
        }
    }

    public virtual void DestroyEffect()
    {
        // Energy recovery restarts only if an effect was active, but StartClocking runs on every
        // call.
        if (useSkillEffect != null)
        {
            useSkillEffect.Destroy();
            useSkillEffect = null;
            moveBehaviour.StartRecoverEnergy();
        }
        shootBehaviour.moveBehaviour.StartClocking();
    }

    /// <summary>
    /// Unlike DestroyEffect, this does not restart recovery or clocking itself; it leaves the rest
    /// to the subclass's Reset.
    /// </summary>
    public virtual void Destroy()
    {
        if (useSkillEffect != null)
        {
            useSkillEffect.Destroy();
            useSkillEffect = null;
        }
        Reset();
    }

    protected void ExecuteTalent()
    {
        foreach (TalentBase talent in talentList)
        {
            // Runs each skill talent whose CanNotUseTalent returns true.
            if (talent.talentType == TalentType.Skill && talent.CanNotUseTalent()) talent.ExecuteTalent();
        }
    }

    private void AddTalent(ShootBehaviour sb)
    {
        // Keeps only TalentType.Skill entries from the shooter's list; ExecuteTalent filters by
        // type again.
        talentList = new List<TalentBase>();
        foreach (TalentBase com in sb.talentList)
        {
            if (com.talentType == TalentType.Skill)
            {
                talentList.Add(com);
            }
        }
    }
}
