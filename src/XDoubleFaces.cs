/*
 * Appends a second copy of every triangle of this object's mesh with its winding reversed, so the
 * mesh shows from both sides. This runs once in Start.
 */
using System;
using UnityEngine;

[Serializable]
public class XDoubleFaces : MonoBehaviour
{
	public void Start()
	{
		object component = GetComponent(typeof(MeshFilter));
		// With no MeshFilter on this object there is no mesh to change, so Start exits and leaves
		// the object as it is.
		if (!Boo.Lang.Runtime.RuntimeServices.ToBool((component)))
		{
			return;
		}
		Mesh mesh = (Mesh)Boo.Lang.Runtime.RuntimeServices.Coerce(Boo.Lang.Runtime.RuntimeServices.GetProperty(component, "mesh"), typeof(Mesh));
		UnityScript.Lang.Array indices = new UnityScript.Lang.Array();
		for (int i = 0; i < UnityScript.Lang.Extensions.get_length(mesh.triangles); i += 3)
		{
			int[] first = mesh.triangles;
			indices.Push(first[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(first, i)]);
			int[] second = mesh.triangles;
			indices.Push(second[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(second, checked(i + 1))]);
			int[] third = mesh.triangles;
			indices.Push(third[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(third, checked(i + 2))]);
		}
		// The second pass swaps the first two indices of each triangle, so triangle (0,1,2) is
		// added again as (1,0,2) and faces the other way.
		for (int i = 0; i < UnityScript.Lang.Extensions.get_length(mesh.triangles); i += 3)
		{
			int[] first = mesh.triangles;
			indices.Push(first[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(first, checked(i + 1))]);
			int[] second = mesh.triangles;
			indices.Push(second[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(second, i)]);
			int[] third = mesh.triangles;
			indices.Push(third[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(third, checked(i + 2))]);
		}
		// The list now holds twice as many indices as before, for example 12 become 24, with all
		// the original triangles first.
		mesh.triangles = (int[])indices.ToBuiltin(typeof(int));
	}
}
