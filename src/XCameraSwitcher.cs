/*
 * Start runs a coroutine that, every switchDelay seconds, disables every camera in the array and
 * enables one picked at random, recording it in currentCamera. The coroutine ends only once the
 * array is null or empty.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class XCameraSwitcher : MonoBehaviour
{
	public float switchDelay = 10.0f;
	public Camera currentCamera;
	public Camera[] cameras;
	public IEnumerator SwitchCamera ()
	{
		while (cameras != null && cameras.Length>0)
		{
			for (int i = 0; i<cameras.Length; ++i)
				cameras[i].enabled = false;
			// The index is Floor(value × Length), so with 3 cameras a value of 0.5 picks index 1.
			// The same camera can be picked twice in a row.
			currentCamera = cameras[(int)Mathf.Floor(UnityEngine.Random.value*cameras.Length)];
			currentCamera.enabled = true;
			yield return new WaitForSeconds (switchDelay);
		}
		yield break;
	}
	public IEnumerator Start ()
	{
		yield return StartCoroutine (SwitchCamera());
	}
	public void Update () {}
	public void Main () {}
}
