using UnityEngine;

public class VampiresKissGenius:Genius
{
    public override void Excute()
    {
        print("I am VampiresKissGenius");
    }

    public override void OnUpdate()
    {
    }
}

public class GeniusSystem : MonoBehaviour {

	// Use this for initialization
	void Start ()
    {
        Genius talent = new VampiresKissGenius();
        talent.level = 0;
        
        talent.Excute();
	}
	
	// Update is called once per frame
	void Update () 
    {
		
	}
}
