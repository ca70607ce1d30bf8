// Missing from the first commit: Effect, a particle effect prefab (Resources "Effect/...") taken from and given
// back to GenericityPool<Effect>: Play hangs it under a transform (or leaves it in the world for null) and plays
// its particles; Play gives it back to the pool when they are done (after the given time, or at the end of a
// particle system that doesn't loop), PlayAndDontDestroy keeps it until Destroy is called.
using UnityEngine;

public partial class Effect : MonoBehaviour
{
    private ParticleSystem ps;

    public ParticleSystem Ps
    {
        get
        {
            if (ps == null)
            {
                ps = GetComponentInChildren<ParticleSystem>();
            }
            return ps;
        }
    }

    public void Play()
    {
        Play(null);
    }

    public virtual void Play(Transform parent)
    {
        PlayAndDontDestroy(parent);
        if (Ps == null)
        {
            Invoke("Destroy", 0);
        }
        else if (!Ps.main.loop)
        {
            Invoke("Destroy", Ps.main.duration);
        }
    }

    public virtual void Play(Transform parent, float time)
    {
        PlayAndDontDestroy(parent);
        Invoke("Destroy", time);
    }

    public void PlayAndDontDestroy()
    {
        PlayAndDontDestroy(null);
    }

    public void PlayAndDontDestroy(Transform parent)
    {
        transform.SetParent(parent);
        if (Ps != null)
        {
            Ps.Play();
        }
    }

    public virtual void Destroy()
    {
        CancelInvoke("Destroy");
        if (gameObject.activeSelf)
        {
            GenericityPool<Effect>.SaveGameObject(this);
        }
    }
}
