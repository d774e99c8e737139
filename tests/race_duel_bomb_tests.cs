/*
 * Exercises the race and duel missions and bomb behaviour through the play and Host harness,
 * starting each case with play.start and advancing frames or seconds before asserting on the
 * shared state under _S. The helpers fetch the running mission's component, walk from the tavern
 * into the race and back, and take a bomb from the pool already marked as thrown, so an explosion
 * can be set off at a chosen spot. Checks read lives, UI elements, the play log, analytics events
 * and the fx source's played clips. Those records build up over a whole test, so the counts cover
 * every pass of a loop.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Race, duel and bombs.</summary>
public class race_duel_bomb_tests
{
	/// <summary>
	/// Both look the component up on whichever mission is current, so each returns null unless that
	/// mission is the one running.
	/// </summary>
	static mt04_race race() => _S.LVLS.current_mission.GetComponent<mt04_race>();
	static mt08_duel duel() => _S.LVLS.current_mission.GetComponent<mt08_duel>();

	/// <summary>From the tavern: a press, then the countdown until the race starts.</summary>
	static void to_race()
	{
		Host.press();
		// Fails unless the countdown hands control to the hero within the limit of 4.
		Assert.True(play.until(() => _S.PL.controlable, 4));
	}

	/// <summary>Presses until the race has gone back to the tavern.</summary>
	static void back_to_tavern()
	{
		// The condition presses again on every poll that is not yet in the tavern, so any number
		// of presses within the limit is accepted. The extra frame afterwards lets the tavern run
		// once before anything is checked.
		Assert.True(play.until(() => { if (_S.LVLS.current_mission.GetComponent<mt00_tavern>()) return true; Host.press(); return false; }, 3));
		play.frames(1);
	}

	/// <summary>
	/// Takes a bomb from the pool and fills in the fields of a thrown bomb: its type, its target,
	/// its origin (the same point), a life of 2 and droped set to true.
	/// </summary>
	static bomb bomb_at(Vector3 pos, bool megabomb, bomb._Btype type, Vector3 direct)
	{
		bomb B = _S.POOL.add_bomb(pos, megabomb).GetComponent<bomb>();
		B.BOMBtype = type;
		B.direct = direct;
		B.droped_from = pos;
		// A life of 2 outlasts the single frame most tests run; the rival case below cuts it to
		// 0.01 so the bomb runs out at once.
		B.life = 2;
		B.droped = true;
		return B;
	}

	/// <summary>
	/// Counts by clone name over active MeshRenderers only, because FindObjectsOfType skips
	/// inactive objects.
	/// </summary>
	static int pickups(string name) => Object.FindObjectsOfType<MeshRenderer>().Count(r => r.name == name);

	static int played(string clip) => _S.AU.fx_source.played.Count(c => c.name == clip);

	[Fact]
	public void race_counts_down_and_each_win_crowns_the_hero_then_a_press_takes_him_back_to_the_tavern()
	{
		play.start("tavern", "race");
		for (int i = 0; i < 2; i++)
		{
			to_race();
			Assert.True(race().opp_bike_S.movement_enable);
			Assert.Equal("music5", _S.AU.music_source.clip.name);
			// Two boosts on each piece but the finish, and the long one 40 ahead.
			Assert.Equal((4, 1), (pickups("short_boost(Clone)"), pickups("long_boost(Clone)")));
			// Placing the hero straight at x 57.5 skips the track; 1.7 seconds later crown
			// elements 0 and 2 must both be on.
			play.place_hero(57.5f, 0);
			play.seconds(1.7f);
			Assert.True(_S.NUI.elements.take_crown[0].status && _S.NUI.elements.take_crown[2].status);
			// The rival, left far behind, was put back 10 behind the camera and rode on to the finish.
			Assert.InRange(race().opp_bike_S.transform.position.x, 50.5f, 59.01f);
			back_to_tavern();
			Assert.Equal(0, _S.cam_root.transform.position.x, 2);
		}
		// Both passes in order: the countdown labels 2, 1, 0 and then race_win, twice.
		Assert.Equal(new[] { "label 2", "label 1", "label 0", "label race_win", "label 2", "label 1", "label 0", "label race_win" }, play.log.Where(l => l.StartsWith("label")));
		Assert.Equal(2, play.log.Count(l => l.StartsWith("Kiwi: kiwi_throw_airbox")));
		Assert.Equal(new[] { "fin_race win", "fin_race win" }, _S.ANAL.events);
		Assert.Equal(2, played("crowd_glad"));
		Assert.Equal(1, PlayerPrefs.GetInt("start_from_new_npc"));
	}

	[Fact]
	public void a_hero_finishing_right_behind_the_rival_loses_with_the_restart_offered_only_when_an_ad_is_ready_else_kiwi_says_lose_race()
	{
		play.start("tavern", "race");
		foreach (bool ad in new[] { false, true })
		{
			// The first pass runs with no rewarded ad ready and the second with one.
			_S.ADS.rewarded_ready = ad;
			to_race();
			// Held 8 before the finish in the rival's lane until the rival has finished, he rides in behind it.
			bike rival = race().opp_bike_S;
			// The hero is placed again on every poll because the rival's lane z keeps changing.
			// Polling stops when the rival's movement_enable turns false, with a limit of 20.
			Assert.True(play.until(() => { play.place_hero(race().last_ground_X - 8, rival.transform.position.z); return !rival.movement_enable; }, 20));
			play.seconds(3);
			Assert.Equal(ad, _S.NUI.elements.race_restart4ad[0].status);
			// take_crown[0] is on exactly when the restart offer is off.
			Assert.Equal(!ad, _S.NUI.elements.take_crown[0].status);
			back_to_tavern();
		}
		// Kiwi says her phrases one after another.
		Assert.True(play.until(() => play.log.Contains("Kiwi: restart_race4ads"), 8));
		// Only the pass without an ad says lose_race.
		Assert.Equal(1, play.log.Count(l => l == "Kiwi: lose_race"));
		Assert.Equal(new[] { "fin_race lose", "fin_race lose" }, _S.ANAL.events);
		Assert.Equal(2, played("crowd_sad"));
		Assert.DoesNotContain("label race_win", play.log);
	}

	[Fact]
	public void duel_rival_throws_bombs_at_the_heros_lane_and_crashes_when_the_heros_bomb_takes_its_life()
	{
		play.start("duel");
		mt08_duel D = duel();
		Assert.Equal("bike(Clone)", D.opponent_bikeT.name);
		// The rival's life row starts with element 1 on and element 2 off.
		Assert.True(_S.NUI.elements.ene_lifes[1].status && !_S.NUI.elements.ene_lifes[2].status);
		bomb thrown = null;
		// The assignment inside the condition keeps the first dropped bomb found, so the lines
		// below can check its type and target.
		Assert.True(play.until(() => (thrown = Object.FindObjectsOfType<bomb>().FirstOrDefault(b => b.droped)) != null, 5));
		Assert.Equal(bomb._Btype.deployed, thrown.BOMBtype);
		Assert.InRange(thrown.direct.z - _S.PL.HeroBikeT.position.z, -2.1f, 2.1f);
		// The hero has a gun: mid-batch the S place hands him a bomb aimed at the rival.
		Assert.True(play.until(() => _S.POOL.S_place.gameObject.active, 2));
		// Keeps the hero's x and moves him into the S place's lane.
		play.place_hero(_S.PL.HeroBikeT.position.x, _S.POOL.S_place.position.z);
		Assert.True(play.until(() => D.opponent_bikeT.GetComponent<bike>().crashed(), 4));
		play.frames(1);
		Assert.Equal(0, D.cur_life);
		Assert.False(_S.NUI.elements.ene_lifes[0].status);
		// Counted once the rival has crashed, then compared again after the mission ends.
		int throws = _S.AU.fx_source.played.Count(c => c.name.StartsWith("throwing"));
		Assert.True(play.until(() => play.log.Contains("mission ended: duel"), 4));
		Assert.Equal(1, _S.PL.cur_stat.skulls);
		// A crashed rider throws no more bombs.
		Assert.Equal(throws, _S.AU.fx_source.played.Count(c => c.name.StartsWith("throwing")));
	}

	[Fact]
	public void a_bomb_the_hero_takes_at_a_drop_place_flies_ahead_and_breaks_the_wall_without_hurting_him()
	{
		play.start("duel");
		play.frames(3);
		// Takes the first wall past x 2. The hero is put 2.6 before it in its lane, and the drop
		// place 0.3 ahead of him.
		Transform wall = _S.POOL.walls.First(w => w.position.x > 2);
		play.place_hero(wall.position.x - 2.6f, wall.position.z);
		_S.POOL.add_bomb_drop_place(_S.PL.HeroBikeT.position + new Vector3(0.3f, 0, 0), 0);
		Assert.True(play.until(() => wall.GetComponent<walls_crash>().enabled, 1));
		play.frames(5);
		Assert.Equal(3, _S.PL.hero_lifes.Count);
		Assert.False(_S.PL.Hero_bike.crashed());
	}

	[Fact]
	public void a_bomb_on_the_hero_takes_a_life_only_once_the_cooldown_is_over_clamps_it_and_crashes_him_with_no_life_left()
	{
		play.start("duel");
		// Each case gives the cooldown set before the bomb, the lives expected and the cooldown
		// expected after one frame. At 0 the bomb takes a life (3 to 2) and the cooldown becomes
		// 1. At 0.2 and at 2 the count stays at 2, and a cooldown of 2 comes back as 1.
		foreach (var (cooldown, lives, after) in new[] { (0f, 2, 1f), (0.2f, 2, 0.3f), (2f, 2, 1f) })
		{
			_S.PL.Hero_bike.god_culldown = cooldown;
			bomb_at(_S.PL.HeroBikeT.position, false, bomb._Btype.deployed, _S.PL.HeroBikeT.position);
			play.frames(1);
			Assert.Equal(lives, _S.PL.hero_lifes.Count);
			Assert.Equal(after, _S.PL.Hero_bike.god_culldown, 1);
		}
		// With no life left and no cooldown, the next bomb has to crash the hero.
		_S.PL.hero_lifes.Clear();
		_S.PL.Hero_bike.god_culldown = 0;
		bomb_at(_S.PL.HeroBikeT.position, false, bomb._Btype.deployed, _S.PL.HeroBikeT.position);
		play.frames(1);
		Assert.True(_S.PL.Hero_bike.crashed());
	}

	[Fact]
	public void a_bomb_explodes_once_between_two_skeletons_and_once_when_it_runs_out_beside_the_rival()
	{
		obstacle_tests.race(2);
		npc_scared villager = Object.FindObjectsOfType<npc_scared>()[0];
		play.frames(30);
		// The midpoint of persecutors 1 and 2, with the bomb raised 0.5 above it.
		Vector3 between = (villager.persecutors[1].transform.position + villager.persecutors[2].transform.position) * 0.5f;
		bomb_at(between + new Vector3(0, 0.5f, 0), false, bomb._Btype.directed, Vector3.zero);
		play.frames(1);
		// Only one bang, even with two skeletons in reach.
		Assert.Single(Object.FindObjectsOfType<bang>());

		play.start("tavern", "duel");
		_S.PL.help.main_game = true;
		_S.PL.current_zone = _S.PL.current_zone_part = anji.cod(3);
		Host.press();
		play.frames(2);
		mt08_duel D = duel();
		// A life of 0.01 runs out within the first frame, 0.5 beside the rival; the rival's life
		// must read 2 afterwards.
		bomb_at(D.opponent.transform.position + new Vector3(0.5f, 0, 0), false, bomb._Btype.directed, Vector3.zero).life = 0.01f;
		play.frames(1);
		Assert.Equal(2, D.cur_life);
	}

	[Fact]
	public void a_duel_past_level_9_has_walls_and_megabombs_and_a_megabomb_takes_two_rival_lives_but_never_below_zero()
	{
		play.start("tavern", "duel");
		_S.PL.help.main_game = true;
		_S.PL.current_zone = anji.cod(10);
		_S.PL.current_zone_part = anji.cod(3);
		Host.press();
		play.frames(2);
		mt08_duel D = duel();
		// At zone 10 the rival starts with 3 lives and a bomb count of 6, and last_megabomb is on.
		Assert.Equal((3, 6, true), (D.cur_life, D.max_bomb_count, D.last_megabomb));
		Assert.Same(D.GR_land_walls, D.GR_land);
		bomb first = null;
		// Each megabomb takes two lives: the first goes 3 to 1, and the second stops at 0 rather
		// than -1.
		foreach (int lives in new[] { 1, 0 })
		{
			bomb B = bomb_at(D.opponent.transform.position + new Vector3(1, 0, 0), true, bomb._Btype.directed, Vector3.right);
			first = first ?? B;
			play.frames(1);
			Assert.Equal(lives, D.cur_life);
			Assert.True(B.megabang.active && _S.cam_root_s.shake.phase > 0);
		}
		Assert.True(D.opponent_bikeT.GetComponent<bike>().crashed());
		Assert.Equal(new[] { "score hit_combat +300", "score kill_combat +1000" }, play.log.Where(l => l.StartsWith("score")));
		// Once it is back in the pool, the megabomb is handed out again as a fresh bomb.
		Assert.True(play.until(() => !first.gameObject.active, 6));
		// With that megabomb back in the pool, add_bomb hands out the same object with its
		// megabomb, droped, megabang and excludes state reset.
		bomb again = _S.POOL.add_bomb(Vector3.zero, false).GetComponent<bomb>();
		Assert.Same(first, again);
		Assert.False(again.megabomb || again.droped || again.megabang.active);
		Assert.Empty(again.excludes);
	}
}
