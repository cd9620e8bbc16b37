/*
 * Holds two float settings and a collision handler that does nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class FxMassacreModel : MonoBehaviour
{
	public float distortSize = 0.08f;
	public float distortProbability = 0.05f;

	public void OnCollisionEnter()
	{
	}

	public void Main()
	{
	}
}
