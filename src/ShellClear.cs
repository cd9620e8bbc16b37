/*
 * Waits, checking after each frame's updates, until a level relative to the current one can be
 * streamed in, then calls NullGameShell once and disables itself.
 */
using UnityEngine;
using System;

[Serializable]
public class ShellClear : MonoBehaviour
{
	public int levelToWaitForOffset = 0;
	public int loadDelay = 0;
	public void LateUpdate ()
	{
		int nextLevel = Application.loadedLevel;
		// With an offset of 1 on level 3, this waits until level 4 can be loaded. With the default
		// 0, it checks the current level.
		if (!Application.CanStreamedLevelBeLoaded (nextLevel + levelToWaitForOffset))
			return;
		XCharacterController.NullGameShell ();
		enabled = false;
	}
	public void Main () {}
}
