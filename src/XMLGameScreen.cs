/*
 * In Awake, fills four on-screen text labels from entries of the shared XmlLoader data, finding
 * each label by a fixed scene path and each text by a key.
 */
using System;
using UnityEngine;

[Serializable]
public class XMLGameScreen : MonoBehaviour
{
	public void Awake()
	{
		// When the loaded data is null, only a log line is written and the labels keep their scene
		// text.
		if (Boo.Lang.Runtime.RuntimeServices.EqualityOperator(typeof(XmlLoader), null) || Boo.Lang.Runtime.RuntimeServices.EqualityOperator(XmlLoader.data, null))
		{
			Debug.Log("XML data not found");
			return;
		}
		// Each lookup needs an object at that path with a GUIText, and the key must be present in
		// the data.
		GameObject scoreLabel = GameObject.Find("UiScoreBar/GameScoreLabel");
		scoreLabel.guiText.text = (string)Boo.Lang.Runtime.RuntimeServices.Coerce(XmlLoader.data.Find("score_label").value, typeof(string));
		GameObject tollLabel = GameObject.Find("UiScoreBar/GameTollLabel");
		tollLabel.guiText.text = (string)Boo.Lang.Runtime.RuntimeServices.Coerce(XmlLoader.data.Find("toll_label").value, typeof(string));
		GameObject hurryMessage = GameObject.Find("UiHurry/FxHurryMessage");
		hurryMessage.guiText.text = (string)Boo.Lang.Runtime.RuntimeServices.Coerce(XmlLoader.data.Find("hurry_message").value, typeof(string));
		GameObject waypointMessage = GameObject.Find("UiWaypoint/FxWaypointMessage");
		waypointMessage.guiText.text = (string)Boo.Lang.Runtime.RuntimeServices.Coerce(XmlLoader.data.Find("waypoint_message").value, typeof(string));
	}
}
