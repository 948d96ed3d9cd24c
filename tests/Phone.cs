using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game on a phone, played as a player plays it: taps, arrow keys and frames of simulated time.
/// </summary>
static class Phone
{
	/// <summary>Starts the game from scene 0, on a new phone unless reset is false; inspector edits scene 1 as
	/// the Inspector would.</summary>
	public static GameProcessController Start(Action<GameProcessController> inspector = null, bool reset = true)
	{
		if (reset)
		{
			Engine.Reset();
		}
		Scenes.Register();
		var build = SceneManager.s_BuildScenes[1];
		SceneManager.s_BuildScenes[1] = () =>
		{
			build();
			inspector?.Invoke(UnityEngine.Object.FindObjectOfType<GameProcessController>());
		};
		Engine.LoadScene(0);
		Wait(1);
		return UnityEngine.Object.FindObjectOfType<GameProcessController>();
	}

	public static GameProcessController Play(Action<GameProcessController> inspector = null, bool reset = true)
	{
		var gpc = Start(inspector, reset);
		Tap("Play");
		return gpc;
	}

	/// <summary>Kills the first enemy, then lets the time bar run out until the game-over screen.</summary>
	public static GameProcessController Lose(Action<GameProcessController> inspector = null, bool reset = true)
	{
		var gpc = Play(inspector, reset);
		Strike(gpc);
		Until(() => Shows("GameOver"));
		return gpc;
	}

	public static void Wait(float seconds)
	{
		for (int frame = 0; frame < seconds * 60; frame++)
		{
			Engine.Step(1f / 60);
		}
	}

	public static void Until(Func<bool> condition)
	{
		for (int frame = 0; !condition(); frame++)
		{
			Assert.True(frame < 60 * 30, "waited 30 seconds");
			Engine.Step(1f / 60);
		}
	}

	public static void Tap(string name)
	{
		Assert.True(Engine.Tap(name), name + " is not on the screen");
		Wait(1);
	}

	/// <summary>Releases the arrow key of the side whose enemy stands in the strike zone.</summary>
	public static void Strike(GameProcessController gpc)
	{
		var left = gpc.m_EnemiesController.m_LeftEnemies.Exists(enemy => enemy.m_RoundsAlive == 2);
		Engine.ReleaseKey(left ? KeyCode.LeftArrow : KeyCode.RightArrow);
		Wait(0.4f);
	}

	public static bool Shows(string name) => GameObject.Find(name) != null;

	public static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;
}
