/*
 * An empty component: it has no fields, and its Main method does nothing.
 */
using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[System.Serializable]
public class XmlParserUtilLib : MonoBehaviour
{
	public void Main()
	{
	}
}
