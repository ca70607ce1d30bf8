/*
 * When Define.SDebug.ShowLog is set, each frame appends queued Define.SDebug.LogList entries to
 * the log Text, empties the list and trims old lines.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/*显示Log脚本*/
public class MyLog : MonoBehaviour {
 
    public Text log;

	void Start () {//将LOG设置为最后一个子节点，确保不会被遮挡 
		transform.SetAsLastSibling ();
	}
	
	void Update () {//显示LOG
		if (Define.SDebug.ShowLog) {
			
			if (Define.SDebug.LogList.Count > 0) {//检测LogList是否有内容，有则显示在UI上
				for (int i = 0; i < Define.SDebug.LogList.Count; i++) {
					log.text += Define.SDebug.LogList[i].ToString () + '\n';
				}
				Define.SDebug.LogList = new List<object>();
			}
			
			// Every entry ends with '\n', so "a\nb\n" splits into three pieces and is cut to
			// "b\n"; only the newest entry stays.
			while (log.text.Split ('\n').Length > 2) {
				log.text = log.text.Remove (0, log.text.IndexOf ('\n') + 1);
			}
		}
	}
}
