using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the game as Unity would: the load screen, then the main scene with the missions named on
/// the command line, at 60 frames a second, printing what the game logs with its game time.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		var missions = new List<string>();
		float seconds = 60;
		int seed = 1;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--seconds") seconds = float.Parse(args[++i]);
			else if (args[i] == "--seed") seed = int.Parse(args[++i]);
			else missions.Add(args[i]);
		}
		if (missions.Count == 0) missions.AddRange(scenes.mission_names);
		string problem = scenes.check(missions);
		if (problem != null)
		{
			Console.Error.WriteLine(problem);
			return 2;
		}
		UnityEngine.Random.InitState(seed);
		Application.LogCallback print = (message, stack, type) => Console.WriteLine($"{Time.time,7:F2}  {message}");
		Application.logMessageReceived += print;
		scenes.register(missions.ToArray());
		Host.load_scene("load_screen");
		float wait = 0;
		for (int frame = 0; frame < seconds * 60; frame++)
		{
			// Where a mission waits for a tap, the player taps after a moment.
			wait = scenes.waits_for_tap() ? wait + 1f / 60 : 0;
			if (wait > 1.5f)
			{
				wait = 0;
				Host.press();
			}
			Host.step(1f / 60);
		}
		Console.WriteLine(scenes.summary());
		Application.logMessageReceived -= print;
		return 0;
	}
}
