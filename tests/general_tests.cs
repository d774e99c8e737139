/*
 * Plays the general's mission through the play harness: the general appearing behind the hero, the
 * difficulty tiers, sword strikes, and the eyes leaving once the general's lives are gone. The
 * general is reached through the pool and the mission through the current mission object, both
 * read fresh on every access. For the tier checks the scene is built by hand, so the zone and the
 * main-game flag can be set before any frame runs.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class general_tests
{
	static mt09_general general => _S.POOL.general;

	static mt09_general_skeleton mission => _S.LVLS.current_mission.GetComponent<mt09_general_skeleton>();

	[Fact]
	public void general_comes_50_behind_walks_up_to_the_hero_and_a_thrown_back_bomb_ends_the_mission()
	{
		play.start("general");
		Assert.True(play.until(() => general.gameObject.active, 10));
		// The general appears 49 to 51 units behind the hero in x.
		Assert.InRange(_S.PL.HeroBikeT.position.x - general.transform.position.x, 49, 51);
		Assert.True(play.until(() => _S.PL.HeroBikeT.position.x - general.transform.position.x < 6, 5));
		Assert.True(play.until(() => play.log.Contains("mission ended: general"), 20));
		Assert.Contains("score hit_general +300", play.log);
		Assert.False(_S.PL.Hero_bike.crashed());
	}

	/// <summary>A fresh main scene with the general's mission, started at that level.</summary>
	static mt09_general_skeleton started_at(int lvl, bool main_game)
	{
		Host.reset();
		scenes.register("general");
		Host.load_scene("main_game_scene");
		// Both values are set right after the load and before any frame is stepped.
		_S.PL.current_zone = anji.cod(lvl);
		_S.PL.help.main_game = main_game;
		play.frames(3);
		return mission;
	}

	[Fact]
	public void tiers_follow_the_general_level_in_the_main_game_and_stay_lowest_outside_it()
	{
		// level, main game: sword, lives, steps to attack, walled land
		var tiers = new (int, bool, bool, int, int, bool)[]
		{
			(6, false, false, 1, 1, false),
			(2, true, true, 2, 1, false),
			(3, true, true, 2, 2, false),
			(4, true, true, 3, 3, false),
			(5, true, true, 3, 3, true),
			(6, true, true, 3, 4, true),
		};
		// Level 6 outside the main game gets the lowest tier, and levels 2 to 6 inside it raise
		// the tier step by step.
		foreach (var (lvl, main_game, sword, lives, steps, walls) in tiers)
		{
			mt09_general_skeleton GS = started_at(lvl, main_game);
			Assert.Equal((sword, lives, steps, walls), (GS.using_sword, GS.gen_cur_lifes, GS.steps2attak, _S.POOL.walls.Count > 0));
		}
	}

	/// <summary>
	/// Switching sword_hit off and then on again counts as one strike per call.
	/// </summary>
	static void strike()
	{
		general.sword_hit.active = false;
		general.sword_hit.active = true;
	}

	[Fact]
	public void sword_strike_costs_a_life_by_the_hero_rule_and_pushes_the_hero_toward_the_road_centre()
	{
		play.start("general");
		Assert.True(play.until(() => general.gameObject.active, 10));
		bike hero = _S.PL.Hero_bike;
		float x = _S.PL.HeroBikeT.position.x;
		// The general stands at z 2, so a hero at z 0.7 is 1.3 away and out of reach, while one at
		// z 2.5 is 0.5 away and in reach.
		general.transform.position = new Vector3(x - 5, 0, 2);

		// farther than 1.25 in z: untouched
		play.place_hero(x, 0.7f);
		strike();
		Assert.Equal(3, _S.PL.hero_lifes.Count);
		Assert.Equal(0.7f, _S.PL.HeroBikeT.position.z, 3);

		// within reach, no cooldown: a life, cooldown 1, set one unit toward z 0 and steered there
		play.place_hero(x, 2.5f);
		strike();
		Assert.Equal(2, _S.PL.hero_lifes.Count);
		Assert.Equal(1f, hero.god_culldown);
		Assert.Equal(1f, _S.PL.HeroBikeT.position.z, 3);
		Assert.Equal(-45f, hero.movement_angle);
		Assert.True(hero.auto_drift);

		// cooldown running: no life, the cooldown kept within 0.3..1
		hero.god_culldown = 0.1f;
		strike();
		Assert.Equal(2, _S.PL.hero_lifes.Count);
		// A cooldown of 0.1 is raised to the lower bound of 0.3.
		Assert.Equal(0.3f, hero.god_culldown, 3);

		// no lives and no cooldown: the bike crashes away from the strike
		hero.god_culldown = 0;
		_S.PL.hero_lifes.Clear();
		play.place_hero(x, 2.5f);
		play.frames(1);
		// The general is put back after the frame because it may have moved during it.
		general.transform.position = new Vector3(x - 5, 0, 2);
		strike();
		Assert.True(hero.crashed());
		// The hero stands at z 2.5, above the strike at z 2, so being thrown away from it means a
		// positive z velocity.
		Assert.True(hero.GetComponent<Rigidbody>().velocity.z > 0);
	}

	[Fact]
	public void eyes_stay_on_the_general_until_its_lives_are_gone_then_fly_off_and_explode_and_the_mission_ends()
	{
		play.start("general");
		Assert.True(play.until(() => general.gameObject.active, 10));
		mt09_eyes eye = general.eyes[0];
		play.seconds(1);
		Assert.Equal(general.transform, eye.transform.parent.parent);
		Assert.False(eye.transform.GetChild(0).gameObject.active);

		mission.gen_cur_lifes = 0;
		play.frames(1);
		Assert.Null(eye.transform.parent);
		var path = new List<Vector3>();
		// The eye's path is recorded frame by frame until the eye is destroyed, which makes it
		// test false, or until 120 frames have passed.
		while (eye && path.Count < 120)
		{
			path.Add(eye.transform.position);
			play.frames(1);
		}
		Assert.False(eye);
		Assert.True(path[path.Count - 1].x > path[0].x + 5);
		// The blast is expected about 2 units ahead in x of the eye's last position.
		Vector3 blast = path[path.Count - 1] + new Vector3(2, 0, 0);
		Assert.Contains(Object.FindObjectsOfType<bang>(), b => (b.transform.position - blast).magnitude < 1);
		Assert.True(play.until(() => play.log.Contains("mission ended: general"), 2));
		Assert.False(general.gameObject.active);
	}
}
