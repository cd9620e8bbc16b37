/*
 * When any collider enters this trigger, passes the assigned spawningPoint to
 * XMainController.SetNewSpawningPoint.
 */
using System;
using UnityEngine;

[Serializable]
public class SetNewSpawningPoint : MonoBehaviour
{
	public GameObject spawningPoint;

	public void OnTriggerEnter(Collider other)
	{
		if (spawningPoint)
			XMainController.SetNewSpawningPoint(spawningPoint);
	}

	public void Main()
	{
	}
}
