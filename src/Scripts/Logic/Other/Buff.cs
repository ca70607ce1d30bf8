/*
 * Runs a particle-based buff object that is attached to a parent transform by one of two Init
 * overloads, and turns a pickup into pooled visual effects and sounds. When the buff is set up
 * with a network tower buff, Update asks TowerManager to delete it once its lifetime has passed
 * since Start. A pickup either deletes the buff at once with a hit sound, or, as a coroutine,
 * deletes it, shows an acquire effect, waits, and then spawns the level-specific buff effect.
 */
using System.Collections;
using UnityEngine;

public class Buff : MonoBehaviour
{
    private ParticleSystem particle;
    private int level;
    private PVPServer.share.Logic.NetTowerBuff towerBuff;

    public BuffType buffType { get; private set; }
    public int id { get; private set; }
    public int pos { get; private set; }

    void Awake()
    {
        particle = GetComponent<ParticleSystem>();
    }

    /// <summary>
    /// With a null towerbuff, level and id keep their earlier values and Update never expires the
    /// buff.
    /// </summary>
    public void Init(Transform parent, BuffType buffType, PVPServer.share.Logic.NetTowerBuff towerbuff = null)
    {
        if (transform.parent != parent)
        {
            transform.SetParent(parent);
        }
        particle.Play();
        this.buffType = buffType;
        if (towerbuff != null)
        {
            this.level = towerbuff.Level;
            this.id = towerbuff.ID;
        }
        this.towerBuff = towerbuff;
    }

    public void Init(Transform parent, BuffType buffType, int level, int id)
    {
        if (transform.parent != parent)
        {
            transform.SetParent(parent);
        }
        particle.Play();
        this.buffType = buffType;
        this.level = level;
        this.id = id;
    }

    void Update()
    {
        if (towerBuff == null)
            return;
        // For example, with Start ten seconds ago and LifeTime 10, the difference reaches 10 and
        // deletion is requested.
        if ((Define.XTime.Now - towerBuff.Start).TotalSeconds >= towerBuff.LifeTime)
        {
            TowerManager.Instance.DeleteTowerBuff(id);
        } 
    }

    /// <summary>
    /// 立刻销毁此buff
    /// </summary>
    public void AddBuffAndDestroy(ShootBehaviour sb)
    {
        TowerManager.Instance.DeleteTowerBuff(id);
        SoundManager.instance.Play("buff_hit_" + buffType);
    }

    /// <summary>
    /// 延时生成buff效果
    /// </summary>
    public IEnumerator GenerateBuffEffect(ShootBehaviour sb, float delay = 0.5f, float lifeTime = 0f)
    {
        TowerManager.Instance.DeleteTowerBuff(id);
        GenerateAcquireBuffEffect(buffType);//播放拾取图片
        yield return new WaitForSeconds(delay);
        GenerateBuffEffect(sb, buffType, level, lifeTime);
    }

    /// <summary>
    /// 生成一个buff
    /// </summary>
    /// <param name="lifeTime">持续时间</param>
    private void GenerateBuffEffect(ShootBehaviour sb, BuffType buffType, int level, float lifeTime = 0f)
    {
        // The x position is 9.5 times sb.playerNormal, so a playerNormal of -1 places the effect
        // at x -9.5.
        Effect go = GenericityPool<Effect>.GetGameObject("Effect/Buff", "Tower_Buff_" + buffType + "_" + level, new Vector3(9.5f * sb.playerNormal, -2f, 0f), Quaternion.Euler(-90f, 0f, 0f));
        // A lifeTime of 0 keeps the effect playing; any other value ends it after that many
        // seconds.
        if (lifeTime == 0f)
            go.PlayAndDontDestroy();
        else
            go.Play(null, lifeTime);
        // Types other than Atk, Aim or value 0 leave s null, and concatenation then plays
        // "buff_born_" with nothing appended.
        string s = null;
        if (buffType == BuffType.Atk || buffType == BuffType.Aim)
            s = "atkAim";
        else if (buffType == 0)
            s = "hpMp";
        SoundManager.instance.Play("buff_born_" + s);
    }

    /// <summary>
    /// buff获取
    /// </summary>
    private void GenerateAcquireBuffEffect(BuffType buffType)
    {
        Debug.Log(buffType);
        Effect go = GenericityPool<Effect>.GetGameObject("Effect/Buff", "Tower_Buff_Acquire_Tbuff_" + buffType, Vector3.zero, Quaternion.identity);
        go.Play(null, 2f);
        SoundManager.instance.Play("buff_hit_" + buffType);
    }
}
