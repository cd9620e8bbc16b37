/*
 * Shows the next level's stream progress by picking one of the pbar textures, of which there must
 * be at least one.
 */
using System;
using UnityEngine;

[Serializable]
public class PreloaderBar : MonoBehaviour
{
	public Texture2D[] pbar;

	public void Update()
	{
		int level = Application.loadedLevel + 1;
		float mult = pbar.Length - 1f;
		float progress = Application.GetStreamProgressForLevel(level) * mult;

		Debug.Log("level " + level + " progress: " + Application.GetStreamProgressForLevel(level) + " / " + progress);

		// With five textures, a progress of 0.6 gives index 2, and a full load gives index 4.
		guiTexture.texture = pbar[(int)Mathf.Floor(progress)];
	}

	public void Main()
	{
	}
}
