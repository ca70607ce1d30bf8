/*
 * Loads asset bundles by hero name in coroutines and caches each one in an AssetCaching.
 * LoadAssetBundle registers the entry before the download starts, so isFinish reports false until
 * AddCaching marks it finished; lookups by asset name then go through that cache.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AssetBundleManager : Singleton<AssetBundleManager> {

	private Dictionary<string,AssetCaching> assetsDic;

	public AssetBundleManager()
	{
		assetsDic = new Dictionary<string,AssetCaching>();
	}
	public void LoadAssetBundle(string type,string hero)
	{
		// The key is the hero alone; type only shapes the path, so the same hero under another
		// type is not loaded again.
		if(assetsDic.ContainsKey(hero))
		{
			return;
		}
		AssetCaching caching  = new AssetCaching();
		assetsDic.Add(hero,caching);
		CoroutineManager.Instance.StartCoroutine(Load(type,hero));
	}

	IEnumerator Load(string type,string hero)
	{
		// Example: type "Hero" and hero "Qigong" request ".../Hero/qigong.assetbundle".
		using (WWW www = new WWW(AssetBundlePath.GetWWWPath() + "/" + type + "/" + hero.ToLower() + ".assetbundle"))
		{
			yield return www;
			if (!string.IsNullOrEmpty(www.error))
			{
				Debug.LogError(www.error);
				// Removing the entry lets a later LoadAssetBundle retry.
				assetsDic.Remove(hero);
				yield break;
			}
			AddCaching(hero,www.assetBundle);
		}
	}

	void AddCaching(string hero,AssetBundle assetbundle)
	{
		AssetCaching caching = assetsDic[hero];
		caching.AddAssetBundle(assetbundle);
		caching.Finish();
	}

	public bool isFinish(string hero)
	{
		if(!assetsDic.ContainsKey(hero))
		{
			Debug.LogError(hero + "该资源不存在");
			return false;
		}
		return assetsDic[hero].IsFinish;
	}

	public UnityEngine.Object LoadAsset(string hero,string assetName)
	{ 
		if (!assetsDic.ContainsKey(hero)) 
		{ 
			Debug.LogError(hero + "资源没有被加载"); 
			return null; 
		} 
		return assetsDic[hero].LoadAsset(assetName);
	}

	public UnityEngine.Object[] LoadAllAsset(string hero)
	{ 
		if (!assetsDic.ContainsKey(hero)) 
		{ 
			Debug.LogError(hero + "资源没有被加载"); 
			return null; 
		} 
		return assetsDic[hero].LoadAllAssets();
	}

	public string[] GetAllAssetsName(string str)
	{
		if (!assetsDic.ContainsKey(str)) 
		{ 
			Debug.LogError(str + "  这个对象的音效资源没有加载"); 
			return null; 
		} 
		return assetsDic[str].assetsName;
	}

	public void Dispose(string hero)
	{ 
		if (assetsDic == null) return; 
		// The entry stays in the dictionary, so a later LoadAssetBundle for this hero returns
		// early.
		if (assetsDic.ContainsKey(hero)) 
		{ 
			//释放资源，可选是否释放完整对象 
			assetsDic[hero].Dispose(); 
		} 
	}

	public void DisposeAll()
	{
		foreach (string key in assetsDic.Keys) 
		{ 
			//释放资源，可选是否释放完整对象 
			assetsDic[key].Dispose(); 
		}
		// Clearing after the loop keeps the dictionary unchanged while it is being enumerated.
		assetsDic.Clear();
		Resources.UnloadUnusedAssets();
	}

	public void UnLoadAll()
	{
		foreach (string key in assetsDic.Keys) 
		{ 
			//释放资源，可选是否释放完整对象 
			assetsDic[key].Dispose(); 
		}
		assetsDic.Clear();
		Resources.UnloadUnusedAssets();
	}
}
