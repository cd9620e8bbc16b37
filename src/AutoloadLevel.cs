/*
 * Once the level levelToLoadRelative steps ahead can be streamed (checked with
 * levelToWaitForOffset added), loads it after loadDelay seconds, or at once when Fire1 is held and
 * canSkip is set.
 */
using System;
using UnityEngine;

[Serializable]
public class AutoloadLevel : MonoBehaviour
{
	public int levelToWaitForOffset = 0;
	public int levelToLoadRelative = 1;
	public int loadDelay = 0;
	public bool canSkip = true;

	private float elapsed = 0;

	public void LateUpdate()
	{
		elapsed = Time.timeSinceLevelLoad;

		int level = Application.loadedLevel + levelToLoadRelative;

		if (!Application.CanStreamedLevelBeLoaded(level + levelToWaitForOffset))
			return;

		if (canSkip && Input.GetButton("Fire1"))
			Application.LoadLevel(level);
		else if (elapsed >= loadDelay)
		{
			Debug.Log("jumping to S" + level);

			Application.LoadLevel(level);

			elapsed = -16777215;
		}
	}

	public void Main()
	{
	}
}
