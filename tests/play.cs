using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game as the example does: the main scene that the example builds, with the given
/// missions, stepped at 60 frames a second; what the game logs is kept in log.
/// </summary>
public static class play
{
	public static readonly List<string> log = new List<string>();

	static play()
	{
		Application.logMessageReceived += (message, stack, type) => log.Add(message);
	}

	/// <summary>A fresh main scene with these missions, run until the first one has started.</summary>
	public static void start(params string[] missions)
	{
		Host.reset();
		UnityEngine.Random.InitState(1);
		log.Clear();
		scenes.register(missions);
		Host.load_scene("main_game_scene");
		frames(2);
	}

	public static void frames(int n)
	{
		for (int i = 0; i < n; i++) Host.step(1f / 60);
	}

	public static void seconds(float s)
	{
		frames((int)(s * 60));
	}

	/// <summary>Steps until the condition holds, at most max_seconds of frames; says whether it held.</summary>
	public static bool until(Func<bool> condition, float max_seconds)
	{
		for (int i = 0; i < max_seconds * 60; i++)
		{
			if (condition()) return true;
			Host.step(1f / 60);
		}
		return condition();
	}

	/// <summary>Puts the hero's bike at the point, riding straight along +x.</summary>
	public static void place_hero(float x, float z)
	{
		_S.PL.HeroBikeT.position = new Vector3(x, 0, z);
		_S.PL.Hero_bike.movement_angle = 0;
		_S.PL.Hero_bike.cur_movement_angle = 0;
	}
}
