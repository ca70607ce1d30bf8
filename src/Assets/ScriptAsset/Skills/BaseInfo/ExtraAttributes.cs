// Missing from the first commit: ExtraAttributes, what the weapon, skin, talents and skills add to a hero in a
// battle (ShootBehaviour.extraAttributes, new for each hero): damage and bullet speed added, the damage
// multiplier, the speeds of the reload, fire and hit animations, and the percent chance that moving costs no
// energy.
public class ExtraAttributes
{
    public float addDamage = 0;
    public float mulDamage = 1;
    public float reloadSpeed = 1;
    public float reloadTempSpeed = 1;
    public float addBulletSpeed = 0;
    public float fireSpeed = 1;
    public float hitSpeed = 1;
    public float notConsumeMoveEnergyRate = 0;
}
