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
		Transform found = t.Find(s);
		if (found)
			return found;

		var enumerator = t.GetEnumerator();
		while (enumerator.MoveNext())
		{
			Transform child = (Transform)enumerator.Current;

			found = Find(child, s);

			if (found)
				return found;
		}

		return null;
	}

	public void Main()
	{
	}
}
