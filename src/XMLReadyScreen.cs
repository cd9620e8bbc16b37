/*
 * In Start, sets the ready screen's title and first subtitle from XmlLoader data, and only logs
 * when no data is loaded.
 */
using System;
using UnityEngine;

[Serializable]
public class XMLReadyScreen : MonoBehaviour
{
	public void Start()
	{
		if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(typeof(XmlLoader), null) || Boo.Lang.Runtime.RuntimeServices.EqualityOperator(XmlLoader.data, null))
		{
			Debug.Log("XML data not found");
			return;
		}
		// Both labels are found by path, so renaming the ReadyScreen children breaks these
		// lookups.
		GameObject title = GameObject.Find("ReadyScreen/Title");
		title.guiText.text = (string)Boo.Lang.Runtime.RuntimeServices.Coerce(XmlLoader.data.Find("ready_title").value, typeof(string));
		GameObject subtitle = GameObject.Find("ReadyScreen/Subtitle1");
		subtitle.guiText.text = (string)Boo.Lang.Runtime.RuntimeServices.Coerce(XmlLoader.data.Find("ready_subtitle1").value, typeof(string));
	}
}
