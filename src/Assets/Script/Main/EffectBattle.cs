// Missing from the first commit: the battle part of Effect, the hooks by which a bullet (GetThisBullet, on its
// hit effects; SetProperty, the damage a Bazooka blast carries) and a skill (GetPlayer) tell an effect who made
// it; the plain effect ignores them. Apart from
// Effect.cs so that Effect builds before Bullet and ShootBehaviour do.
public partial class Effect
{
    public virtual void GetThisBullet(Bullet bullet)
    {
    }

    public virtual void GetPlayer(ShootBehaviour ps)
    {
    }

    public virtual void SetProperty(int[] damage)
    {
    }
}
