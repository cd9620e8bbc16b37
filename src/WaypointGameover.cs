/*
 * Counts entries by HANCOCK into this trigger against a static total and shows the progress in a
 * text counter. When the count runs out, it shows the cleared banner and creates a GameOver
 * object. That object's AutoloadLevel takes levelToLoadRelative from nextLevelRelative, waits one
 * second and can be skipped. Awake resets the shared state, and LEVEL_ENDED lets GameOver act only
 * once per level.
 */
using UnityEngine;
using System;

[Serializable]
public class WaypointGameover : MonoBehaviour
{
	public float gameoverDelay = 1.0f;

	public static int totalTriggers = 14;
	/// <summary>
	/// These statics are shared by all instances, so entries into any of these triggers reduce the
	/// same count.
	/// </summary>
	public static int numTriggers = totalTriggers;
	public static bool LEVEL_ENDED = false;
	public static GameObject ui_waypoints_done;
	public static GameObject ui_waypoint_count;

	public int nextLevelRelative = 1;
	public void Awake ()
	{
		// Each instance's Awake resets the count and the flag, so a new level starts fresh.
		numTriggers = totalTriggers;
		LEVEL_ENDED = false;
		if (!ui_waypoints_done)
			ui_waypoints_done = GameObject.Find ("UiCheckpointsCleared");
		if (ui_waypoints_done)
			ui_waypoints_done.SetActiveRecursively( false );
		if (!ui_waypoint_count)
			ui_waypoint_count = GameObject.Find ("UiWaypoint/FxWaypointCount");
	}
	public void OnTriggerEnter (Collider other)
	{
		if (other && other.gameObject.name == "HANCOCK")
		{
			// Nothing marks this trigger as used, so re-entering it counts again.
			--numTriggers;
			if (ui_waypoint_count)
				ui_waypoint_count.guiText.text = "[" + (totalTriggers-numTriggers) + " / " + totalTriggers + "]";
			if (numTriggers <= 0)
			{
				transform.parent = null;
				if (ui_waypoints_done)
					ui_waypoints_done.SetActiveRecursively( true );
				Debug.Log ("exiting immediately");
				GameOver ();
			}
		}
	}
	public void DelayedExit ()
	{
		XCharacterController.GameOver ();
		enabled = false;
	}
	public static void Cheat ()
	{
		// With the count at zero, the next HANCOCK entry takes it below zero and ends the level.
		numTriggers=0;
	}
	public void GameOver ()
	{
		// This guard keeps several triggers from each creating a GameOver loader.
		if (LEVEL_ENDED)
			return;
		LEVEL_ENDED = true;
		GameObject nextGame = new GameObject ("GameOver");
		AutoloadLevel autoloader = nextGame.gameObject.AddComponent ("AutoloadLevel") as AutoloadLevel;
		autoloader.levelToLoadRelative = nextLevelRelative;
		autoloader.loadDelay = 1;
		autoloader.canSkip = true;
	}
	public void Main () {}
}
