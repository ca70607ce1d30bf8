/*
 * Plays the assigned clip through PlayOneShot, so repeated triggers overlap instead of restarting.
 */
using UnityEngine;

public class WinnerBronEffect : Effect
{
    public AudioClip clip;
    public AudioSource audioSource;

    public override void Play(Transform parent)
    {
        audioSource.PlayOneShot(clip);
    }
}
