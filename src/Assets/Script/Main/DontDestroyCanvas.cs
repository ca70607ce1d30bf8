/*
 * Provides a persistent UI canvas that survives scene loads. It shows a no-network tip, a
 * transforming overlay and warnings, and opens the quit panel on Escape. On Android, losing focus
 * starts a background thread that sets needReload after ninety seconds, and regaining focus aborts
 * that thread. Update then reloads scene 0 on the main thread. The class also holds helpers that
 * delete or log cached files.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.IO;
using System.Threading;

public class DontDestroyCanvas : MonoBehaviour {

	/// <summary>
	/// Static, so only the first instance ever survives; Instance points at that one.
	/// </summary>
	private static bool isDontDestroy = false;
	public Text text;
	private bool isOpenNetWorkingTips;

	public static DontDestroyCanvas Instance;
	private Image tips;
	private Image transforming;
    private Image warning;
	private QuitGamePanel quitGamePanel;
    private Thread runInBackground;
    /// <summary>
    /// Volatile because the background thread writes it and Update reads it.
    /// </summary>
    private volatile bool needReload;

    void Awake(){
		if (!isDontDestroy) { 
			isDontDestroy = true;
			DontDestroyOnLoad (gameObject);
			tips = transform.Find ("Image").GetComponent<Image>();
			transforming = transform.Find("Transforming").GetComponent<Image>();
            warning = transform.Find("Warning").GetComponent<Image>();
			quitGamePanel = transform.Find ("QuitGamePanel").GetComponent<QuitGamePanel> ();
			isOpenNetWorkingTips = false;
			Instance = this;
		}else
		{
			Destroy(gameObject);
		}
	}

	void Update () {
		if (needReload) {
			needReload = false;
			// The scene is loaded here rather than in the thread, since Unity scene APIs must run
			// on the main thread.
			SceneManager.LoadScene(0);
			return;
		}
		if (!LoginManager.isLogoEnding) {
			return;
		}
		// The tip is toggled only when reachability changes, not every frame.
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			if(!isOpenNetWorkingTips){
				isOpenNetWorkingTips = true;
                tips.gameObject.SetActive(true);
            }
		}else{
			if(isOpenNetWorkingTips)
			{
				isOpenNetWorkingTips = false;
				tips.gameObject.SetActive(false);
			}
		}
		// On Android the back button reports as Escape.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			OpenQuitGamePanel();
		}
	}

	public void OpenQuitGamePanel()
	{
		quitGamePanel.gameObject.SetActive (true);
	}

    //当应用程序失去或获得焦点时OnApplicationFocus发送给所有游戏对象,主要用于Android平台进行后台切换
    public void OnApplicationFocus(bool focus)
    {
        if (Application.platform != RuntimePlatform.Android) { return; }
        // While BoxEnter.flag is set no timer starts, and the else branch aborts any timer already
        // running.
        if (!focus && !BoxEnter.flag)
        {
            runInBackground = new Thread(new ThreadStart(RunInBackground));
            runInBackground.Start();
        }
        else
        {
            if (runInBackground != null)
            {
                    runInBackground.Abort();
                    runInBackground = null;
                
            }
        }
    }

    //循环删除缓存中的文件，文件包含y原则视频，语言包资源《包括文件与图片》，
    public void Clear(string path)
    {
        FileSystemInfo[] files = new DirectoryInfo(path).GetFileSystemInfos();
        for (int i = 0; i < files.Length; i++)
        {
            // Directories are recursed into and kept; only the files inside them are deleted.
            if (files[i].Attributes == FileAttributes.Directory)
            {
                Clear(path + "/" + files[i].Name);
            }
            else
            {
                files[i].Delete();
            }
        }
    }

    /// <summary>
    /// 清除缓存资源
    /// </summary>
    /// <param name="path"></param>
    public void ClearCache(string path)
    { 
        FileSystemInfo[] files = new DirectoryInfo(path).GetFileSystemInfos();
        for (int i = 0; i < files.Length; i++)
        {
            // Matches anywhere in the name, not just the extension, and subfolders are not
            // visited.
            if (files[i].Name.Contains("mp4") || files[i].Name.Contains("jpg") || files[i].Name.Contains("png")) {
                files[i].Delete();
            }
        }
    }

    private void LogFileNames(FileSystemInfo file)
    {
        // Expects a directory; entries that are not files are recursed into.
        DirectoryInfo dir = file as DirectoryInfo;
        FileSystemInfo[] files = dir.GetFileSystemInfos();
        for (int i = 0; i < files.Length; i++)
        {
            FileInfo f = files[i] as FileInfo;
            if (f != null)
            {
                Debug.Log(f.Name);
            }
            else
            {
                LogFileNames(files[i]);
            }
        }
    }

    private void RunInBackground()
    {
        // Sleeps ninety seconds; an abort when focus returns ends the thread before the flag is
        // set.
        System.Threading.Thread.Sleep(90000);

        needReload = true;

    }

    public void ShowTransforming()
    {
        transforming.GetComponentInChildren<Text>().text = Multilingual.GetLanguage("UI_Trans");
        transforming.gameObject.SetActive(true);
    }

    public void HideTransforming()
    {
        transforming.gameObject.SetActive(false);
    }

    public void ShowWarning(string str)
    {
        warning.gameObject.SetActive(true);
        warning.transform.Find("Text").GetComponent<Text>().text = str;
    }

    public void HideWarning()
    {
        warning.gameObject.SetActive(false);
        warning.transform.Find("Text").GetComponent<Text>().text = string.Empty;
    }
}
