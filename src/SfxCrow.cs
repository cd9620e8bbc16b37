/*
 * Each collision starts a coroutine that clones a shared sound-effect object at the first contact
 * point, repeating while the copies count lasts with a pause between clones, then disables the
 * component.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class SfxCrow : MonoBehaviour
{
	public static GameObject soundEffect;
	public int copies = 2;
	public float delay = 0.2f;
	public IEnumerator SpawnEffect (Collision collision)
	{
		if (null == soundEffect)
			soundEffect = GameObject.Find ("/.FxObjects/SfxCrow");
		// copies is an instance field, so every collision's coroutine shares one countdown. Once
		// it is spent, later collisions spawn nothing, and if the effect object is missing the
		// loop still counts down without waiting.
		while (copies-- > 0)
		{
			if (null != soundEffect)
			{
				foreach (ContactPoint contact in collision.contacts)
				{
					XU.FxCloneActivate (soundEffect, contact.point, Quaternion.identity);
					break;
				}
				yield return new WaitForSeconds (delay);
			}
		}
		enabled = false;
		yield break;
	}
	public void OnCollisionEnter (Collision collision)
	{
		StartCoroutine (SpawnEffect (collision));
	}
	public void Main ()
	{
	}
}
