// Missing from the first commit: AimAction, whether a hero has an aiming animation (each *Hero sets it).
public enum AimAction
{
    HaveAction,
    NoAction
}
