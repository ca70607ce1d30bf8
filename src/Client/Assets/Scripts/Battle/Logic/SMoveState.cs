// Missing from the first commit: SMoveState, how a tower moves (Tower.State): pushed up, sliding on
// after the push (slowing down), or stopped.
public enum SMoveState
{
    Move,
    Slide,
    Stop
}
