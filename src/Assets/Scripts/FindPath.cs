/*
 * Logs the full hierarchy path of the object this component sits on when it starts. The path is
 * built by walking up the parents and putting each name in front.
 */
using UnityEngine;

public class FindPath : MonoBehaviour {
    public GameObject OBJ;
    void Start () {
        OBJ = gameObject;
        Debug.Log(path());
	}

private void FixedUpdate()
    {
    }
    /// <summary>
    /// Uses `OBJ` as the cursor and leaves it null, so a second call returns an empty string. The
    /// result ends with a slash, for example "Canvas/Panel/".
    /// </summary>
    public string path()
    {
        string str = string.Empty;
        while(OBJ!=null)
        {
            str = OBJ.name + "/" + str;
            if (OBJ.transform.parent != null) OBJ = OBJ.transform.parent.gameObject;
            else OBJ = null;
        }
        return str;
    }
}
