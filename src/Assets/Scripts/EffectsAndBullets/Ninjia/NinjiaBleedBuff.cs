// Missing from the first commit: the bleed a Ninjia hit leaves on a hero (BuffTime seconds, BuffValue damage a second), written like FiremagicFiringBuff.
using System.Collections;
using UnityEngine;

/// <summary>
/// 忍者流血buff脚本
/// </summary>
public class NinjiaBleedBuff : MonoBehaviour
{
    float num;
    float currentNum;
    float invertal;
    ShootBehaviour Sb;
    float buffValue;
    bool isEnable = true;

    void Start()
    {
        InvokeRepeating("Execute", invertal, invertal);
    }

    public void Init(NinjiaCharacter nc)
    {
        buffValue = nc.buffValue;
        invertal = 1;
        num = Mathf.Max(1, nc.buffTime);
        Sb = GetComponent<ShootBehaviour>();
    }

    void Execute()
    {
        if (!gameObject.activeSelf || !isEnable)
        {
            return;
        }
        currentNum++;
        Sb.TakeDamageFromDeBuff(buffValue, 1);
        if (currentNum >= num || Sb.currnetHp <= 0)
        {
            StartCoroutine(Destroy());
        }
    }

    IEnumerator Destroy()
    {
        isEnable = false;
        yield return new WaitForSeconds(1f);
        Destroy(this);
    }
}
