/*
 * Spawns two vertical columns of character prefabs at scene start, one at x = 4 and one at x = -4,
 * and lets the player cycle each column through its slots with the keyboard. Start fills roleListR
 * and roleListL and records each slot height. Update polls keys each frame: arrows rotate the
 * right column and W/S the left. Each rotation reads the column's current heights into a shared
 * buffer, rotates them one place with wraparound, and writes them back. WorldToUIPoint maps a
 * world object onto a camera canvas.
 */
using System.Collections.Generic;
using UnityEngine;

public class MainSceneControl : MonoBehaviour {

    public GameObject spawnPoints;
    public Canvas canvas;
    [HideInInspector]
    public float[] posYsLeft;
    [HideInInspector]
    public float[] posYsRight;
    /// <summary>
    /// Top slot of each column; offset drops each later slot by 2 units.
    /// </summary>
    private Vector3 oriPosRight = new Vector3(4f, 4.3f, 19.6f);
    private Vector3 oriPosLeft = new Vector3(-4f, 4.3f, 19.6f);
    private Vector3 offset = new Vector3(0f, -2f, 0f);
    public float scaleMultiple = .8f;
    [SerializeField]
    private List<GameObject> roleResList = new List<GameObject>();
    private List<GameObject> roleListR = new List<GameObject>();
    private List<GameObject> roleListL = new List<GameObject>();

    private void Start() {
        GameObject obj = Resources.Load("Scene/Assist/CreatePoint") as GameObject;
        posYsLeft = new float[roleResList.Count];
        posYsRight = new float[roleResList.Count];
        int countB = 0;
        int countA = 0;
        foreach (var item in roleResList) {
            var role = Instantiate(item, Vector3.zero, Quaternion.Euler(0, 90, 0));
            // Negative z scale mirrors the right-hand copies relative to the left-hand ones.
            role.transform.localScale = new Vector3(1f, 1f, -1f) * scaleMultiple;
            // With three prefabs the slot heights are 4.3, 2.3 and 0.3.
            role.transform.position = oriPosRight + offset * (countA++);
            role.AddComponent<NullFunc>();
            // Each prefab needs a MeshRenderer on itself or a child, or this line throws.
            GameObject viewGo = role.GetComponentInChildren<MeshRenderer>().gameObject;
            viewGo.SetActive(false);
            posYsRight[countB++] = role.transform.position.y;
            // Instantiate adds "(Clone)" to the name, so the checks compare against clone names;
            // any other prefab keeps myName's default.
            if (role.name == "Cowboy_longHand_Tpose_01(Clone)") {
                role.GetComponent<NullFunc>().myName = "卖个雷";
            } else if (role.name == "BazookaDefault(Clone)") {
                role.GetComponent<NullFunc>().myName = "不拉灯";
            } else if (role.name == "SniperGirl_Tpose(Clone)") {
                role.GetComponent<NullFunc>().myName = "紫百合";
            }
            roleListR.Add(role);
        }
        // Counters restart so the left column uses the same slot indices as the right.
        countA = 0;
        countB = 0;
        foreach (var item in roleResList) {
            var role = Instantiate(item, Vector3.zero, Quaternion.Euler(0, 90, 0));
            role.transform.localScale = new Vector3(1f, 1f, 1f) * scaleMultiple;
            role.transform.position = oriPosLeft + offset * (countA++);
            role.AddComponent<NullFunc>();
            GameObject viewGo = role.GetComponentInChildren<MeshRenderer>().gameObject;
            viewGo.SetActive(false);
            posYsLeft[countB++] = role.transform.position.y;
            if (role.name == "Cowboy_longHand_Tpose_01(Clone)") {
                role.GetComponent<NullFunc>().myName = "卖个雷";
            } else if (role.name == "BazookaDefault(Clone)") {
                role.GetComponent<NullFunc>().myName = "不拉灯";
            } else if (role.name == "SniperGirl_Tpose(Clone)") {
                role.GetComponent<NullFunc>().myName = "紫百合";
            }
            roleListL.Add(role);
        }
    }

    private void MoveOperation() {
        // GetKeyDown is true only on the frame a key goes down, so holding a key rotates once.
        if (Input.GetKeyDown(KeyCode.UpArrow)) {
            SoundManager.instance.Play("pickHero");
            MoveRightUp();
        }
        if (Input.GetKeyDown(KeyCode.DownArrow)) {
            SoundManager.instance.Play("pickHero");
            MoveRightDown();
        }
        if (Input.GetKeyDown(KeyCode.W)) {
            SoundManager.instance.Play("pickHero");
            MoveLeftUp();
        }
        if (Input.GetKeyDown(KeyCode.S)) {
            SoundManager.instance.Play("pickHero");
            MoveLeftDown();
        }
    }
    public void MoveRightUp() {
        // Heights come back in list order, one per role, so index count matches the role being
        // moved.
        float[] posYsR = GetCharactorsMovePos(RotateDirection.AntiClockwise, roleListR);
        int count = 0;
        foreach (var item in roleListR) {
            item.transform.position = new Vector3(item.transform.position.x, posYsR[count++], item.transform.position.z);
        }
    }
    public void MoveRightDown() {
        float[] posYsR = GetCharactorsMovePos(RotateDirection.Clockwise, roleListR);
        int count = 0;
        foreach (var item in roleListR) {
            item.transform.position = new Vector3(item.transform.position.x, posYsR[count++], item.transform.position.z);
        }
    }
    public void MoveLeftUp() {
        float[] posYsL = GetCharactorsMovePos(RotateDirection.AntiClockwise, roleListL);
        int count = 0;
        foreach (var item in roleListL) {
            item.transform.position = new Vector3(item.transform.position.x, posYsL[count++], item.transform.position.z);
        }
    }
    public void MoveLeftDown() {
        float[] posYsL = GetCharactorsMovePos(RotateDirection.Clockwise, roleListL);
        int count = 0;
        foreach (var item in roleListL) {
            item.transform.position = new Vector3(item.transform.position.x, posYsL[count++], item.transform.position.z);
        }
    }

    /// <summary>
    /// Both columns are built from roleResList, so the buffer length always matches the list count.
    /// The returned array is the shared buffer itself, so it must be used before the next call.
    /// </summary>
    private float[] GetCharactorsMovePos(RotateDirection rotDir, List<GameObject> roleList) {
        int count = 0;
        foreach (var item in roleList) {
            posYsLeft[count++] = item.transform.position.y;
        }
        CharactorLoop(posYsLeft, rotDir);
        return posYsLeft;
    }

    private void CharactorLoop(float[] positionYs, RotateDirection rotDir) {
        // An empty column has nothing to rotate.
        if (positionYs.Length < 1) return;
        // Shifts values toward index 0 and wraps the first to the end: 4.3, 2.3, 0.3 becomes 2.3,
        // 0.3, 4.3, so every role moves down and the bottom one wraps to the top.
        if (rotDir == RotateDirection.Clockwise) {
            float yHolder = positionYs[0];
            for (int i = 1; i < positionYs.Length; i++) {
                positionYs[i - 1] = positionYs[i];
            }
            positionYs[positionYs.Length - 1] = yHolder;
        } else if (rotDir == RotateDirection.AntiClockwise) {
            float yHolder = positionYs[positionYs.Length - 1];
            for (int i = positionYs.Length - 1; i > 0; i--) {
                positionYs[i] = positionYs[i - 1];
            }
            positionYs[0] = yHolder;
        }
    }

    public Vector3 WorldToUIPoint(Canvas canvas, Transform worldGo) {//UI容器下的相对世界物体的坐标点
        Vector3 screenPoint = Camera.main.WorldToScreenPoint(worldGo.position);//世界坐标到标屏幕坐标点
        // The screen point keeps its depth from the main camera, and the canvas needs a
        // worldCamera for this step.
        Vector3 vec2 = canvas.worldCamera.ScreenToWorldPoint(screenPoint);//屏幕坐标点到UI世界坐标点
        // Only x and y are kept; depth comes from the canvas's anchored z.
        Vector3 uiCanvasScreenPoint = new Vector3(vec2.x, vec2.y, canvas.GetComponent<RectTransform>().anchoredPosition3D.z); //UI世界坐标点到UI世界比例点
        return uiCanvasScreenPoint;
    }

    enum RotateDirection {
        Clockwise,
        AntiClockwise
    }

    void Update() {
        // Input is handled by polling every frame.
        MoveOperation();
    }
}
