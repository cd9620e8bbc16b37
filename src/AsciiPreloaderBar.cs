/*
 * Shows the stream loading progress of a later level as text. The strings come from XmlLoader.data
 * when that data is present, and the built-in defaults are used otherwise.
 */
using System;
using UnityEngine;

[Serializable]
public class AsciiPreloaderBar : MonoBehaviour
{
	public bool canSkip = false;
	public int levelToWaitForOffset = 0;

	private string init_text = "INITIALIZING";
	private string skip_text = "SKIP";
	private string load_text = "%s LOADED";

	public void Start()
	{
		if (typeof(XmlLoader) != null && XmlLoader.data != null)
		{
			init_text = (string)XmlLoader.data.Find("init_text").value;
			skip_text = (string)XmlLoader.data.Find("skip_text").value;
			load_text = (string)XmlLoader.data.Find("load_text").value;
		}
		else Debug.Log("XML data not found");
	}

	public void Update()
	{
		// With an offset of 0, this is the level right after the current one.
		int level = Application.loadedLevel + 1 + levelToWaitForOffset;
		float progress = Application.GetStreamProgressForLevel(level) * 100f;

		if (Mathf.Floor(progress) == 100)
		{
			guiText.text = init_text;
			if (canSkip)
				guiText.text = skip_text;
		}
		else
		{
			// A progress of 0.427 becomes 42.7, which is floored to "42%" and replaces the %s
			// placeholder.
			string text = load_text.Replace("%s", Mathf.Floor(progress) + "%");
			guiText.text = text;
		}
	}

	public void Main()
	{
	}
}
