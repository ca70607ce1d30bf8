/*
 * Holds the fixed introduction data for three playable characters, each with a name, a backstory
 * with weapon notes, and a skill text with its cost, all built in the CharactorMessage
 * constructor.
 */
using System.Collections.Generic;

//单个角色信息
public class CharactorIntroduce
{
    public string name { get; set; }//角色名字


    public string introduce { get; set; } //角色介绍

    public string skill { get; set; }     //角色技能

    public CharactorIntroduce(string name, string introduce, string skill)
    {
        this.name = name;
        this.introduce = introduce;
        this.skill = skill;
    }
}
//所有角色信息集合
public class CharactorMessage
{
    /// <summary>
    /// Filled in the constructor in a fixed order, so indices 0 to 2 match temp1 to temp3.
    /// </summary>
    public List<CharactorIntroduce> msgList = new List<CharactorIntroduce>();

    public CharactorMessage()
    {
        // The texts are literals, so changing a character means editing these strings.
        CharactorIntroduce temp1 = new CharactorIntroduce(
            "卖个雷",
            "看名字就知道，他之前是个军火贩子。后来破产只留下一把小左轮防身，至于这身行头。对，是地摊货！不过别小瞧了他的枪法！大家都说“这，很随缘~”。\n" +
                "武器：爷爷的左轮  特点：轻便而灵活！",
            "技能：决斗时刻    技能消耗：5点" +
            "\n发起决斗，强制所有人进入装弹时间，并在接下来的4.5秒内无法操控塔楼和回复能量，决斗期间胜利的一方将获得对方当前一半的能量点！");

        CharactorIntroduce temp2 = new CharactorIntroduce(
            "不拉灯",
            "没人知道他从什么地方搞来的如此老式的rpg作为武器，神奇的是他总能从裤裆里掏出炮弹！\n武器：老式RPG  特点：你懂的，炮弹是范围伤害！",
            "技能：分裂弹    技能消耗：6点" +
            "\n使下一发炮弹具备分裂为一炮三响的可怕能力。");

        CharactorIntroduce temp3 = new CharactorIntroduce(
            "紫百合",
            "神秘的紫百合传闻曾用自制的远程武器送过快递，据说，她没有失手过。\n武器：迷之狙击枪  特点：瞄准蓄力能额外增加伤害！",
            "技能：时之屏障    技能消耗：4点" +
            "\n下一发子弹命中的地方会生成一道持续4秒的屏障，据说屏障内的时间几乎要静止了，除了紫百合自己的子弹。");

        msgList.Add(temp1);
        msgList.Add(temp2);
        msgList.Add(temp3);
    }
}
