/*
 * Plays the Blackman fire-ready sound whenever the animator enters this state.
 */
using UnityEngine;

public class BlackmanFireReady : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        SoundManager.instance.Play("Blackman_fireReady");
    }
}
