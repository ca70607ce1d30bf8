/*
 * Keeps a name-keyed table of audio clips and plays clips by name. Awake seeds the table from the
 * inspector array, and asset bundles add more clips at run time. LoadAudioClipStart asks
 * AssetBundleManager for a bundle. A coroutine then polls each frame until the bundle is ready,
 * adds every clip it holds and invokes the caller's callback. Play sends a clip to the main source
 * when it is idle and to subAudioSource otherwise, while Stop acts only on the main source.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last SoundManager to wake is the one other code reaches.
    /// </summary>
    public static SoundManager instance;
    [SerializeField]
    public AudioClip[] clips;
    public AudioSource audioSource;
    [SerializeField]
    public AudioSource subAudioSource;
    /// <summary>
    /// Keyed by AudioClip.name; every lookup in Play and GetAudioClip goes through this table.
    /// </summary>
    public Dictionary<string, AudioClip> audioDic = new Dictionary<string, AudioClip>();
    private void Awake()
    {
        GL.ClearWithSkybox(true, GetComponent<Camera>());
        instance = this;
        audioSource = GetComponent<AudioSource>();
        for (int i = 0; i < clips.Length; i++)
        {
            // Dictionary.Add throws if two inspector clips share a name.
            audioDic.Add(clips[i].name, clips[i]);
        }
        // The array is dropped after copying, so clips is null from here on.
        clips = null;
    }
    /// <summary>
    /// 请求音频包
    /// </summary>
    public void LoadAudioClipStart(string type, string folderName, LoadHeroSoundsComplete lhsc)
    {
        Singleton<AssetBundleManager>.Instance.LoadAssetBundle(type, folderName);
        StartCoroutine(AddAudioClip(folderName, lhsc));
    }

    /// <summary>
    /// 将声音加载到列表中
    /// </summary>
    private IEnumerator AddAudioClip(string hero, LoadHeroSoundsComplete lhsc)
    {
        while (!Singleton<AssetBundleManager>.Instance.isFinish(hero))
        {
            // Waits one frame per check until the bundle for this folder reports finished.
            yield return null;
        }
        var objs = Singleton<AssetBundleManager>.Instance.LoadAllAsset(hero);
        if (objs == null)
        {
            // A null asset list ends the coroutine without invoking the callback.
            yield break;
        }
        foreach (var obj in objs)
        {
            // Assets that are not AudioClips arrive as null from the cast and are logged, not
            // added.
            AddAudioClip(obj as AudioClip);
        }
        lhsc();
    }

    private void AddAudioClip(AudioClip clip)
    {

        if (clip == null)
        {
            Debug.LogError("该资源不是声音");
            return;
        }
        if (audioDic.ContainsKey(clip.name))
        {
            // A name already present keeps its first clip, and later clips with that name are
            // ignored.
            return;
        }
        audioDic.Add(clip.name, clip);

    }
    /// <summary>
    /// 卸载数据
    /// </summary>
    public void RemoveAudioClip(params string[] clipName)
    {

        for (int i = 0; i < clipName.Length; i++)
        {
            //卸载资源出错
            if (!audioDic.ContainsKey(clipName[i]))
            {
                Debug.LogError($"{clipName[i]}  该音频不存在 无法卸载");
                // Stops at the first unknown name, so names after it stay loaded.
                return;
            }
            audioDic.Remove(clipName[i]);
        }

    }
    /// <summary>
    /// 播放音频
    /// </summary>
    public void Play(string audioName)
    {
        if (audioName == null)
        {
            return;
        }
        if (!audioDic.ContainsKey(audioName))
        {
            Debug.LogError(audioName + "没有加载改音效");
            return;
        }
        // When the main source is busy, the clip goes to subAudioSource instead, so two sounds can
        // overlap.
        if (!audioSource.isPlaying)
        {
            AudioClip audio;
            audioDic.TryGetValue(audioName, out audio);
            audioSource.PlayOneShot(audio);
        }
        else
        {
            AudioClip audio;
            audioDic.TryGetValue(audioName, out audio);
            subAudioSource.PlayOneShot(audio);
        }
    }
    /// <summary>
    /// 停止播放
    /// </summary>
    public void Stop()
    {
        // Only the main source is stopped; sounds on subAudioSource play on.
        if (audioSource.isPlaying)
        {
            audioSource.Stop();
        }
    }
    /// <summary>
    /// 获取AudioClip
    /// </summary>
    public AudioClip GetAudioClip(string audioName)
    {
        if (audioDic.ContainsKey(audioName))
        {
            AudioClip clip;
            audioDic.TryGetValue(audioName, out clip);
            return clip;
        }
        else
        {
            Debug.LogError(audioName + "没有该音效");
            return null;
        }
    }
}
