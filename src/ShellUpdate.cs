/*
 * On start, calls XCharacterController.UpdateGameShell once for the new scene.
 */
using UnityEngine;
using System;

[Serializable]
public class ShellUpdate : MonoBehaviour
{
	public void Start ()
	{
		XCharacterController.UpdateGameShell ();
	}
	public void Main () {}
}
