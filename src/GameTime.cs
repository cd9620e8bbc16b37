/*
 * Shows the time left on a shared countdown as minutes and seconds, counted from the level's load.
 */
using System;
using UnityEngine;

[Serializable]
public class GameTime : MonoBehaviour
{
	public static float gameTime = 180;

	public void Update()
	{
		float remainingTime = GetTimeRemaining();
		// The value is clamped so that an expired clock shows 0:00.
		if (remainingTime < 0)
			remainingTime = 0;

		float remainingMinutes = Mathf.Floor(remainingTime / 60);

		// With 125.7 seconds left, minutes is 2 and seconds is floor(5.7) = 5, which is padded to
		// "05" and shown as "2:05".
		string remainingSeconds = Mathf.Floor(remainingTime - remainingMinutes * 60 ) + string.Empty;
		if (remainingSeconds.Length < 2)
			remainingSeconds = "0" + remainingSeconds;

		guiText.text = string.Empty + remainingMinutes + ":" + remainingSeconds;
	}

	public static float GetTimeRemaining()
	{
		return gameTime - Time.timeSinceLevelLoad;
	}

	public void Main()
	{
	}
}
