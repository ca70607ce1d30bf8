/*
 * Builds platform-specific StreamingAssets paths for asset bundles: a plain path for building and
 * a URL form for loading.
 */
using UnityEngine;

public class AssetBundlePath {

	public AssetBundlePath()
	{
	}
	public static string GetBuildPath()
	{
		return Application.streamingAssetsPath + "/" + GetPlatform();
	}

	public static string GetWWWPath()
	{
		// Each platform needs its own URL scheme: Android reads inside the package through
		// jar:file, and iOS reads from the app's Raw folder. Other platforms get null.
		switch (Application.platform) {
		case RuntimePlatform.WindowsEditor:
			return "file:///" + Application.streamingAssetsPath + "/" + GetPlatform();
		case RuntimePlatform.IPhonePlayer:
			return "file://" + Application.dataPath + "/Raw/" + GetPlatform();
		case RuntimePlatform.Android:
			return "jar:file://" + Application.dataPath + "!/assets/" + GetPlatform();
		case RuntimePlatform.OSXEditor:
			return "file://" + Application.streamingAssetsPath + "/" + GetPlatform();
		default:
			return null;
		}
	}

	private static string GetPlatform()
	{
		switch (Application.platform) {
		case RuntimePlatform.WindowsEditor:
			return "Windows";
		case RuntimePlatform.IPhonePlayer:
			return "Ios";
		case RuntimePlatform.Android:
			return "Android";
		// The macOS editor shares the Ios folder.
		case RuntimePlatform.OSXEditor:
			return "Ios";
		default:
			return null;
		}
	}
}
