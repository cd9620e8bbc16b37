/*
 * Shows the latest debug message on this object's GUIText, with a subtitle, such as the frame
 * rate, on a second line under it. Each message is also written to the log.
 */
using System;
using UnityEngine;

[Serializable]
public class DebugMessages : MonoBehaviour
{
	private string message = string.Empty;
	private string subtitle = string.Empty;

	public void DisplayMessage(string text)
	{
		Debug.Log(text);
		message = text;
		guiText.text = message + "\n" + subtitle;
	}

	public void SetSubtitle(string text)
	{
		subtitle = text;
		guiText.text = message + "\n" + subtitle;
	}
}
