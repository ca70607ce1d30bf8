using UnityEngine;
using Object = UnityEngine.Object;
using System;


public class SkillInfo
{
    public string SI_Skill;//技能名字
    public int consume = 0;//技能消耗能量
    public float cd = 0;//技能CD时间
    public float param1 = 0;//技能参数1
    public float param2 = 0;//技能参数2
    public float param3 = 0;//技能参数3
    public float param4 = 0;//技能参数4
    public float param5 = 0;//技能参数5
    public float param6 = 0;//技能参数6
}
