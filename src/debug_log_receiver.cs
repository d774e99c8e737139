/*
 * Copies each Unity log message to the front of a UI Text, so the newest message is on top. The
 * handler is subscribed only while the component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class debug_log_receiver : MonoBehaviour {

	public Text TXT;
	public string output = string.Empty;
	public string stack = string.Empty;
	public int max_length = 100;

	void Awake()
	{
		TXT.text = string.Empty;	
	}
	void OnEnable()
	{
		Application.logMessageReceived += HandleLog;
	}

	void OnDisable()
	{
		Application.logMessageReceived -= HandleLog;
	}

	void HandleLog(string logString, string stackTrace, LogType type)
	{
		output = logString;
		stack = stackTrace;
		TXT.text = TXT.text.Insert(0,logString + "\n\n");
	}

	void Update()
	{
		if(TXT.text.Length > max_length)
		{
			// Trimming runs in Update, so the text can exceed max_length until the next frame.
			TXT.text = TXT.text.Remove(max_length,TXT.text.Length - max_length);
		}
	}
}
