/*
 * Starts playback once, at Start, when this GUITexture shows a movie texture.
 */
using System;
using UnityEngine;

[Serializable]
public class FxPlayMovieTexture : MonoBehaviour
{
	public void Start()
	{
		if (guiTexture && guiTexture.texture && guiTexture.texture.GetType() == typeof(MovieTexture))
			((MovieTexture)guiTexture.texture).Play();
	}

	public void Main()
	{
	}
}
