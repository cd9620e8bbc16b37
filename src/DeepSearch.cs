/*
 * Finds a descendant transform by name depth first, checking each node's direct children before
 * going deeper, and returns null when nothing matches.
 */
using System;
using UnityEngine;

[Serializable]
public class DeepSearch : MonoBehaviour
{
	public static Transform Find(Transform t, string s)
	{
		Transform slot = t.Find(s);
		if (slot)
			return slot;

		var enumerator = t.GetEnumerator();
		while (enumerator.MoveNext())
		{
			Transform child = (Transform)enumerator.Current;

			slot = Find(child, s);

			if (slot)
				return slot;
		}

		return null;
	}

	public void Main()
	{
	}
}
