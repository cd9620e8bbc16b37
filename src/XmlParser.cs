/*
 * Recursive parser that turns an XML string into an XmlNode tree. GetNode reads one opening tag
 * and passes the rest to ExtractValue. ExtractValue takes any leading text as the value, parses
 * children through GetNode, then consumes the closing tag. Both return a pair of the remaining
 * input and the node. Malformed input throws through UNBALANCED or UNSUPPORTED.
 */
using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[System.Serializable]
public class XmlParser
{
	public XmlNode root;

	public XmlParser(string input)
	{
		// Null or empty input leaves root null, so ToString gives an empty string and Find gives
		// null.
		if (input == null || input.Length == 0)
			return;

		input.Trim();

		UnityScript.Lang.Array retVal = GetNode(input);
		if (retVal.length == 0)
			UNSUPPORTED(input);

		// Element 0 of the pair is the unconsumed text; element 1 is the parsed node.
		root = (XmlNode)retVal[1];
	}

	public override string ToString()
	{
		if (root != null)
			return root.ToString();
		else
			return string.Empty;
	}

	public XmlNode Find(string name)
	{
		if (root == null)
			return null;
		return Find(root, name);
	}

	/// <summary>
	/// Pre-order depth-first search: the node itself is tested before its children, in child order.
	/// </summary>
	public XmlNode Find(XmlNode node, object name)
	{
		if (object.Equals(node.name, name))
		{
			return node;
		}
		else
		{
			int i = 0;
			while (node.child != null && i < node.child.length)
			{
				XmlNode retVal = Find((XmlNode)node.child[i], name);
				if (retVal != null)
					return retVal;
				i++;
			}
			return null;
		}
	}

	public UnityScript.Lang.Array GetNode(string input)
	{
		input = input.Trim();
		// The input must start with "<" and contain "</" somewhere; otherwise an exception is
		// thrown.
		int open_begin = input.IndexOf("<");
		int open_end = input.IndexOf(">");
		int close = input.IndexOf("</");

		if (open_begin != 0 || close < 0)
			return (UnityScript.Lang.Array)UNSUPPORTED(input);

		// valid node becomes "b> foo bar </b>"
		input = input.Remove(0, 1);
		// open_end was measured before the leading "<" was removed, hence the -1; e.g. "<b> foo
		// </b>" gives tag "b" and leaves "foo </b>".
		string tag = input.Substring(0, open_end - 1).Trim();

		// valid node becomes "foo bar </b>"
		input = input.Substring(open_end).Trim();

		XmlNode node = new XmlNode(tag, null);
		object[] retVal = null;

		retVal = (object[])ExtractValue(input, node);
		if (retVal == null)
			return (UnityScript.Lang.Array)UNSUPPORTED(input);

		input = (string)retVal[0];

		if (input == null)
			return (UnityScript.Lang.Array)UNSUPPORTED(input);

		return new UnityScript.Lang.Array(input, node);
	}

	public object ExtractValue(string input, XmlNode node)
	{
		int open_begin = input.IndexOf("<");
		int close = input.IndexOf("</");

		if (open_begin < 0)
			return UNBALANCED(input);

		// Text before the first tag becomes the value, e.g. "foo </b>" sets value "foo".
		if (open_begin > 0)
		{
			// value_end should == '<'
			// if extract "bar" from "bar </b>"
			string value = input.Substring(0, open_begin).Trim();
			input = input.Substring(open_begin).Trim();
			node.value = value;
		}
		// process any children for this node
		open_begin = input.IndexOf("<");
		close = input.IndexOf("</");
		if (open_begin < 0)
			return UNBALANCED(input);
		// there are children so process them
		else if (open_begin != close)
		{
			open_begin = input.IndexOf("<");
			close = input.IndexOf("</");
			// Children are parsed while the next tag opens before the next closing tag; each child
			// returns the text left after it.
			while (open_begin >= 0 && open_begin < close)
			{
				UnityScript.Lang.Array output = GetNode(input);
				if (output == null)
					return UNSUPPORTED(input);
				input = (string)output[0];
				node.child.Push(output[1]);
				XmlNode child = (XmlNode)output[1];
				child.parent = node;
				open_begin = input.IndexOf("<");
				close = input.IndexOf("</");
			}
		}
		// <foo> <child /> <child /> </foo>
		open_begin = input.IndexOf("<");
		close = input.IndexOf("</");

		// this implies that it there are no children and that we found </foo> at index [0]
		if (open_begin < 0)
		return UNBALANCED(input);
		// A closing tag at the front is consumed through its ">", and the remaining text is
		// trimmed.
		if (open_begin == close)
		{
			int open_end = input.IndexOf(">");
			if (open_end < 0 || open_begin > open_end)
				return UNBALANCED(input);
			input = input.Substring(open_end + 1).Trim();
		}
		return new object[] { input, node };
		}

	private object UNBALANCED(string input)
	{
		throw new Exception("*** UNBALANCED XML @\n'" + input + "'");
	}

	private object UNSUPPORTED(string input)
	{
		throw new Exception("*** UNSUPPORTED XML @\n'" + input + "'");
	}
}
