/*
 * Wraps one downloaded AssetBundle. The loader stores it with AddAssetBundle and marks completion
 * with Finish; callers then load assets by name or all at once, and Dispose unloads the bundle.
 */
using UnityEngine;

public class AssetCaching 
{
	private AssetBundle assetBundle;
	private bool isFinish;

	public AssetCaching()
	{
		isFinish = false;
	}

	#region 属性
	public string[] assetsName { get; private set; } 
	public bool IsFinish { get { return isFinish; } } 
	#endregion

	#region 方法
	/// <summary> /// 将下载好的资源放入
	/// </summary> 
	public void AddAssetBundle(AssetBundle assetBundle) 
	{ 
		this.assetBundle = assetBundle; 
		assetsName = assetBundle.GetAllAssetNames(); 
	}
	public void Finish()
	{
		isFinish = true;
	}
	//从已下载的资源中加载对象 
	public UnityEngine.Object LoadAsset(string assetName) 
	{ 
		// Needs AddAssetBundle first; a name not in the bundle logs an error and returns null.
		if (!assetBundle.Contains(assetName)) 
		{ 
			Debug.LogError(assetName + "资源不存在"); 
			return null; 
		} 
		return assetBundle.LoadAsset(assetName); 
	}

	//从已下载的资源中加载所有的对象 
	public UnityEngine.Object[] LoadAllAssets() 
	{
		if (assetBundle == null) { 
			Debug.LogError("资源尚未加载"); 
			return null; 
		} 
		return assetBundle.LoadAllAssets(); 
	} 

	//释放清除已加载资源
	public void Dispose() 
	{ 
		if (assetBundle != null) 
		{ 
			// Unload(false) frees the bundle but keeps assets already loaded from it.
			assetBundle.Unload(false); 
		} 
	} 
	#endregion
}
