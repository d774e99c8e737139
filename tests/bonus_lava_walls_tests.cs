/*
 * Drives the bonus and lava missions through the play harness, one frame at a time at 60 frames a
 * second. The tests check the state they leave behind: wall pool flags, the progress ring's
 * texture offset, indicator text, clip names the fx source played, and lines in the game log. Each
 * test starts a fresh scene with a fixed seed. Some tests then move the hero by hand or poke
 * mission fields directly, which forces a case that ordinary riding would take long to reach.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class bonus_lava_walls_tests
{
	static mt07_lava lava() => _S.LVLS.current_mission.GetComponent<mt07_lava>();
	static List<string> played() => _S.AU.fx_source.played.ConvertAll(c => c.name);
	/// <summary>
	/// The ring's fill is read as the x offset of _MainTex on the circle progress material. These
	/// tests expect it to equal cur_wall / 15, so 5 broken walls read about 0.333 and 15 read 1.
	/// </summary>
	static float ring() => _S.POOL.circle_progress_mat.GetComponent<Renderer>().material.GetTextureOffset("_MainTex").x;
	static string lava_text() => _S.NUI.elements.indicators[1].GetComponent<UnityEngine.UI.Text>().text;

	/// <summary>The hero stands still behind the first bonus piece, away from its walls and its boost.</summary>
	static void park()
	{
		play.place_hero(-20, 0);
		_S.PL.Hero_bike.movement_enable = false;
		_S.PL.Hero_bike.cur_movement_speed = 0;
	}

	[Fact]
	public void bonus_boost_fills_the_ring_wins_once_breaks_the_walls_around_and_ends_past_start_x()
	{
		play.start("bonus");
		mt06_bonus bonus = _S.LVLS.current_mission.GetComponent<mt06_bonus>();
		// The wait stops once the boost has broken five walls, so the ring is checked against a
		// partly filled value before the win.
		Assert.True(play.until(() => bonus.cur_wall >= 5, 5));
		Assert.Equal(bonus.cur_wall / 15, ring(), 3);
		Assert.True(play.until(() => play.log.Contains("score bonus_win +1000"), 5));
		// The win time is kept so the gap to the mission end can be checked as at least 2 seconds,
		// less 0.02, which is about one 1/60 frame of slack.
		float win_time = Time.time;
		Assert.Equal(1, ring(), 3);
		Assert.Contains("take_airbox", played());
		Assert.Contains("wall_flame", played());
		Vector3 hero = _S.PL.HeroBikeT.position;
		// At the win, no wall within 49 units of the hero is still up and unbroken.
		Assert.DoesNotContain(_S.POOL.walls, w => w.gameObject.active && !w.GetComponent<walls_crash>().enabled && (w.position - hero).magnitude < 49);
		Assert.True(play.until(() => play.log.Contains("mission ended: bonus"), 4));
		Assert.True(Time.time - win_time >= 2 - 0.02f);
		Assert.Contains("Kiwi: kiwi_master", play.log);
		// The frames stepped after the win must not score the win a second time.
		Assert.Single(play.log.FindAll(l => l == "score bonus_win +1000"));
		Assert.True(bonus.start_x > 1 && _S.PL.HeroBikeT.position.x > bonus.start_x);
		Assert.Equal(0, ring());
		Assert.False(_S.NUI.elements.indicators[0].status);
	}

	[Fact]
	public void lava_starts_past_X_start_closes_in_hits_over_1_is_pushed_back_then_recedes_and_bomb_mode_comes_later()
	{
		play.start("lava");
		mt07_lava L = lava();
		Assert.True(play.until(() => L.X_start > 1 && _S.PL.HeroBikeT.position.x > L.X_start, 5));
		play.frames(1);
		Assert.Equal("lava_start", _S.PC.shot_name);
		Assert.Contains("lava_start", played());
		Assert.Equal("0:10", lava_text());
		play.seconds(1);
		Assert.True(L.to_hero_depth > 0.4f);
		// The forced hit below costs a life only if the hero's cooldown has already run out.
		play.until(() => _S.PL.Hero_bike.god_culldown <= 0, 2);
		int lives = _S.PL.hero_lifes.Count;
		// A depth over 1 counts as a hit on the next frame. The hit takes one life and sets the
		// cooldown to 1.
		L.to_hero_depth = 1.2f;
		play.frames(1);
		Assert.Equal(lives - 1, _S.PL.hero_lifes.Count);
		Assert.Equal(1, _S.PL.Hero_bike.god_culldown, 1);
		float depth = L.to_hero_depth;
		play.seconds(1);
		// Being pushed back shows as the depth falling by more than 0.1 within one second.
		Assert.True(L.to_hero_depth < depth - 0.1f);
		Assert.True(play.until(() => play.log.Contains("score pass_lava +500"), 20));
		Assert.True(_S.PL.HeroBikeT.position.x - 30 > L.X_start);
		Assert.False(_S.POOL.lava_mission_lavaGO.active);
		Assert.False(_S.NUI.elements.indicators[1].gameObject.active);
		Assert.Equal(player._CPtype.flight, _S.PL.check_checkpoint_type);
		Assert.Contains("lava_end", played());
		Assert.Contains("take_airbox", played());
		Assert.Contains("mission ended: lava", play.log);

		// The list of one lava starts it over; from the fourth mission on, it may come in bomb mode.
		Assert.True(play.until(() => lava().bomb_mod, 80));
		Assert.True(_S.LVLS.cur_finished_mission_count > 2);
		Assert.True(play.until(() => play.log.Contains("score bang_lava +100"), 20));
		Assert.Contains(played(), c => c.StartsWith("throwing"));
		play.frames(30);
		Assert.True(_S.POOL.lava_mission_lavaGO.transform.GetChild(2).localPosition.x < -0.5f);
	}

	[Fact]
	public void a_breaking_wall_sounds_tints_its_particles_drops_its_collider_sinks_hides_and_resets()
	{
		play.start("bonus");
		park();
		play.frames(10);
		Transform wall = _S.POOL.walls[0];
		walls_crash WC = wall.GetComponent<walls_crash>();
		// A radius of 0.1 breaks only the wall at that point.
		_S.POOL.crash_walls_point(wall.position, 0.1f);
		Assert.Contains(played(), c => c.StartsWith("wall_crash"));
		Assert.False(wall.GetComponent<MeshCollider>().enabled);
		Assert.True(wall.GetChild(0).gameObject.active);
		Assert.Equal(_S.LVLS.walls_material.GetColor("_TintColor"), wall.GetChild(0).GetComponent<ParticleSystem>().startColor);
		play.frames(10);
		// 5.25 × 0.8 = 4.2, so after 10 frames the wall must have sunk below 80% of that height.
		Assert.True(wall.localScale.y < 5.25f * 0.8f);
		Assert.True(play.until(() => !wall.gameObject.active, 1.5f));
		Assert.Equal(1, WC.crash);

		// With fire_walls_float at 0.25, the sixth pooled wall tints its particles orange instead
		// of the material tint.
		_S.LVLS.fire_walls_float = 0.25f;
		Transform fire_wall = _S.POOL.walls[5];
		_S.POOL.crash_walls_point(fire_wall.position, 0.1f);
		Assert.Equal(new Color(1, 0.3f, 0), fire_wall.GetChild(0).GetComponent<ParticleSystem>().startColor);
	}

	[Fact]
	public void lava_timer_is_10_plus_5_a_zone_capped_at_30_and_reads_m_ss()
	{
		// The timer is 10 plus 5 per zone, capped at 30. Zone 2 gives 10 + 10 = 20, and zone 5
		// would give 35 but is held at 30.
		foreach ((int zone, float time) in new[] { (2, 20f), (5, 30f) })
		{
			play.start("tavern", "lava");
			_S.PL.checkpoint_zone = anji.cod(zone);
			Host.press();
			play.frames(2);
			Assert.Equal(time, lava().lava_timer);
		}
		mt07_lava L = lava();
		Assert.True(play.until(() => L.X_start > 1, 2));
		play.place_hero(L.X_start + 1, 0);
		play.frames(2);
		// The loop left zone 5 running, with 30 seconds. Two frames later 29.97 remain, which
		// shows as 0:29, so seconds are truncated.
		Assert.Equal("0:29", lava_text());
		// 69.5 seconds is 1 minute and 9.5 seconds, shown as 1:09 with two-digit seconds.
		L.lava_timer_cur = 69.5f;
		play.frames(1);
		Assert.Equal("1:09", lava_text());
	}

	[Fact]
	public void bonus_ring_fills_only_from_walls_broken_in_a_boost_and_drains_when_the_fire_shows_without_one()
	{
		play.start("bonus");
		park();
		play.frames(10);
		mt06_bonus bonus = _S.LVLS.current_mission.GetComponent<mt06_bonus>();
		Transform plain = _S.POOL.walls[0], boosted = _S.POOL.walls[10];

		play.place_hero(plain.position.x, plain.position.z);
		play.frames(1);
		Assert.Equal(2, _S.PL.hero_lifes.Count);
		Assert.False(plain.GetComponent<walls_crash>().enabled);
		Assert.Equal(0, bonus.cur_wall);
		Assert.False(_S.NUI.elements.indicators[0].gameObject.active);

		park();
		// The boost gets one frame to show its fire before the hero is moved onto the wall.
		_S.PL.Hero_bike.speed_UP = 1;
		play.frames(1);
		play.place_hero(boosted.position.x, boosted.position.z);
		play.frames(1);
		Assert.True(boosted.GetComponent<walls_crash>().enabled);
		Assert.Equal(1, bonus.cur_wall);
		Assert.Equal(1f / 15, ring(), 4);
		Assert.True(_S.NUI.elements.indicators[0].status);

		// The fire still shows this frame (the bike turns it off after the bonus has looked).
		_S.PL.Hero_bike.speed_UP = 0;
		play.frames(1);
		// One frame without a boost drains 1/60 from the ring: 0.0667 − 0.0167 = 0.05. The count
		// of broken walls stays the same.
		Assert.Equal(1f / 15 - 1f / 60, ring(), 4);
		Assert.Equal(1, bonus.cur_wall);
	}

	[Fact]
	public void wall_sound_plays_once_a_cooldown_silent_breaks_take_it_and_a_bonus_boost_plays_the_flame_by_cur_wall()
	{
		play.start("bonus");
		park();
		play.frames(10);
		List<Transform> walls = _S.POOL.walls;
		int sounds() => played().FindAll(c => c.StartsWith("wall_")).Count;
		int before = sounds();

		// Two walls broken in the same frame play a single sound, and a third break one frame
		// later is still inside the cooldown.
		_S.POOL.crash_walls_point(walls[0].position, 0.1f);
		_S.POOL.crash_walls_point(walls[1].position, 0.1f);
		Assert.Equal(before + 1, sounds());
		play.frames(1);
		_S.POOL.crash_walls_point(walls[2].position, 0.1f);
		Assert.Equal(before + 1, sounds());

		play.frames(6);
		// A break passed false makes no sound but still starts the cooldown, so the break right
		// after it stays silent too.
		_S.POOL.crash_walls_point(walls[3].position, 0.1f, false);
		_S.POOL.crash_walls_point(walls[4].position, 0.1f);
		Assert.Equal(before + 1, sounds());

		play.frames(7);
		_S.PL.Hero_bike.speed_UP = 1;
		play.frames(1);
		_S.LVLS.current_mission.GetComponent<mt06_bonus>().cur_wall = 5;
		// With a boost and cur_wall at 5, the break plays wall_flame at pitch 1.5.
		_S.POOL.crash_walls_point(walls[6].position, 0.1f);
		Assert.Equal(before + 2, sounds());
		Assert.Equal("wall_flame", played()[played().Count - 1]);
		Assert.Equal(1.5f, _S.AU.fx_source.pitch, 4);
	}
}
