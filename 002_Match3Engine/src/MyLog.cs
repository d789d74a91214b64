/*
 * While enabled, listens to Unity's log callback and shows every message received so far in
 * TextArea. Each message is prefixed with its log type, and exceptions also add their stack trace.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class MyLog : MonoBehaviour
{
	public TMP_Text TextArea;

	private string myLog;

	private Queue myLogQueue = new Queue();

	private void OnEnable()
	{
		Application.logMessageReceived += HandleLog;
	}

	private void OnDisable()
	{
		Application.logMessageReceived -= HandleLog;
	}

	private void HandleLog(string logString, string stackTrace, LogType type)
	{
		myLog = logString;
		string str = "\n [" + type + "] : " + myLog;
		myLogQueue.Enqueue(str);
		if (type == LogType.Exception)
		{
			str = "\n" + stackTrace;
			myLogQueue.Enqueue(str);
		}
		// The text is rebuilt from the whole queue on every message.
		myLog = string.Empty;
		foreach (string item in myLogQueue)
		{
			myLog += item;
		}
		if (TextArea != null)
		{
			TextArea.text = myLog;
		}
	}
}
