/*
 * Parsed XML element holding a tag name, an optional text value, a parent link and an array of
 * child nodes. ToString rebuilds the markup recursively.
 */
using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[System.Serializable]
public class XmlNode
{
	public string name;
	public object value;
	public XmlNode parent;
	public UnityScript.Lang.Array child;

	public XmlNode(string tag, object value)
	{
		this.child = new UnityScript.Lang.Array();
		this.name = tag;
		this.value = value;
	}

	public override string ToString()
	{
		return ToString(this);
	}

	/// <summary>
	/// The value is written only when it is Boo-true, e.g. node "a" with value "1" and child "b"
	/// gives "&lt;a&gt;1&lt;b&gt;&lt;/b&gt;&lt;/a&gt;"; attributes are never emitted.
	/// </summary>
	public string ToString(XmlNode node)
	{
		string buffer = string.Empty;

		if (Boo.Lang.Runtime.RuntimeServices.ToBool(node.value))
			buffer += ("<" + node.name + ">" + node.value);
		else
			buffer += ("<" + node.name + ">");

		int i = 0;

		while (node.child != null && i < node.child.length)
		{
			buffer += node.child[i].ToString();
			++i;
		}

		buffer += "</" + node.name + ">";
		return buffer;
	}
}
