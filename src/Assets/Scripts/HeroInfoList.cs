// Missing from the first commit: the heroes chosen for the next match, as HeroListInfo hands them on.
using System.Collections.Generic;
using Define;

public class HeroInfoList
{
    public List<HeroInfo> heroInfoList;

    public HeroInfoList()
    {
        heroInfoList = new List<HeroInfo>();
    }
}
