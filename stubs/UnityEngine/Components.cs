// Stand-in for Unity's engine components that only hold state here: Camera, Animator, AudioSource, ParticleSystem,
// the renderers, Light. Nothing is drawn or heard; the state the scripts read back is kept.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float orthographicSize = 5f;
        public bool orthographic;
        public float depth;
        public int cullingMask = -1;
        public Color backgroundColor = Color.black;

        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindWithTag("MainCamera");
                return go == null ? null : go.GetComponent<Camera>();
            }
        }

        /// <summary>A plain projection: world x/y map one to one onto the screen, centred.</summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 local = transform.InverseTransformPoint(p);
            return new Vector3(local.x + Screen.width / 2f, local.y + Screen.height / 2f, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            return transform.TransformPoint(new Vector3(p.x - Screen.width / 2f, p.y - Screen.height / 2f, p.z));
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 s = WorldToScreenPoint(p);
            return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
        }

        /// <summary>
        /// The ray starts at the unprojected point and always runs along the camera's forward axis,
        /// so all rays are parallel; Unity's perspective camera casts each ray through its pixel
        /// from the eye.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 p)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(p.x, p.y, 0f));
            return new Ray(origin, transform.forward);
        }
    }

    public static class GL
    {
        /// <summary>Clears the screen with the camera's skybox: nothing is drawn here.</summary>
        public static void ClearWithSkybox(bool clearDepth, Camera camera) { }
    }

    public struct AnimatorStateInfo
    {
        internal string stateName;
        public float normalizedTime;
        public float length;

        public bool IsName(string name) { return stateName == name; }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        string state = "";
        float stateTime;
        bool wasLive;
        public float speed = 1f;
        public RuntimeAnimatorController runtimeAnimatorController;
        public Avatar avatar;
        public bool applyRootMotion;

        public void SetFloat(string name, float value) { parameters[name] = value; }

        public float GetFloat(string name)
        {
            object v;
            return parameters.TryGetValue(name, out v) && v is float f ? f : 0f;
        }

        public void SetBool(string name, bool value) { parameters[name] = value; }

        public bool GetBool(string name)
        {
            object v;
            return parameters.TryGetValue(name, out v) && v is bool b && b;
        }

        public void SetInteger(string name, int value) { parameters[name] = value; }

        public int GetInteger(string name)
        {
            object v;
            return parameters.TryGetValue(name, out v) && v is int i ? i : 0;
        }

        public void SetTrigger(string name) { parameters[name] = true; }

        public void ResetTrigger(string name) { parameters.Remove(name); }

        public void Play(string stateName) { Enter(stateName); }

        public void Play(string stateName, int layer) { Enter(stateName); }

        /// <summary>
        /// Layer and normalizedTime are ignored and the state starts from time 0; Unity starts it
        /// at the normalized time given.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) { Enter(stateName); }

        /// <summary>
        /// Switches at once with no blend over transitionDuration; Unity cross-fades.
        /// </summary>
        public void CrossFade(string stateName, float transitionDuration) { Enter(stateName); }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            AnimatorState s = Current;
            if (s == null) return new AnimatorStateInfo { stateName = state, normalizedTime = 1f, length = 1f };
            return new AnimatorStateInfo { stateName = state, normalizedTime = s.length <= 0f ? 1f : stateTime / s.length, length = s.length };
        }

        AnimatorState Current { get { return runtimeAnimatorController == null ? null : runtimeAnimatorController.Find(state); } }

        void Enter(string stateName)
        {
            state = stateName;
            stateTime = 0f;
            AnimatorState s = Current;
            if (s != null) Fire(s, -1f, 0f);
        }

        /// <summary>One frame of the controller: the first transition whose condition holds (a trigger is used up), then
        /// the state's clock runs (times its speed parameter) and the animation events it passes go to the object's scripts.</summary>
        internal void Tick(float dt)
        {
            RuntimeAnimatorController c = runtimeAnimatorController;
            if (c == null || c.states.Count == 0) return;
            if (!wasLive)
            {
                // (Re)activated: the controller starts again from its default state with default parameters (cleared
                // while it slept, so that what a script sets right after activating it holds).
                wasLive = true;
                state = c.states[0].name;
                stateTime = 0f;
            }
            AnimatorState s = Current;
            foreach (AnimatorTransition t in c.transitions)
            {
                if (t.from != null && t.from != state) continue;
                if (t.to == state && t.from == null) continue;
                if (!Holds(t)) continue;
                if (t.trigger != null) parameters.Remove(t.trigger);
                Enter(t.to);
                return;
            }
            if (s == null) return;
            float rate = speed * (s.speedParameter != null && parameters.ContainsKey(s.speedParameter) ? GetFloat(s.speedParameter) : 1f);
            float before = stateTime;
            stateTime += dt * rate;
            Fire(s, before, stateTime);
            if (state == s.name && s.next != null && stateTime >= s.length) Enter(s.next);
            else if (state == s.name && s.loop && s.length > 0f && stateTime >= s.length)
            {
                // A looping clip starts over: its events come again, the one at 0 too.
                stateTime -= s.length;
                Fire(s, -1f, stateTime);
            }
        }

        bool Holds(AnimatorTransition t)
        {
            if (t.trigger != null) return parameters.ContainsKey(t.trigger);
            if (t.exitTime && (Current == null || stateTime < Current.length)) return false;
            if (t.parameter == null) return t.exitTime;
            return GetBool(t.parameter) == t.value;
        }

        void Fire(AnimatorState s, float from, float to)
        {
            string at = state;
            foreach (AnimationEvent e in s.events)
            {
                if (e.time <= from || e.time > to || (from < 0f && e.time > 0f)) continue;
                if (e.time == 0f && from >= 0f) continue;
                gameObject.SendMessage(e.functionName, e.intParameter.HasValue ? (object)e.intParameter.Value : e.stringParameter);
                if (state != at) return;
            }
        }

        internal void Sleep()
        {
            wasLive = false;
            parameters.Clear();
        }
    }

    public class Animation : Behaviour
    {
        public bool isPlaying;

        public bool Play() { return isPlaying = true; }

        public bool Play(string name) { return isPlaying = true; }

        public void Stop() { isPlaying = false; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Stop or Pause, even past the clip's length; in Unity it turns
        /// false when a clip that does not loop ends.
        /// </summary>
        public void Play() { isPlaying = clip != null; }

        public void PlayOneShot(AudioClip clip) { }

        public void PlayOneShot(AudioClip clip, float volumeScale) { }

        public void Stop() { isPlaying = false; }

        public void Pause() { isPlaying = false; }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
        public static bool pause;
    }

    public sealed class ParticleSystem : Component
    {
        public struct MainModule
        {
            internal ParticleSystem system;

            public float duration { get { return system.durationValue; } set { system.durationValue = value; } }

            public bool loop { get { return system.loopValue; } set { system.loopValue = value; } }

            public Color startColor { get { return system.color; } set { system.color = value; } }

            /// <summary>
            /// As auto-properties of the struct that main builds anew, startSpeed and the ones
            /// below keep their values only on that copy; in Unity the module's setters write
            /// through to the system.
            /// </summary>
            public float startSpeed { get; set; }

            public float simulationSpeed { get; set; }

            public float startLifetimeMultiplier { get { return system.lifetimeValue; } set { system.lifetimeValue = value; } }

            public float startSizeYMultiplier { get; set; }

            public float startRotationYMultiplier { get; set; }
        }

        internal float durationValue = 1f;

        internal float lifetimeValue = 5f;
        internal bool loopValue;
        internal Color color = Color.white;
        public bool isPlaying { get; private set; }

        public bool isStopped { get { return !isPlaying; } }

        public MainModule main { get { return new MainModule { system = this }; } }

        public float duration { get { return durationValue; } }

        /// <summary>
        /// isPlaying stays true until Stop or Pause; Unity stops a system that does not loop once
        /// its particles are gone.
        /// </summary>
        public void Play() { isPlaying = true; }

        public void Play(bool withChildren) { isPlaying = true; }

        public void Stop() { isPlaying = false; }

        public void Stop(bool withChildren) { isPlaying = false; }

        /// <summary>
        /// Pausing makes isStopped true here; Unity reports a paused system as neither playing nor
        /// stopped.
        /// </summary>
        public void Pause() { isPlaying = false; }

        public void Clear() { }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
        public Material[] materials = new Material[0];
        public Material sharedMaterial;
        public int sortingOrder;
        public string sortingLayerName = "Default";

        /// <summary>
        /// True whenever the renderer is enabled and active in the hierarchy; Unity's isVisible is
        /// whether any camera renders it.
        /// </summary>
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }

        // In the main camera's view at the last frame (the engine sends OnBecameVisible/OnBecameInvisible on a change).
        internal bool seen;

        /// <summary>
        /// A box at the position, sized by lossyScale, not the world bounds of what is drawn as in
        /// Unity.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
        public Transform[] bones = new Transform[0];
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
        public bool flipY;
    }

    public class LineRenderer : Renderer
    {
        public int positionCount;
        public float startWidth;
        public float endWidth;
        public Color startColor;
        public Color endColor;
        public bool useWorldSpace = true;
        readonly Dictionary<int, Vector3> points = new Dictionary<int, Vector3>();

        public void SetPosition(int index, Vector3 position) { points[index] = position; }

        public int numPositions { get { return positionCount; } set { positionCount = value; } }

        public void SetPositions(Vector3[] positions)
        {
            for (int i = 0; i < positions.Length; i++)
            {
                points[i] = positions[i];
            }
        }

        public Vector3 GetPosition(int index)
        {
            Vector3 p;
            return points.TryGetValue(index, out p) ? p : Vector3.zero;
        }

        public void SetVertexCount(int count) { positionCount = count; }

        public void SetWidth(float start, float end)
        {
            startWidth = start;
            endWidth = end;
        }
    }

    public class TrailRenderer : Renderer
    {
        public float time = 1f;

        public void Clear() { }
    }

    public sealed class MeshFilter : Component
    {
        public Mesh mesh;
        public Mesh sharedMesh;
    }

    public sealed class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1f;
    }

    public sealed class AssetBundle : Object
    {
        readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }

        public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }

        public Object LoadAsset(string name, Type type)
        {
            Object asset;
            if (!assets.TryGetValue(name, out asset))
            {
                // A missing name yields a new placeholder of the asked type (an AudioClip when the
                // type is Object), cached by name; Unity returns null.
                asset = (Object)Activator.CreateInstance(type == typeof(Object) ? typeof(AudioClip) : type);
                asset.name = name;
                assets[name] = asset;
            }
            return asset;
        }

        /// <summary>The names of the assets taken from this bundle so far (its placeholders are made by name).</summary>
        public string[] GetAllAssetNames() { return new List<string>(assets.Keys).ToArray(); }

        /// <summary>A placeholder bundle holds whatever asset is asked of it by name.</summary>
        public bool Contains(string name) { return true; }

        public Object[] LoadAllAssets() { return new List<Object>(assets.Values).ToArray(); }

        public void Unload(bool unloadAllLoadedObjects) { assets.Clear(); }

        /// <summary>
        /// Only checks that the file exists; Unity reads the bundle and returns null for a file
        /// that is not one.
        /// </summary>
        public static AssetBundle LoadFromFile(string path) { return System.IO.File.Exists(path) ? new AssetBundle { name = path } : null; }
    }

    public struct LayerMask
    {
        // Unity's built-in layers, then the project's user layers that scripts set by number (the pick carousels put
        // their roles on 11, the "TapArea"); other names get the next free number when first asked for.
        static readonly List<string> layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "", "", "", "TapArea" };

        public int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }

        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }

        public static int NameToLayer(string name)
        {
            int i = layers.IndexOf(name);
            if (i < 0)
            {
                layers.Add(name);
                i = layers.Count - 1;
            }
            return i;
        }

        public static string LayerToName(int layer) { return layer >= 0 && layer < layers.Count ? layers[layer] : ""; }

        public static int GetMask(params string[] names)
        {
            int mask = 0;
            foreach (string n in names) mask |= 1 << NameToLayer(n);
            return mask;
        }
    }
}
