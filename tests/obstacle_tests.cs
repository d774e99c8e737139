/*
 * Builds a race whose ground is the plain start piece plus chosen pieces, then checks each
 * obstacle against the hero or the rival: trees, ice, fish, baskets, lava holes, and a villager
 * chased by skeletons. The race helper taps through the tavern, queues the pieces, waits out the
 * start countdown and freezes the rival, so only the hero moves. The other helpers find the first
 * live component of a type, place the hero relative to it, and read clips, log lines and lives.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class obstacle_tests
{
	/// <summary>
	/// A race whose ground is the plain start piece, then these pieces of the race (1 obstacles at
	/// x 15, 2 villager), run until it starts; the rival waits at the start.
	/// </summary>
	internal static mt04_race race(params int[] pieces)
	{
		play.start("tavern", "race");
		// The tap at the tavern starts the race mission on the next frame.
		Host.press();
		play.frames(1);
		mt04_race race = _S.LVLS.current_mission.GetComponent<mt04_race>();
		// Piece 0 goes into the load list first so the chosen pieces follow the plain start
		// ground.
		_S.LVLS.Load_List.Add(race.GR_land[0]);
		foreach (int p in pieces) _S.LVLS.Load_List.Add(race.GR_land[p]);
		play.until(() => race.start_timer <= 0, 3);
		// Freezing the rival keeps it at the start, clear of the obstacles.
		race.opp_bike_S.movement_enable = false;
		race.opp_bike_S.cur_movement_speed = 0;
		return race;
	}

	static T find<T>() where T : Component => Object.FindObjectsOfType<T>()[0];
	static bool played(string clip) => _S.AU.fx_source.played.Exists(c => c.name.StartsWith(clip));
	static bool logged(string line) => play.log.Contains(line);
	static int lives => _S.PL.hero_lifes.Count;

	static void hero_at(Component c, float dx = 0) => play.place_hero(c.transform.position.x + dx, c.transform.position.z);
	/// <summary>
	/// The pool wall within 2 units of the obstacle is the wall that belongs to it.
	/// </summary>
	static Transform wall_by(Component c) => _S.POOL.walls.Find(w => (w.position - c.transform.position).magnitude < 2);

	[Fact]
	public void skeleton_bones_fly_fall_bounce_fade_and_are_destroyed()
	{
		play.start("tavern");
		_S.POOL.add_skeleton_bones(new Vector3(5, 1, 0), 3);
		garbage[] bones = Object.FindObjectsOfType<garbage>();
		garbage bone = bones[0];
		float top = 0, alpha = 1;
		bool landed = false, bounced = false;
		// Each frame the loop tracks the bone's greatest height, whether it has touched y 0,
		// whether it rose again after landing, and the alpha of its tint. It stops early once the
		// bone is destroyed.
		for (int i = 0; i < 60 && bone; i++)
		{
			play.frames(1);
			if (!bone) break;
			top = Mathf.Max(top, bone.transform.position.y);
			bounced |= landed && bone.veloc.y > 0;
			landed |= bone.transform.position.y == 0;
			alpha = bone.transform.GetChild(0).GetComponent<MeshRenderer>().material.GetColor("_TintColor").a;
		}
		Assert.True(top > 2 && landed && bounced && alpha < 0.5f);
		Assert.Equal(3, bones.Length);
		Assert.True(play.until(() => !bones.Any(b => b), 1));
	}

	[Fact]
	public void tree_swings_when_the_hero_rides_into_it_and_costs_a_life()
	{
		race(1);
		obst_tree tree = find<obst_tree>();
		Assert.False(wall_by(tree).gameObject.active);
		// Placing the hero 1.5 behind the tree in x lets it ride into the tree within a few
		// frames.
		hero_at(tree, -1.5f);
		Assert.True(play.until(() => played("hit_wood"), 1) && Object.FindObjectsOfType<MeshRenderer>().Any(r => r.name == "hit_obstacle(Clone)"));
		play.frames(20);
		Assert.True(tree.root.localEulerAngles.y != 0 && lives == 2);
	}

	[Fact]
	public void ice_spikes_rise_near_the_hero_and_shatter_into_falling_pieces()
	{
		race(1);
		obst_ice ice = find<obst_ice>();
		// At 9 units behind, the spikes are still down after one frame and rise only as the hero
		// closes in.
		hero_at(ice, -9);
		play.frames(1);
		Assert.False(ice.root.gameObject.active);
		Assert.True(play.until(() => ice.root.gameObject.active, 1) && played("ice_up") && wall_by(ice).GetComponent<walls_crash>().enabled);
		Assert.True(play.until(() => played("hit_ice"), 2) && lives == 2);
		Assert.True(play.until(() => !ice.prts[0].GO.active, 1));
		Assert.True(play.until(() => !ice.gameObject.active, 2));
	}

	[Fact]
	public void fish_swims_in_leaps_and_bites_the_bike_in_reach()
	{
		race(1);
		obst_fish fish = find<obst_fish>();
		// The hero is frozen just past the fish, inside its reach, so the bite has to land.
		hero_at(fish, 0.3f);
		_S.PL.Hero_bike.movement_enable = false;
		_S.PL.Hero_bike.cur_movement_speed = 0;
		play.frames(10);
		Assert.True(fish.fish_swim.gameObject.active);
		Assert.True(play.until(() => lives == 2, 3) && fish.fish_jump.gameObject.active);
		Assert.True(play.until(() => !fish.gameObject.active, 2) && played("fish"));
	}

	[Fact]
	public void basket_knocked_along_the_road_lands_as_a_sand_tower_that_scores_and_breaks_on_the_next_bike()
	{
		race(1);
		obst_basket basket = find<obst_basket>();
		hero_at(basket, -1.5f);
		// The bike that knocked it keeps its lives through the flight, though it rides by the tower's place.
		Assert.True(play.until(() => logged("score sand_tower +100"), 2) && lives == 3);
		// The tower lands more than 5 units ahead of where the basket stood.
		Assert.True(basket.sand_tower.gameObject.active && basket.sand_tower.position.x > basket.transform.position.x + 5);
		Assert.True(play.until(() => basket.break_tower > 0, 2) && lives == 2);
		Assert.True(play.until(() => !basket.gameObject.active, 2));
	}

	[Fact]
	public void lava_hole_opens_ahead_of_the_hero_and_burns_him()
	{
		race(1);
		obst_hell hell = find<obst_hell>();
		hero_at(hell, -4);
		play.frames(1);
		Assert.False(hell.lava.active);
		Assert.True(play.until(() => hell.lava.active, 1) && played("lava_hole"));
		Assert.True(play.until(() => lives == 2, 1) && _S.PL.Hero_bike.burning > 0 && _S.PL.Hero_biker.burning > 0);
	}

	[Fact]
	public void hero_kills_the_five_skeletons_chasing_the_villager_who_then_celebrates_saved()
	{
		race(2);
		mt02_save_the_fugitives mission = _S.LVLS.current_mission.AddComponent<mt02_save_the_fugitives>();
		npc_scared villager = find<npc_scared>();
		play.place_hero(10, 0);
		play.frames(30);
		Transform v = villager.transform;
		Assert.True(v.position.x > 25.5f);
		// The skeletons stand in a line behind the villager, spaced 1.1 apart from 1.5 back: x −
		// 1.5 for the first and x − 5.9 for the fifth, within 0.1.
		for (int i = 0; i < 5; i++) Assert.Equal(v.position.x - 1.5f - 1.1f * i, villager.persecutors[i].transform.position.x, 0.1);
		// Killed first, the nearest ones leave the line: the living close up behind the villager.
		hero_at(villager.persecutors[0].transform);
		play.frames(2);
		var living = villager.persecutors.Where(s => s.GetComponent<npc_life>().life > 0).ToList();
		for (int i = 0; i < living.Count; i++) Assert.Equal(v.position.x - 1.5f - 1.1f * i, living[i].transform.position.x, 0.1);
		foreach (GameObject s in villager.persecutors)
		{
			hero_at(s.transform);
			play.frames(2);
		}
		Assert.Equal(5, play.log.Count(l => l == "score kill_simple_skeleton +50"));
		Assert.True(logged("score saved_scared_npc +200") && played("forgitive_gladness"));
		Assert.Equal(npc_scared._npc_do.gladness, villager.npc_do);
		// The kills count as five skulls and one saved villager.
		Assert.Equal(1, mission.saved);
		Assert.Equal(5, _S.PL.cur_stat.skulls);
	}

	/// <summary>The tree afresh (its OnEnable forgets the last bike), with this bike riding into it.</summary>
	static void ride_into_tree(obst_tree tree, bike b)
	{
		tree.gameObject.active = false;
		tree.gameObject.active = true;
		b.transform.position = tree.transform.position;
		play.frames(1);
	}

	[Fact]
	public void hero_rule_costs_a_life_only_after_the_cooldown_and_crashes_the_hero_with_none_left()
	{
		race(1);
		obst_tree tree = find<obst_tree>();
		bike hero = _S.PL.Hero_bike;
		ride_into_tree(tree, hero);
		Assert.Equal(2, lives);
		Assert.Equal(1f, hero.god_culldown);
		// A hit during the cooldown costs no life and brings the cooldown into 0.3..1, so 3
		// becomes 1.
		hero.god_culldown = 3;
		ride_into_tree(tree, hero);
		Assert.Equal(2, lives);
		Assert.Equal(1f, hero.god_culldown);
		hero.god_culldown = 0;
		while (lives > 0) _S.PL.destroy_life();
		ride_into_tree(tree, hero);
		Assert.True(hero.crashed() && logged("hero crashed"));
	}

	[Fact]
	public void obstacle_spares_a_god_rival_and_crashes_a_plain_one()
	{
		bike rival = race(1).opp_bike_S;
		obst_tree tree = find<obst_tree>();
		// A god rival plays the hit sound but does not crash.
		rival.god = true;
		ride_into_tree(tree, rival);
		Assert.True(played("hit_wood"));
		Assert.False(rival.crashed());
		rival.god = false;
		ride_into_tree(tree, rival);
		Assert.True(rival.crashed() && logged("rider_bike crashed"));
	}

	[Fact]
	public void basket_knocked_off_the_sand_strip_builds_no_tower_and_the_obstacle_goes()
	{
		race(1);
		obst_basket basket = find<obst_basket>();
		hero_at(basket, -1.2f);
		// Steering at 45 degrees knocks the basket off the sand strip.
		_S.PL.Hero_bike.movement_angle = _S.PL.Hero_bike.cur_movement_angle = 45;
		Assert.True(play.until(() => !basket.gameObject.active, 2) && played("sand_backet"));
		Assert.False(logged("score sand_tower +100") || basket.sand_tower.gameObject.active);
	}

	[Fact]
	public void all_five_skeletons_killed_in_one_frame_score_a_strike_and_save_the_villager()
	{
		race(2);
		mt02_save_the_fugitives mission = _S.LVLS.current_mission.AddComponent<mt02_save_the_fugitives>();
		npc_scared villager = find<npc_scared>();
		play.frames(2);
		// A radius of 3 around the middle skeleton reaches both ends of the line, each 2.2 away,
		// so all five die in the same frame.
		_S.POOL.crash_ene_point(villager.persecutors[2].transform.position, 3);
		play.frames(1);
		Assert.True(logged("score strike +500") && played("kill_skelet_combo"));
		// The strike replaces the per-kill score.
		Assert.False(logged("score kill_simple_skeleton +50"));
		Assert.Equal(1, mission.saved);
	}

	[Fact]
	public void skeleton_frame_row_follows_the_camera_angle_and_its_death_faces_the_hit()
	{
		race(2);
		npc_skeleton s = find<npc_skeleton>();
		Func<float> row = () => s.renderM.material.GetTextureOffset("_MainTex").y;
		play.frames(2);
		// The frame row is 0.8 at the starting camera angle. At 270 it is 0.4, and the sprite is
		// mirrored by a negative x scale.
		Assert.Equal(0.8f, row(), 3);
		_S.cam_root_s.cam_2_angle(270, false);
		play.frames(2);
		Assert.Equal(0.4f, row(), 3);
		Assert.True(s.skelet.transform.localScale.x < 0);
		hero_at(s, -0.3f);
		_S.PL.Hero_bike.movement_angle = _S.PL.Hero_bike.cur_movement_angle = 45;
		play.frames(2);
		Assert.True(s.death.active && !s.skelet.active);
		// The death sprite turns to the 45 degrees the hero rode in at.
		Assert.Equal(45f, s.death.transform.eulerAngles.y, 1);
	}

	[Fact]
	public void obstacles_but_the_fish_and_the_villager_with_its_skeletons_turn_off_15_behind_the_camera()
	{
		race(1, 2);
		// The fish has no such test: it goes after its leap.
		Type[] kinds = { typeof(obst_tree), typeof(obst_ice), typeof(obst_basket), typeof(obst_hell), typeof(npc_scared), typeof(npc_skeleton) };
		Func<int> on = () => Object.FindObjectsOfType<MonoBehaviour>().Count(m => kinds.Contains(m.GetType()));
		// Piece 1 brings the tree, ice, basket and lava hole, and piece 2 brings the villager and
		// five skeletons, so 10 are running.
		Assert.Equal(10, on());
		play.place_hero(56, 0);
		play.frames(2);
		Assert.Equal(0, on());
	}
}
