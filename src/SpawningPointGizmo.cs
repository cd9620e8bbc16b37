/*
 * Draws a red wire sphere of radius 1 at the object's position in the editor's gizmo view.
 */
using UnityEngine;
using System;

[Serializable]
public class SpawningPointGizmo : MonoBehaviour
{
	public void OnDrawGizmos ()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(transform.position,1.0f);
	}
	public void Main () {}
}
