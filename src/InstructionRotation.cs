/*
 * Fills each instruction screen's texts from XmlLoader.data, then shows the screens one at a time,
 * switching every cycleTime seconds and wrapping back to the first.
 */
using System;
using UnityEngine;

[Serializable]
public class InstructionRotation : MonoBehaviour
{
	public GameObject[] screens;
	public float cycleTime = 5;

	private int currentScreen = 0;

	public void Start()
	{
		if (typeof(XmlLoader) != null && XmlLoader.data != null)
		{
			// The texts are set before NextScreen deactivates the screens, because GameObject.Find
			// only finds active objects. Screen i uses keys numbered i + 1, and only the second
			// screen has a Subtitle2.
			for (int i = 0; i < screens.Length; i++)
			{
				GameObject screen = screens[i];
				GameObject.Find(screen.name + "/Title").guiText.text = (string)XmlLoader.data.Find("screen" + (i + 1) + "_title").value;
				GameObject.Find(screen.name + "/Subtitle1").guiText.text = (string)XmlLoader.data.Find("screen" + (i + 1) + "_subtitle1").value;
				if (i == 1)
					GameObject.Find(screen.name + "/Subtitle2").guiText.text = (string)XmlLoader.data.Find("screen" + (i + 1) + "_subtitle2").value;
			}
		}
		else Debug.Log("XML data not found");

		NextScreen();
	}

	public void NextScreen()
	{
		if (currentScreen < screens.Length)
		{
			foreach (GameObject go in screens)
				go.SetActiveRecursively(false);

			screens[currentScreen].SetActiveRecursively(true);

			currentScreen++;

			if (currentScreen >= screens.Length)
				currentScreen = 0;

			// Each call schedules the next one; with no screens, nothing is shown and nothing is
			// scheduled.
			Invoke("NextScreen", cycleTime);
		}
	}

	public void Main()
	{
	}
}
