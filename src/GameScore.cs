/*
 * Shows XCharacterController.score_points as text, formatted with thousands separators by
 * AddCommas.
 */
using System;
using UnityEngine;

[Serializable]
public class GameScore : MonoBehaviour
{
	private string lastScore;

	/// <summary>
	/// Walks the characters from the right and puts a comma after every third one unless it is the
	/// first character, so "1234567" gives "1,234,567".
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
		string newScore = string.Empty + XCharacterController.score_points;

		if (newScore == lastScore)
			return;

		lastScore = AddCommas(newScore);
		guiText.text = lastScore;
	}

	public void Main()
	{
	}
}
