// The enums that Const.cs and the rest of the game name but that no file of the first commit holds; the members
// are the ones the scripts use.
using ProtoBuf;

/// <summary>
/// Members take implicit values from 0 in order, Revolver 0 to Police 9, so a stored number maps to
/// a hero by position; inserting or reordering members changes which hero a number means.
/// </summary>
public enum HeroType
{
    Revolver,
    Sniper,
    Bazooka,
    Ninjia,
    Firemagic,
    Qigong,
    Clown,
    Bowman,
    Blackman,
    Police
}

/// <summary>
/// Implicit values run from HeadHit 0 to LimitKill 6.
/// </summary>
public enum BonesType
{
    HeadHit,
    MoveHit,
    MoveHeadHit,
    MuiltHit,
    MuiltHeadHit,
    SkillKill,
    LimitKill
}

public enum BulletHit
{
}

public enum ServerState
{
}

public enum ServerType
{
}

public enum GameResult
{
}

public enum BattleType
{
}

/// <summary>
/// Tbuff_Aim is 0, Tbuff_Atk 1 and Tbuff_Heal 2.
/// </summary>
public enum EffShowType
{
    Tbuff_Aim,
    Tbuff_Atk,
    Tbuff_Heal
}

/// <summary>
/// Seven values, from Head 0 to OutBox 6.
/// </summary>
public enum HitBody
{
    Head,
    Body,
    Bullet,
    Tower,
    TowerBuff,
    Ground,
    OutBox
}

/// <summary>
/// The first seven names and values match Define.PropKind, GOLDCOIN 0 through TITLE 6, so a cast
/// between the two keeps those meanings; PROP, value 7, has no match in PropKind.
/// </summary>
public enum PropType
{
    GOLDCOIN,
    ENERGY,
    HERO,
    SKIN,
    WEAPON,
    TOWER,
    TITLE,
    PROP
}

namespace Define
{
    /// <summary>
    /// Marked for protobuf-net, which writes an enum as its integer value, so member order fixes
    /// what is sent. LOGIN_RESPONSE_SUCCESS is 0, REGISTER_RESPONSE is 10, and
    /// PVE_UP_TECHNOLOGY_NOT_EXSIT, the last of 56, is 55.
    /// </summary>
    [ProtoContract]
    public enum ResponseCode
    {
        LOGIN_RESPONSE_SUCCESS,
        LOGIN_RESPONSE_UNKONW_ERROR,
        LOGIN_RESPONSE_ACCOUNT_LOGIN,
        LOGIN_RESPONSE_ACCOUNT_UNLOGIN,
        LOGIN_RESPONSE_ACCOUNT_ERROR,
        LOGIN_RESPONSE_ACCOUNT_EXIST,
        LOGIN_RESPONSE_ACCOUNT_ILLEGAL,
        LOGIN_RESPONSE_PASSWORD_ERROR,
        LOGIN_RESPONSE_PASSWORD_ILLEGAL,
        LOGIN_RESPONSE_NOPOWER,
        REGISTER_RESPONSE,
        MANAGER_RESPONSE,
        MATCHRESPONSE,
        PAY_RESPONSE,
        GAMECONTROL_RESPONSE_UNKNOW,
        GAMECONTROL_RESPONSE_DATAILLEGAL,
        GAMECONTROL_RESPONSE_RENAME,
        GAMECONTROL_RESPONSE_RENAME_ILLEGAL,
        GAMECONTROL_RESPONSE_INIT_USER,
        GAMECONTROL_RESPONSE_INIT_USER_NOT_NEW_PLAYER,
        GAMECONTROL_RESPONSE_BUY_THINGS,
        GAMECONTROL_RESPONSE_FIGHTCONFIG,
        GAMECONTROL_RESPONSE_FIGHTCONFIG_FAILED,
        GAMECONTROL_RESPONSE_HEROCONFIG,
        GAMECONTROL_RESPONSE_HEROCONFIG_FAILED,
        GAMECONTROL_RESPONSE_SETTITLE,
        GAMECONTROL_RESPONSE_SETTITLE_FAILED,
        GAMECONTROL_RESPONSE_RANK,
        GAMECONTROL_RESPONSE_RANK_LOST,
        GAMECONTROL_RESPONSE_BOXFRESH,
        GAMECONTROL_RESPONSE_BOXFRESH_FAILED,
        GAMECONTROL_RESPONSE_ACHIEVEMENT,
        GAMECONTROL_RESPONSE_ACHIEVEMENT_FINISHED,
        GAMECONTROL_RESPONSE_ACHIEVEMENT_UNFINISHED,
        ACHIEVEMENT_RESPONSE,
        AD_RESPONSE,
        BOX_RESPONSE,
        BOX_RESPONSE_NOT_EXIST,
        TIME_NOT_FINISHED,
        BUSINESS_SUCCESS,
        FRESH_SUCCESS,
        GOLDCOIN_NOT_ENOUGHT,
        REWARDROTE_RESPONSE,
        WEAPON_EXP_FULL,
        WEAPON_NOT_EXIST,
        WEAPON_SELL,
        WEAPON_UPDATE,
        PVE_SUCCESS_ENTER,
        PVE_LEVEL_CANT_ACTIVE,
        PVE_LEVEL_NOT_ACTIVE,
        PVE_LEVEL_NOT_ENOUGH_ENERGY,
        PVE_SETTLEMENT_SUCCESS,
        PVE_SETTLEMENT_DATA_EXCEPTION,
        PVE_UP_TECHNOLOGY_SUCCESS,
        PVE_UP_TECHNOLOGY_MAX,
        PVE_UP_TECHNOLOGY_NOT_EXSIT
    }

    /// <summary>
    /// Also marked for protobuf-net; READY is 0 and RANK is 8.
    /// </summary>
    [ProtoContract]
    public enum ControlState
    {
        READY,
        RENAME,
        INIT_USER,
        ADDHONOR,
        BUY_THINGS,
        FIGHTCONFIG,
        HEROCONFIG,
        SETTITLE,
        RANK
    }

    /// <summary>
    /// Like the other plain enums below, values run from 0 in declared order, START 0 to ADOPEN 3.
    /// </summary>
    public enum BoxControlState
    {
        START,
        TIMEOPEN,
        GOLDOPEN,
        ADOPEN
    }

    public enum BoxStyle
    {
        FREEBOX,
        FIGHTBOX,
        WINBOX,
        FAMEBOX,
        SUPERBOX
    }

    public enum BoxQuality
    {
        ORDINARY,
        NORMAL,
        GENERAL,
        EXCELLENT
    }

    public enum PropKind
    {
        GOLDCOIN,
        ENERGY,
        HERO,
        SKIN,
        WEAPON,
        TOWER,
        TITLE
    }

    public enum ShopCode
    {
        BUY,
        FRESH,
        GOLDFRESH,
        ADFRESH
    }

    public enum Page
    {
        SHOP,
        SUPPLYPAGE
    }

    public enum WeaponState
    {
        UPRANK,
        SELL
    }
}

namespace Define.Buff
{
    // Flags: a sub-buff's trigger is read from words such as "After Start" or "Periodic ed" joined by |
    // (SubBuffData), and Override.ToStrings takes After and ed back out.
    [System.Flags]
    public enum BuffTriggle
    {
        /// <summary>
        /// Each member is a distinct bit, so combined triggers add up: After|Start is 3 and
        /// Periodic|ed is 12, and a test such as (value &amp; After) != 0 picks one bit out of a
        /// combination.
        /// </summary>
        Start = 1,
        After = 2,
        ed = 4,
        Periodic = 8,
        EtenalPeriodic = 16,
        Remove = 32,
        Destroy = 64,
        TimeOut = 128
    }

    /// <summary>
    /// Add is 0 and RefreshtoMax is 4.
    /// </summary>
    public enum BuffCompete
    {
        Add,
        Cancel,
        Indie,
        Refresh,
        RefreshtoMax
    }

    public enum ParamMethod
    {
        Params,
        BeforeAdd,
        AfterAdd
    }

    public enum Condition
    {
    }

    /// <summary>
    /// Null is 0, so an unset or default BuffReference reads as Null.
    /// </summary>
    public enum BuffReference
    {
        Null,
        Atk,
        BaseAtk,
        Bullet,
        ByCreate,
        Count,
        Dmg,
        HP,
        Heal,
        LostHPPercent,
        MP,
        MaxHP,
        MaxMP,
        NormalizeCount,
        OverDmg,
        OverHeal,
        PeriodicJump,
        RealDmg,
        ShieldDmg,
        Time,
        TimeLeft,
        TimeLeft_P,
        Time_P
    }

    /// <summary>
    /// Not a flags enum: values run 0 to 9 in order, so one value cannot hold two effects joined by
    /// OR.
    /// </summary>
    public enum BuffEffect
    {
        Absorb,
        Assist,
        Break,
        Disarm,
        Immortal,
        Invincible,
        Lock,
        Silence,
        Stop,
        Stun
    }

    public enum BuffTarget
    {
    }
}
