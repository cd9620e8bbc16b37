/*
 * On start, calls the host page's sendTo function with ScoreBar, gameEnds and the static score
 * points and toll values.
 */
using UnityEngine;
using System;

[Serializable]
public class ShellExitGame : MonoBehaviour
{
	public void Start ()
	{
		Application.ExternalCall ("sendTo", "ScoreBar", "gameEnds", XCharacterController.score_points, XCharacterController.score_toll);
	}
	public void Main () {}
}
