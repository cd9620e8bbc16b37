/*
 * Keeps the movie texture on this object's renderer looping, and restarts it whenever it is not
 * playing.
 */
using System;
using UnityEngine;

[Serializable]
public class XVideoPlayer : MonoBehaviour
{
	public void Start()
	{
		((MovieTexture)renderer.material.mainTexture).loop = true;
	}

	public void Update()
	{
		if (((MovieTexture)renderer.material.mainTexture).isPlaying == false)
			((MovieTexture)renderer.material.mainTexture).Play();
	}

	public void Main()
	{
	}
}
