/*
 * Abstract base that holds a level, declares two subclass hooks and offers a helper that logs to
 * the Unity console.
 */
using UnityEngine;

public abstract class Genius {

	public int level;
	public abstract void Excute();

	public abstract void OnUpdate();

	protected Genius()
	{
	}
	
	public void print (object message)
	{
		UnityEngine.Debug.Log (message);
	}

}
