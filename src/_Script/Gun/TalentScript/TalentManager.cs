/*
 * Turns talent records into talent objects and loads those records from JSON data. AddTalent picks
 * the TalentBase subclass from the name inside the ID. Both LoadTalentData overloads build the ID
 * string in the same form it is parsed: Talent_, then the name, an underscore and the level.
 */
using System;
using System.Collections.Generic;

public class TalentManager : Singleton<TalentManager>
{
    public TalentBase AddTalent(ShootBehaviour sb, Talent talent)
    {
        TalentBase talentBase = null;

        // The name starts after the first underscore, and its length is the ID length minus 9: the
        // seven characters of Talent_ plus a two-character _level suffix. Talent_Hawkeye_1 has
        // length 16, so 7 characters from index 7 give Hawkeye. A two-digit level would leave a
        // trailing underscore and fall to the default.
        switch (talent.ID.Substring(talent.ID.IndexOf("_") + 1, talent.ID.Length - 9))
        {
            case "MagicBullet":
                talentBase = new MagicBulletTalent(sb, talent);
                break;

            case "Hawkeye":
                talentBase = new HawkeyeTalent(sb, talent);
                break;

            case "Nerve":
                talentBase = new NerveTalent(sb, talent);
                break;

            case "Thrift":
                talentBase = new ThriftTalent(sb, talent);
                break;

            case "Refit":
                talentBase = new RefitTalent(sb, talent);
                break;

            case "Epinephrine":
                talentBase = new EpinephrineTalent(sb, talent);
                break;

            case "Blind":
                talentBase = new BlindTalent(sb, talent);
                break;

            case "Hothead":
                talentBase = new HotheadTalent(sb, talent);
                break;

            case "LastResort":
                talentBase = new LastResortTalent(sb, talent);
                break;

            case "StrongWill":
                talentBase = new StrongWillTalent(sb, talent);
                break;

            case "Vampire":
                talentBase = new VampireTalent(sb, talent);
                break;

            case "Surgeon":
                talentBase = new SurgeonTalent(sb, talent);
                break;

            case "PeopleOfGod":
                talentBase = new PeopleOfGodTalent(sb, talent);
                break;

            case "FollowUp":
                talentBase = new FollowUpTalent(sb, talent);
                break;

            case "Drift":
                talentBase = new DriftTalent(sb, talent);
                break;

            default:
                // An unrecognised name throws instead of returning null.
                throw new Exception("not found talent");
        }
        return talentBase;
    }

    public Talent[] LoadTalentData(params string[] talent)
    {
        Talent[] talents = new Talent[talent.Length];
        for (int i = 0; i < talent.Length; i++)
        {
            // Each slot is filled through the ref argument; callers pass the name and level
            // already joined, such as Hawkeye_1.
            Singleton<JsonDateManager>.Instance.GetInfo(ref talents[i], Singleton<JsonDateManager>.Instance.TalentInfo, "ID", "Talent_" + talent[i]);
        }
        return talents;
    }

    public Talent[] LoadTalentData(List<Define.SingleRole.Talent> talent)
    {
        Talent[] talents = new Talent[talent.Count];

        for (int i = 0; i < talent.Count; i++)
        {
            // Same lookup, with the ID built from the role talent's Name and Level.
            Singleton<JsonDateManager>.Instance.GetInfo(ref talents[i], Singleton<JsonDateManager>.Instance.TalentInfo, "ID", "Talent_" + talent[i].Name + "_" + talent[i].Level);
        }
        return talents;
    }
}
