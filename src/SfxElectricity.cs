/*
 * On each collision, finds the shared sound-effect object and caches it in a static field, then
 * clones it at the first contact point. Does nothing if the object is not found.
 */
using UnityEngine;
using System;

[Serializable]
public class SfxElectricity : MonoBehaviour
{
	public static GameObject soundEffect;
	public void SpawnEffect (Collision collision)
	{
		if (null == soundEffect)
			soundEffect = GameObject.Find ("/.FxObjects/SfxElectricity");
		if (null == soundEffect)
			return;
		foreach (ContactPoint contact in collision.contacts)
		{
			XU.FxCloneActivate( soundEffect, contact.point, Quaternion.identity );
			// Leaving after one pass keeps only the first contact point.
			break;
		}
	}
	public void OnCollisionEnter (Collision collision)
	{
		SpawnEffect (collision);
	}
	public void Main() {}
}
