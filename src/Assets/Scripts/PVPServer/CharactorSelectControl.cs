/*
 * Moves the object up or down by offsetY units from keyboard input.
 */
using UnityEngine;

public class CharactorSelectControl : MonoBehaviour
{

    public Vector3 oriScale;
    private Vector3 lastPos;
    public float speed = 10.0f;
    public float a = 1.0f;
    private float offsetY = 2.0f;

    void Start()
    {
        lastPos = transform.position;
        oriScale = gameObject.transform.localScale;
    }

    // Update is called once per frame
    void Update()
    {
        // Arrow keys move once per press, while W (up) and D (down) move on every frame they are
        // held.
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            transform.position = transform.position + new Vector3(0, offsetY, 0);
        }
        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            transform.position = transform.position + new Vector3(0, -offsetY, 0);
        }
        if (Input.GetKey(KeyCode.W))
        {
            transform.position = transform.position + new Vector3(0, offsetY, 0);

        }
        if (Input.GetKey(KeyCode.D))
        {
            transform.position = transform.position + new Vector3(0, -offsetY, 0);
        }
    }

}
