// Missing from the first commit: the heroes the two players picked on the local pick screen (MainSceneUI), handed to the battle.
public static class RoleEnd
{
    public static IHeroType leftHero;
    public static IHeroType rightHero;
}
