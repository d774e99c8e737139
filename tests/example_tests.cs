/*
 * Runs Program.Main the way the command line would, with Console output and error sent to one
 * buffer. The original streams are restored in finally even when Main throws, so later tests still
 * log to the console. The text is then matched against the expected scene loads, mission order and
 * closing summary.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class example_tests
{
	static string run(params string[] args)
	{
		TextWriter out_before = Console.Out, err_before = Console.Error;
		var text = new StringWriter();
		Console.SetOut(text);
		Console.SetError(text);
		try
		{
			Host.reset();
			// Main's return code is expected to be 2 when the first argument is race and 0
			// otherwise.
			Assert.Equal(args[0] == "race" ? 2 : 0, Program.Main(args));
		}
		finally
		{
			Console.SetOut(out_before);
			Console.SetError(err_before);
		}
		return text.ToString();
	}

	[Fact]
	public void the_command_runs_the_load_screen_then_the_named_missions_tapping_at_the_tavern_and_sums_up()
	{
		string log = run("tavern", "race", "--seconds", "7", "--seed", "1");
		Assert.Contains("0.00  scene loaded: load_screen", log);
		Assert.Contains("scene loaded: main_game_scene", log);
		Assert.True(log.IndexOf("mission started: tavern") < log.IndexOf("mission started: race"));
		Assert.Contains("label 0", log);
		Assert.Matches(@"mission race, hero x \d+\.\d, lives 3, score 0, skulls 0, missions finished 1\s*$", log);
		Assert.Contains("a race starts from the tavern", run("race", "tavern"));
	}
}
