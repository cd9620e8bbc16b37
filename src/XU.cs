/*
 * Static helpers that spawn copies of an object under a shared temporary root and search a
 * transform hierarchy by name. GetTempRoot and GetSysRoot look up their root object once and cache
 * it in a static field. They search again on any call where the cached value is missing. Clone
 * parents each copy under the temp root. The Fx variants then move the copy's children out,
 * destroy the wrapper object and return null.
 */
using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[System.Serializable]
public class XU : MonoBehaviour
{
	public static GameObject tempRoot;
	public static GameObject sysRoot;

	public void Main()
	{
	}

	/////////////////////////////////////////////////////////////////

	public static Transform GetTempRoot()
	{
		// A destroyed or never-found root tests false, so the scene lookup is retried; if it still
		// fails the caller gets null.
		if (!tempRoot)
			tempRoot = GameObject.Find("/..TEMPORARY");
		if (!tempRoot)
			return null;
		return tempRoot.transform;
	}

	public static Transform GetSysRoot()
	{
		if (!sysRoot)
			sysRoot = GameObject.Find("/..SYSTEM");
		if (!sysRoot)
			return null;
		return sysRoot.transform;
	}

	public static GameObject Clone(object original, Vector3 pos, Quaternion rot)
	{
		// Originals that are false under Boo's truth rules, such as null, yield null without
		// instantiating.
		if (!Boo.Lang.Runtime.RuntimeServices.ToBool(original)) return null;

		GameObject clone = (GameObject)UnityEngine.Object.Instantiate((UnityEngine.Object)original, pos, rot);
		if (clone)
		{
			Transform t = GetTempRoot();
			// With no temporary root the parent becomes null, leaving the clone at the scene's top
			// level.
			clone.transform.parent = t;
			clone.transform.position = pos;
			clone.transform.rotation = rot;
		}
		return clone;
	}

	public static GameObject CloneActivate(object original, Vector3 pos, Quaternion rot)
	{
		GameObject clone = Clone(original, pos, rot);
		if (clone)
			clone.SetActiveRecursively(true);
		return clone;
	}

	public static GameObject FxCloneActivate(object original, Vector3 pos, Quaternion rot)
	{
		GameObject clone = CloneActivate(original, pos, rot);
		// Children are copied to a list first because reparenting them while iterating the
		// transform would change the sequence being walked.
		System.Collections.Generic.List<Transform> children = new System.Collections.Generic.List<Transform>();
		foreach (Transform child in clone.transform)
			children.Add(child);
		foreach (Transform child in children)
			child.parent = GetTempRoot();
		// The children have already been moved out, so only the emptied wrapper is destroyed.
		UnityEngine.Object.Destroy(clone);
		return null;
	}

	public static GameObject FxCloneActivateReparent(object original, Transform newParent, Vector3 pos, Quaternion rot)
	{
		GameObject clone = CloneActivate(original, pos, rot);
		System.Collections.Generic.List<Transform> children = new System.Collections.Generic.List<Transform>();
		foreach (Transform child in clone.transform)
			children.Add(child);
		foreach (Transform child in children)
			child.parent = newParent;
		UnityEngine.Object.Destroy(clone);
		return null;
	}

	/// <summary>
	/// Search order: a match directly under t wins, then each child subtree is searched depth-first
	/// in sibling order.
	/// </summary>
	public static Transform Find(Transform t, string s)
	{
		Transform child = t.Find(s);
		if (child)
			return child;

		// Recurse with children
		foreach (Transform current in t)
		{
			Transform res = Find(current, s);
			if (res)
				return res;
		}
		return null;
	}
}
