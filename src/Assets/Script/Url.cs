/*
 * String constants for resource paths, effect and skill names, sound clip names, UI object names
 * and talent identifiers, split into five classes that hold only const fields. Nothing here runs;
 * other code reads the values through the class name, such as Url.heroUrl or Sound.fire.
 */
using UnityEngine;

/// <summary>
/// Paths are written with forward slashes and no file extension, the same form as the
/// Resources.Load path in MapManager.
/// </summary>
public class Url
{
    //scene
    public const string sceneForest = "Scene/Forest";
    public const string UiEffect = "Effect/UI_eff";
    public const string UI_sprite = "Effect/UI_sprite";

    //hero
    public const string heroUrl = "Hero/";
    /// <summary>
    /// heroUrl and heroEffect end with a slash while the other folders here do not. A name joined
    /// to them needs no extra separator, but one joined to buffUrl does.
    /// </summary>
    public const string heroEffect = "Effect/Bullet/";
    public const string heroSkill = "Effect/Skills/";
    /// <summary>
    /// buffUrl and buff point to different folders: Effect/Buff and Effect/Skills/Buff.
    /// </summary>
    public const string buffUrl = "Effect/Buff";
    public const string skillFolder = "Effect/Skills/Talent";
    public const string buff = "Effect/Skills/Buff";

    //reward
    public const string reward = "Reward";


    //enemy
    public const string enemyEffect = "Effect/Monster";
    /// <summary>
    /// enemyBombEffect is a subfolder of enemyEffect.
    /// </summary>
    public const string enemyBombEffect = "Effect/Monster/Bomb";
    public const string SceneAssist = "Scene/Assist";


    public const string DataFolder = "GameData/GameLogic/";
    /// <summary>
    /// Differs from DataFolder only by its leading slash.
    /// </summary>
    public const string iosDataFolder = "/GameData/GameLogic/"; // ios持久化数据路径
    public const string HeadPic = "CameraRoom/HeadPic";


    //uiItem
    public const string uiItem = "UIPanel/UIItem";
}
/// <summary>
/// Skill and effect object names; qigongskill ends in an underscore, unlike the others.
/// </summary>
public class SkillName
{
    //revolver
    public const string revolverLock = "cowboy_lock";
    public const string revolverUnLock = "cowboy_unlock";

    //sniperGirl
    public const string sniperParcloseSkill = "Skill_SniperGirl";


    //ninjiaReflect
    public const string ninjiaReflectSkill = "Ninjia_Skill_Parry";
    public const string ninjiaReflectHitSkill = "Ninjia_Skill_Parry_crash";
    public const string qigongskill = "Qigong_skill_";
    public const string changeHeroSkill = "Skill_ChangeHeroEff";
}
/// <summary>
/// Sound clip names; towerMove is a full name, while the generic entries from die to skilltalk all
/// begin with an underscore.
/// </summary>
public class Sound
{
    public const string towerMove = "towerMove_rock01";
    public const string die = "_die";
    public const string fire = "_fire";
    public const string headHit = "_headhit";
    public const string bodyHit = "_bodyhit";
    public const string bulletHit = "_bullethit";
    public const string rockHit = "_rockhit";
    public const string reload = "_reload";
    public const string skilltalk = "_skill";


    //Revolverplayer
    public const string revolverSkillSound = "Revolver_skill02";
    //BazookaPlayer
    public const string bazookaBomFly = "Bazooka_bomfly";
    public const string bazookaSkillSound = "Bazooka_skill";

    //SniperGirlPlayer
    public const string sniperSkillSound = "Sniper_skill";
    /// <summary>
    /// Same identifier as SkillName.sniperParcloseSkill but a different value, so the class name
    /// decides which one is read.
    /// </summary>
    public const string sniperParcloseSkill = "Sniper_skillhit";

    //NinjiaReflectPlayer
    public const string ninjiaReflectSkillSound = "Ninjia_skill";
    public const string ninjiaReflectSkillHitSound = "Ninjia_skillhit";
    public const string ninjiaReflectSkillStartSound = "Ninjia_skilltalk";

    //FireMagicianPlayer
    public const string fireMagicAim = "Firemagic_aim_loop";
    public const string fireMagicBomS = "Firemagic_bom_s";
    public const string fireMagicBomM = "Firemagic_bom_m";
    public const string fireMagicBomL = "Firemagic_bom_l";
    public const string fireMagicDot = "Firemagic_dot";


    //BowmanPlayer
    public const string bowmanAim = "Bowman_fireon";
    public const string bowmanHit = "Bowman_hit";
    public const string bowmanSkillSound = "Bowman_skill";

    //PolicePlayer
    public const string policeSkill = "Police_skill";

    //BlackmanPlayer
    public const string blackmanCreateBullet = "Blackman_hit0";
    public const string blackmanFireReady = "Blackman_fireReady";
    public const string blackmanSkill = "Blackman_Skill";
    public const string blackmanSkillHit = "Blackman_skillhit";

    //ClownPlayer
    public const string clownHit = "Clown_hit";
    public const string clownDebuff = "Clown_debuff";
    public const string clownDebuffHit = "Clown_debuffHit";

    //QigongPlayer
    public const string qigongHit = "Qigong_hit";
    public const string qigongCharging = "Qigong_Spiral_Charging";
    public const string qigongSkillPunch = "Qigong_skillpunch";
    public const string qigongSkillOverPunch = "Qigong_skilloverpunch";
    public const string qigongSkillOverHit = "Qigong_skilloverhit";
    public const string qigongSkillMove = "Qigong_skillMove";

    //Skill auido
    public const string skillBegin = "skill_begin";
    /// <summary>
    /// skillOn and skillOff hold different values from btnOn and btnOff further down (skill_on and
    /// btn_on).
    /// </summary>
    public const string skillOn = "skill_on";
    public const string skillOff = "skill_off";
    public const string focusEnergy = "focusEnergy";

    //UI Sound
    //btn select
    public const string selectBtn = "commonBtn";
    //yes btn
    public const string yesBtn = "yesBtn";
    //no btn
    public const string noBtn = "noBtn01";
    //change hero effect
    public const string changeHeroEff = "3v3changeHeroEff";

    //BoothUi Btn
    public const string boothBtn = "basic_button";
    //on
    public const string btnOn = "btn_on";
    //off
    public const string btnOff = "btn_off";


    //玩家分数增加
    public const string addGold = "goldAdd";
    //玩家体力增加
    public const string hpAdd = "hpAdd";
    //体力箱子被击中
    public const string hpBoxHit = "hpBoxHit";
    //炸弹箱子被击中
    public const string bomBoxHit = "bomBoxHit";

    //玩家增益
    public const string buffBorn = "buff_born_";
    //玩家减益
    public const string buffHit = "buff_hit_";
}
/// <summary>
/// Each value is spelled exactly like its identifier.
/// </summary>
public class UIName
{
    public const string Btn1Player = "Btn1Player";
    public const string Btn2Player = "Btn2Player";

    public const string ProgressBar_in = "ProgressBar_in";

    public const string BtnRightUp = "BtnRightUp";
    public const string BtnRightDown = "BtnRightDown";

    public const string BtnLeftUp = "BtnLeftUp";
    public const string BtnLeftDown = "BtnLeftDown";
    //Ready
    public const string BtnReadyLeft = "BtnReadyLeft";
    public const string BtnReadyRight = "BtnReadyRight";
    public const string Ready_on = "Ready_on";
    public const string Ready_out = "Ready_out";
    
}
/// <summary>
/// Each value is its identifier with the first letter capitalized, such as magicBullet holding
/// MagicBullet.
/// </summary>
public class TalentName
{ 
    public const string magicBullet = "MagicBullet";
    public const string hawkeye = "Hawkeye";
    public const string nerve = "Nerve";
    public const string vampire = "Vampire";
    public const string thrift = "Thrift";
    public const string refit = "Refit";
    public const string epinephrine = "Epinephrine";
    public const string blind = "Blind";
    public const string hothead = "Hothead";
    public const string lastResort = "LastResort";
    public const string strongWill = "StrongWill";
    public const string surgeon = "Surgeon";
    public const string peopleOfGod = "PeopleOfGod";
    public const string followUp = "FollowUp";
    public const string drift = "Drift";
}
