/*
 * Shows XCharacterController.score_toll as a dollar amount with thousands separators.
 */
using System;
using UnityEngine;

[Serializable]
public class GameToll : MonoBehaviour
{
	private string lastScore;

	/// <summary>
	/// Each third digit from the right gets a comma before it unless that digit leads, so "45000"
	/// becomes "45,000"; the argument must be a string or the cast fails.
	/// </summary>
	public string AddCommas(object s)
	{
		string output = string.Empty;
		string text = (string)s;

		int j = 0;

		for (int i = text.Length - 1; i >= 0; --i)
		{
			j++;

			output = text[i] + output;

			if (j == 3)
			{
				j = 0;
				if (i != 0)
					output = "," + output;
			}
		}

		return output;
	}

	public void Update()
	{
		string newScore = string.Empty + XCharacterController.score_toll;

		if (newScore == lastScore)
			return;

		lastScore = AddCommas(newScore);
		guiText.text = "$" + lastScore;
	}

	public void Main()
	{
	}
}
