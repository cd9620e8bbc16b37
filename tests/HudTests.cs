using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class HudTests
{
	private static GUIText Label(string name, System.Type script)
	{
		GameObject label = new GameObject(name);
		label.AddComponent(script);
		return (GUIText)label.AddComponent(typeof(GUIText));
	}

	[Fact]
	public void GameScoreShowsThousandsSeparators()
	{
		Engine.Reset();
		XCharacterController.score_points = 1234567;
		GUIText score = Label("GameScore", typeof(GameScore));
		Engine.Step(0.02f);
		Assert.Equal("1,234,567", score.text);
	}
}
