/*
 * Swaps the skinned-mesh parts of a hero onto a bone rig, through a singleton that is created on
 * first use. InitSource loads a hidden template of the hero from Resources and caches it.
 * InitTarget instantiates or reuses the hero's "Bone" prefab and records its transforms.
 * LoadSkinData indexes the template's SkinnedMeshRenderers named "part_variant" and gives the rig
 * one empty renderer per part. ChangeAvatar and its overloads copy a variant's mesh and materials
 * onto a renderer and rebind its bones by matching transform names. The shared fields source,
 * target and targetBones are set by the Init calls, so those must run before any change call.
 */
using UnityEngine
;
using System.Collections.Generic
;

/// <summary>
/// 更换角色外观模块，单例类
/// </summary>
public class AvatarSystem
{
    /// <summary>
    /// Lock object for the double-checked creation in Instance.
    /// </summary>
    static readonly object obj = new object();

    #region Instance
    private static AvatarSystem instance;
    public static AvatarSystem Instance
    {
        get
        {
            // The second null check inside the lock stops two threads that both saw null from each
            // creating an instance.
            if (instance == null)
            {
                lock (obj)
                {
                    if (instance == null)
                    { instance = new AvatarSystem(); }
                }
            }
            return instance;
        }
    }
    #endregion
    // 存储角色各部位Mesh数据
    private Dictionary<string, GameObject> sourceDict;

    /// <summary>
    /// Names of templates that LoadSkinData has already indexed, so each hero is scanned only once.
    /// </summary>
    private List<string> sourceName;
    // 临时记录当前角色
    private GameObject source;
    // 记录角色的原始数据
    private Dictionary<string, Dictionary<string, SkinnedMeshRenderer>> sourceData;
    // 目标角色
    private NullFunc target;
    // 记录皮肤信息
    private Dictionary<string, SkinnedMeshRenderer> targetData;

    /// <summary>
    /// Bone rig instances per hero, reused by the positioned InitHeroAvatar instead of
    /// instantiating again.
    /// </summary>
    private Dictionary<string, NullFunc> targetDict;


    /// <summary>
    /// Transforms under each cached rig, captured once when the rig is created.
    /// </summary>
    private Dictionary<string, Transform[]> targetBonesDict;
    // 记录骨骼
    public Transform[] targetBones;
    // 私有构造函数
    private AvatarSystem()
    {
        sourceName = new List<string>();

        targetBonesDict = new Dictionary<string, Transform[]>();
        targetDict = new Dictionary<string, NullFunc>();
        sourceDict = new Dictionary<string, GameObject>();
        sourceData = new Dictionary<string, Dictionary<string, SkinnedMeshRenderer>>();
        targetData = new Dictionary<string, SkinnedMeshRenderer>();
    }

    public NullFunc Target
    {
        get
        {
            return target;
        }
    }

    /// <summary>
    /// 初始化角色并完成Mesh数据读取
    /// </summary>
    /// <param name="hero">角色模板名</param>
    /// <param name="pos">角色的位置</param>
    /// <param name="angel">角色的旋转</param>
    /// <param name="scale">角色的缩放</param>
    /// <param name="parent">角色的父物体</param>
    public void InitHeroAvatar(string hero, Vector3 pos, Quaternion angel, Vector3 scale, Transform parent)
    {
        // The order matters: LoadSkinData reads the source and target that the two Init calls set.
        InitSource(hero);
        InitTarget(hero, pos, angel, scale, parent);
        LoadSkinData();


    }

    /// <summary>
    /// This overload creates a fresh rig on every call and fills only the one matching part. It
    /// leaves the rig cache, targetData and sourceData untouched.
    /// </summary>
    public void InitHeroAvatar(string hero, string part, string partName)
    {
        InitSource(hero);
        InitTarget(hero);
        LoadSkinData(part, partName);
    }

    /// <summary>
    /// 初始化原始角色
    /// </summary>
    /// <param name="hero">原始角色名</param>
    public void InitSource(string hero)
    {
        if (!sourceDict.ContainsKey(hero))
        {
            // For hero "Knight" the path is "Hero/Knight/Knight".
            string path = "Hero/" + hero + "/" + hero;
            source = Resources.Load(path) as GameObject;
            // The loaded prefab is cloned and deactivated, so the scene copy serves only as a
            // hidden data template.
            source = Object.Instantiate(source) as GameObject;
            source.SetActive(false);
            source.name = hero;
            sourceDict.Add(hero, source);

        }
        else
        {
            source = sourceDict[hero];
            source.name = hero;
        }
    }
    /// <summary>
    /// 初始化目标角色
    /// </summary>
    private void InitTarget(string hero)
    {
        // Always instantiates a new rig, and targetBones comes from that new instance.
        target = (NullFunc)Object.Instantiate(Resources.Load<NullFunc>("Hero/" + hero + "/" + hero + "Bone"));
        targetBones = target.GetComponentsInChildren<Transform>();


    }
    private void InitTarget(string hero, Vector3 pos, Quaternion angel, Vector3 scale, Transform parent)
    {
        // A cached rig is reparented and moved rather than duplicated, so a second call for the
        // same hero relocates the existing instance.
        if (targetDict.ContainsKey(hero))
        {
            target = targetDict[hero];
        }
        else
        {
            target = (NullFunc)Object.Instantiate(Resources.Load<NullFunc>("Hero/" + hero + "/" + hero + "Bone"));
            targetBonesDict.Add(hero, target.GetComponentsInChildren<Transform>());
            targetDict.Add(hero, target);
        }
        targetBones = targetBonesDict[hero];
        target.transform.parent = parent;

        target.transform.localPosition = pos;

        target.transform.localEulerAngles = angel.eulerAngles;

        target.transform.localScale = scale;

    }

    public int GetSourceSkinCount(string skin)
    {
        // Throws KeyNotFoundException if the part was never indexed by LoadSkinData.
        return sourceData[skin].Count;
    }
    /// <summary>
    /// 加载角色Mesh的数据并保存
    /// </summary>
    private void LoadSkinData(string part, string partName)
    {
        // The errors are only logged and execution continues, so a null source or target still
        // throws further down.
        if (source == null)
        {
            Debug.LogError("source没有被加载");
        }
        if (target == null)
        {
            Debug.LogError("target没有被加载");
        }

        SkinnedMeshRenderer[] smrs = source.GetComponentsInChildren<SkinnedMeshRenderer>();
        foreach (var item in smrs)
        {
            // 查找名字中带_的部分
            if (item.name.Contains("_"))
            {
                // 拆分出部分名和实例名
                string[] format = item.name.Split('_');
                // A renderer named "Body_02" gives part "Body" and variant "02". Only the first
                // match is applied, then the loop stops.
                if (format[0] == part && format[1] == partName)
                {
                    // 初始化目标角色
                    GameObject g = new GameObject();
                    g.name = format[0];
                    g.transform.parent = target.transform;
                    target.smr = g.AddComponent<SkinnedMeshRenderer>();
                    ChangeAvatar(target.smr, item, part, partName);
                    break;
                }
            }
        }
        // The rig gets the template's controller and avatar so that the attached mesh animates.
        AddAnimator(target.gameObject, source);

    }

    /// <summary>
    /// 读取Mesh的数据，角色只需要读取一次，读取后保存到
    /// </summary>
    private void LoadSkinData()
    {
        if (source == null)
        {
            Debug.LogError("source没有被加载");
        }
        if (target == null)
        {
            Debug.LogError("target没有被加载");
        }
        // A hero that is already indexed returns here, relying on the renderers and Animator
        // created on its cached rig during the first load.
        if (sourceName.Contains(source.name))
        {
            return;
        }
        SkinnedMeshRenderer[] smrs = source.GetComponentsInChildren<SkinnedMeshRenderer>();
        foreach (var item in smrs)
        {
            // 查找名字中带_的部分
            if (item.name.Contains("_"))
            {
                // 拆分出部分名和实例名
                string[] format = item.name.Split('_');
                // The first variant seen for a part creates that part's dictionary and one empty
                // renderer on the rig, stored in targetData. target.smr ends up pointing at the
                // last part created.
                if (!sourceData.ContainsKey(format[0]))
                {
                    sourceData.Add(format[0], new Dictionary<string, SkinnedMeshRenderer>());
                    //初始化目标角色
                    //由于是合批，每个部位只有一张皮肤，所以只用添加一次
                    GameObject g = new GameObject();
                    g.name = format[0];
                    g.transform.parent = target.transform;
                    target.smr = g.AddComponent<SkinnedMeshRenderer>();
                    targetData.Add(format[0], target.smr);
                }
                // A repeated variant name for a part ends the whole scan, so later renderers are
                // not indexed, yet the hero is still marked as loaded below.
                if (sourceData[format[0]].ContainsKey(format[1]))
                {
                    Debug.Log("1111111111111111111");
                    break;
                }
                sourceData[format[0]].Add(format[1], item);
            }
        }
        sourceName.Add(source.name);
        AddAnimator(target.gameObject, source);
    }


    /// <summary>
    /// For each bone of the chosen variant, the first transform in targetBones with the same name
    /// is taken. Bones with no match are skipped, which makes the array shorter than the mesh's
    /// bone list.
    /// </summary>
    public void ChangeAvatar(string part, string index)
    {
        // 获得部位集合
        SkinnedMeshRenderer source = sourceData[part][index];
        List<Transform> bones = new List<Transform>();
        foreach (var item in source.bones)
        {
            foreach (var item1 in targetBones)
            {
                if (item1.name == item.name)
                {
                    bones.Add(item1);
                    break;
                }
            }
        }
        SetSkinnedMeshRenderer(targetData[part], source, bones.ToArray());
    }
    /// <summary>
    /// Same name matching as ChangeAvatar(part, index), but against a caller-supplied bone array
    /// and renderer.
    /// </summary>
    public void Change(Transform[] bonesArray, SkinnedMeshRenderer smr, string part, string index)
    {
        // 获得部位集合
        SkinnedMeshRenderer source = sourceData[part][index];
        List<Transform> bones = new List<Transform>();
        foreach (var item in source.bones)
        {
            foreach (var item1 in bonesArray)
            {
                if (item1.name == item.name)
                {
                    bones.Add(item1);
                    break;
                }
            }
        }
        SetSkinnedMeshRenderer(smr, source, bones.ToArray());
    }

    /// <summary>
    /// Uses the given source renderer directly instead of looking one up in sourceData.
    /// </summary>
    public void ChangeAvatar(Transform[] bonesArray, SkinnedMeshRenderer smr, SkinnedMeshRenderer source, string part, string index)
    {
        List<Transform> bones = new List<Transform>();
        foreach (var item in source.bones)
        {
            foreach (var item1 in bonesArray)
            {
                if (item1.name == item.name)
                {
                    bones.Add(item1);
                    break;
                }
            }
        }
        SetSkinnedMeshRenderer(smr, source, bones.ToArray());
    }

    private void ChangeAvatar(SkinnedMeshRenderer smr, SkinnedMeshRenderer source, string part, string index)
    {
        List<Transform> bones = new List<Transform>();
        foreach (var item in source.bones)
        {
            foreach (var item1 in targetBones)
            {
                if (item1.name == item.name)
                {
                    bones.Add(item1);
                    break;
                }
            }
        }
        SetSkinnedMeshRenderer(smr, source, bones.ToArray());
    }

    /// <summary>
    /// 添加角色动画
    /// </summary>
    private void AddAnimator(GameObject go, GameObject target)
    {
        // Adds an Animator only once per object. The template passed in must carry an Animator, or
        // tag is null and the next line throws.
        if (go.GetComponent<Animator>() == null)
        {
            Animator anim = go.gameObject.AddComponent<Animator>();
            Animator tag = target.GetComponent<Animator>();
            anim.runtimeAnimatorController = tag.runtimeAnimatorController;
            anim.avatar = tag.avatar;
        }
    }
    /// <summary>
    /// 给实例指定Mesh数据
    /// </summary>
    private void SetSkinnedMeshRenderer(SkinnedMeshRenderer smr, SkinnedMeshRenderer target, Transform[] bones)
    {
        // The mesh asset is shared. Reading Renderer.materials returns per-renderer material
        // instances, so each call creates copies.
        smr.sharedMesh = target.sharedMesh;
        smr.bones = bones;
        smr.materials = target.materials;
    }

    /// <summary>
    /// Builds one new rig per indexed variant of the part, named after the variant key. Each rig
    /// gets a child renderer named after the part. The Animator comes from the current source
    /// field, so InitSource must last have run for this same hero.
    /// </summary>
    public NullFunc[] InstantiateAllSkin(string hero, string part)
    {
        List<NullFunc> instanceList = new List<NullFunc>();
        foreach (var item in sourceData[part].Keys)
        {
            SkinnedMeshRenderer source = sourceData[part][item];
            NullFunc skinBones = (NullFunc)Object.Instantiate(Resources.Load<NullFunc>("Hero/" + hero + "/" + hero + "Bone"));
            skinBones.gameObject.name = item;
            Transform[] boneIndex = skinBones.GetComponentsInChildren<Transform>();
            List<Transform> bones = new List<Transform>();
            foreach (var bone in source.bones)
            {
                foreach (var source_bone in boneIndex)
                {
                    if (source_bone.name == bone.name)
                    {
                        bones.Add(source_bone);
                        break;
                    }
                }
            }
            AddAnimator(skinBones.gameObject, this.source);
            var skin = new GameObject(part);
            skin.transform.parent = skinBones.transform;
            SetSkinnedMeshRenderer(skin.AddComponent<SkinnedMeshRenderer>(), source, bones.ToArray());
            instanceList.Add(skinBones);
        }
        return instanceList.ToArray();
    }

    /// <summary>
    /// Replaces every cache with an empty one and clears the current source and target, without
    /// destroying any instantiated objects.
    /// </summary>
    public void Dispose()
    {
        sourceName = new List<string>();
        targetBonesDict = new Dictionary<string, Transform[]>();
        targetDict = new Dictionary<string, NullFunc>();
        sourceDict = new Dictionary<string, GameObject>();
        sourceData = new Dictionary<string, Dictionary<string, SkinnedMeshRenderer>>();
        targetData = new Dictionary<string, SkinnedMeshRenderer>();

        source = null;
        target = null;
    }
}
