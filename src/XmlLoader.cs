/*
 * Loads an XML file located relative to the page URL, or next to a local fallback path when there
 * is no URL. It parses the file into the static data field, then waits until the next scene can be
 * streamed and loads it. The object survives scene loads.
 */
using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[System.Serializable]
public class XmlLoader : MonoBehaviour
{
	public string XML_FILE = "hancock_ff.xml";
	public static XmlParser data;

	public System.Collections.IEnumerator Start()
	{
		string URL;

		DontDestroyOnLoad(this);

		URL = Application.absoluteURL;
		if (URL == null || URL.Length == 0)
			URL = DEV_FILE;
		else
			URL = URL.Substring(0, URL.LastIndexOf("/"));

		// A path beginning with "/" is local, so it is given a file scheme.
		if (URL.IndexOf("/") == 0)
			URL = "file://" + URL;
		URL += "/xml/" + XML_FILE;

		WWW xml;

		xml = new WWW(URL);

		yield return xml;

		if (xml.error == null)
			data = new XmlParser(xml.data);
		Debug.Log(xml.error ?? data.ToString());

		// wait until the next level can be loaded
		while (!Application.CanStreamedLevelBeLoaded((Application.loadedLevel + 1)))
		{
			// Polls four times a second until the following scene index is available.
			yield return new WaitForSeconds(0.25f);
		}

		Application.LoadLevel(Application.loadedLevel + 1);

		yield return null;
	}

	public void Main()
	{
	}

	private string DEV_FILE = "/Users/developer/Proj/Hancock/HancockFF.uproj";
}
