// Missing from the first commit: RoleState, what a tower's hero is doing (State.Current): idle, aiming,
// or in the after-shake of a shot.
namespace PVPServer.share.Logic
{
    public enum RoleState
    {
        Idle,
        Aimming,
        AfterShake
    }
}
