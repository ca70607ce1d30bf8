// Missing from the first commit: AimType, whether the player aims by hand or lets the hero aim (ShootBehaviour,
// PlayerShoot switches between them).
public enum AimType
{
    Manual,
    Auto
}
