// Missing from the first commit: runs coroutines for code that is not a MonoBehaviour, on the behaviour that
// Init hands it (UIRoot, GameController).
using System.Collections;
using UnityEngine;

public class CoroutineManager : Singleton<CoroutineManager>
{
    private MonoBehaviour mono;

    public void Init(MonoBehaviour mono)
    {
        this.mono = mono;
    }

    public Coroutine StartCoroutine(IEnumerator routine)
    {
        return mono.StartCoroutine(routine);
    }
}
