/*
 * Drives scenery and screen components in running scenes and checks what they show: the load
 * screen's fade and time scale, the debug overlay text, the promo parallax, scrolling texture
 * offsets, camera-facing decor and the swing, road borders, hangars that swap the hero's
 * transport, and the plane boss's engines and burst. find starts a mission, waits until a
 * component of the type exists and returns the first one. plane builds on find: it freezes the
 * lava mission and the hero in front of one engine, sets the level, then toggles the plane off and
 * on so it is enabled again under that level.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class screen_scenery_tests
{
	/// <summary>
	/// Waits up to 30 for an instance; FindObjectsOfType sees active objects only.
	/// </summary>
	static T find<T>(string mission = "lava") where T : Component
	{
		play.start(mission);
		play.until(() => Object.FindObjectsOfType<T>().Length > 0, 30);
		return Object.FindObjectsOfType<T>()[0];
	}

	/// <summary>
	/// Maps a 0 to 360 euler z into -180 to 180 so that tilts either side compare as signed values;
	/// for example, 350 gives Repeat(530, 360) = 170, and minus 180 gives -10.
	/// </summary>
	static float z_angle(Transform t) => Mathf.Repeat(t.localEulerAngles.z + 180, 360) - 180;

	/// <summary>The lava stops; the hero stands 5 before the enemy plane of that level, in engine i's lane.</summary>
	static plane_enemy plane(int lvl, int i)
	{
		plane_enemy E = find<plane_enemy>();
		// The mission and the bike are stopped so the hero stays 5 before the plane.
		_S.LVLS.current_mission.GetComponent<mt07_lava>().enabled = false;
		_S.PL.Hero_bike.movement_enable = false;
		_S.PL.Hero_bike.cur_movement_speed = 0;
		play.place_hero(E.transform.position.x - 5, E.engines[i].en_GO.transform.position.z);
		_S.PL.current_zone = anji.cod(lvl);
		// Turning the object off and on again runs its disable and enable after current_zone has
		// changed.
		E.gameObject.active = false;
		E.gameObject.active = true;
		return E;
	}

	[Fact]
	public void load_screen_fades_stops_time_and_hands_over_to_the_main_scene_that_restarts_time()
	{
		Host.reset();
		scenes.register("tavern");
		Host.load_scene("load_screen");
		Image white = Object.FindObjectsOfType<load_screen>()[0].white;
		play.frames(5);
		// After 5 frames the white cover is fully opaque. After 60 more it has faded out, with
		// time running at half speed.
		Assert.Equal(1f, white.color.a);
		play.frames(60);
		Assert.Equal(0f, white.color.a, 2);
		Assert.Equal(0.5f, Time.timeScale, 2);
		play.until(() => Host.scene == "main_game_scene", 1);
		// Time is stopped when the main scene arrives and back at full speed two frames later.
		Assert.Equal(0f, Time.timeScale);
		play.frames(2);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(_S.PL.Hero && _S.LVLS.current_mission.GetComponent<mt00_tavern>());
	}

	[Fact]
	public void debug_overlay_puts_the_newest_message_on_top_and_cuts_the_text()
	{
		Text T = find<debug_log_receiver>("tavern").TXT;
		Debug.Log(new string('a', 120));
		Debug.Log("newest");
		// The newest message comes first, followed by a blank line, before the older text.
		Assert.StartsWith("newest\n\naaa", T.text);
		play.frames(1);
		// After one frame the text is cut to 100 characters.
		Assert.Equal(100, T.text.Length);
	}

	[Fact]
	public void promo_eases_its_layers_follows_the_tilt_and_opens_the_link()
	{
		promo P = find<promo>("tavern");
		// After 2 seconds of a 0.1 tilt on x, the layers sit at -30, -15 and +7.5, so the top
		// layer moves the opposite way. img2 stays put and img1 is scaled to 1.2.
		Host.tilt(new Vector3(0.1f, 0, 0));
		play.seconds(2);
		Assert.Equal(1.2f, P.img1.localScale.x, 2);
		Assert.Equal(-30f, P.img1.localPosition.x, 1);
		Assert.Equal(-15f, P.img_mid.localPosition.x, 1);
		Assert.Equal(7.5f, P.img_top.localPosition.x, 1);
		Assert.Equal(Vector3.zero, P.img2.localPosition);
		// With the game opened first, open_link sends android_link, and the menu shows with its
		// button scaled past 1.1.
		_S.NUI.open_game();
		P.open_link();
		play.frames(1);
		Assert.Equal(P.android_link, Host.opened_url);
		Assert.True(_S.NUI.menu.active && P.BTN.transform.localScale.x > 1.1f);
	}

	[Fact]
	public void scrolling_textures_follow_time_unscaled_time_and_the_camera()
	{
		Material ice = find<ice_scroll>().GetComponent<MeshRenderer>().material;
		play.seconds(1);
		autoscrooll A = Object.FindObjectsOfType<autoscrooll>()[0];
		Material sky = A.GetComponent<MeshRenderer>().material;
		float x = _S.cam_root.transform.position.x;
		// The sky wraps time times speed into 0 to 1. The ice scrolls -0.01 per unit of camera x,
		// and the desert sets _offset.y to 0.056 per unit with no wrap.
		Assert.Equal(Mathf.Repeat(Time.time * A.speed, 1), sky.GetTextureOffset("_MainTex").x, 3);
		Assert.Equal(Mathf.Repeat(x * -0.01f, 1), ice.GetTextureOffset("_MainTex").x, 2);
		Assert.Equal(x * 0.056f, Object.FindObjectsOfType<desert_scroll>()[0].GetComponent<MeshRenderer>().material.GetVector("_offset").y, 2);
		A.unscaled = true;
		// With unscaled on, the sky follows unscaledTime, even while paused.
		_S.NUI.pause = true;
		play.seconds(1);
		Assert.Equal(Mathf.Repeat(Time.unscaledTime * A.speed, 1), sky.GetTextureOffset("_MainTex").x, 3);
	}

	[Fact]
	public void decor_and_swing_face_the_camera_the_swing_wobbles_after_the_hero_and_the_finger_presses()
	{
		swing S = find<swing>();
		wall_decor_offset[] decor = Object.FindObjectsOfType<wall_decor_offset>();
		// With the camera turned to 90, decor 0 sits at local z 2.5 and decor 1 at 0; the swing
		// faces y 180 and hangs straight.
		_S.cam_root_s.cam_2_angle(90, false);
		play.frames(2);
		Assert.Equal(2.5f, decor[0].transform.localPosition.z, 2);
		Assert.Equal(0f, decor[1].transform.localPosition.z, 2);
		Assert.Equal(180f, S.transform.eulerAngles.y, 1);
		Assert.Equal(0f, z_angle(S.transform.GetChild(0)));
		// The hero at the swing sets its child swaying 5 to 30 degrees, with the reflection at the
		// opposite angle.
		play.place_hero(S.transform.position.x, S.transform.position.z);
		play.frames(30);
		float z = z_angle(S.transform.GetChild(0));
		Assert.InRange(Mathf.Abs(z), 5f, 30f);
		Assert.Equal(-z, z_angle(S.reflect.transform), 2);
		Transform F = Object.FindObjectsOfType<finger>()[0].transform;
		float low = 0, wide = 0;
		// Over 70 frames this records the finger's lowest y (it must reach -14 to -15) and its
		// widest scale (at most 1.01).
		for (int i = 0; i < 70; i++, play.frames(1))
		{
			low = Mathf.Min(low, F.localPosition.y);
			wide = Mathf.Max(wide, F.localScale.x);
		}
		Assert.InRange(low, -15f, -14f);
		Assert.InRange(wide, 1f, 1.01f);
	}

	[Fact]
	public void road_border_sits_on_its_curb_widens_places_its_shadow_and_takes_the_zone_tint()
	{
		border_starter B = find<border_starter>();
		Transform curb = B.transform.parent;
		// The border sits 0.02 below the curb's top, which is its y plus its y scale.
		Assert.Equal(curb.position.y + curb.localScale.y - 0.02f, B.transform.position.y, 3);
		Assert.InRange(B.transform.localScale.x, 1.0005f, 1.02f);
		Assert.Equal(new Vector3(B.transform.position.x, 0.05f, B.transform.position.z), B.shadow.position);
		// Re-enabling the border after changing the ground material retints it to the theme's road
		// tint times 1.15.
		_S.LVLS.cur_zone_Ground_Mat = 4;
		B.gameObject.active = false;
		B.gameObject.active = true;
		Assert.Equal(_S.LVLS.zone_theme[4].road.GetColor("_TintColor") * 1.15f, B.GetComponent<MeshRenderer>().material.GetColor("_Color"));
	}

	[Fact]
	public void reflection_camera_takes_the_screen_aspect()
	{
		// Matches the 1920 by 1080 test screen.
		Assert.Equal(1920f / 1080, find<water_reflect_settings>("tavern").cam.aspect);
	}

	[Fact]
	public void propeller_spins_and_shows_its_blur_until_the_plane_lands()
	{
		play.start("tavern");
		Transform V = ((GameObject)Object.Instantiate(_S.IC.transport.plane)).transform.GetChild(1);
		play.frames(2);
		float angle = V.localEulerAngles.z;
		// While flying, the blur child shows and the propeller mesh is hidden; setting plane_land
		// to 1 swaps them.
		Assert.True(V.GetChild(0).gameObject.active && !V.GetComponent<MeshRenderer>().enabled);
		V.GetComponent<vintscript>().BK.plane_land = 1;
		play.frames(1);
		Assert.NotEqual(angle, V.localEulerAngles.z);
		Assert.True(!V.GetChild(0).gameObject.active && V.GetComponent<MeshRenderer>().enabled);
	}

	[Fact]
	public void passing_a_hangar_puts_the_hero_on_its_transport_with_the_ice_hint_once()
	{
		play.start("lava");
		// Sets an ice zone on ground material 5 and turns AI on for bikers[0]; the swap must turn
		// that AI off again.
		_S.LVLS.cur_zone_Ground_Mat = 5;
		_S.LVLS.cur_zone_type = levels.zones_types.ice;
		_S.PL.bikers[0].AI = true;
		GameObject old = _S.PL.Hero_bike.gameObject;
		// Waits until Hero_bike is another object; the old one must then be destroyed.
		play.until(() => _S.PL.Hero_bike.gameObject != old, 30);
		bike B = _S.PL.Hero_bike;
		Assert.False(old || _S.PL.bikers[0].AI || _S.PL.Hero_biker.shadow.gameObject.active);
		Assert.Equal(bike._Ttype.air, B.Ttype);
		Assert.True(B.god && B.auto_drift && B.movement_enable && B.cur_movement_speed > 6);
		Assert.Contains(_S.AU.BIKE.plane_takeoff, _S.AU.fx_source.played);
		Assert.Equal("drift_air", _S.AU.drift_source.clip.name);
		Object.FindObjectsOfType<angar>()[0].reset_angar(bike._Ttype.ground);
		play.frames(1);
		Assert.True(_S.PL.Hero_bike.Ttype == bike._Ttype.ground && _S.PL.Hero_biker.shadow.gameObject.active);
		Assert.Contains(_S.AU.BIKE.start, _S.AU.fx_source.played);
		play.seconds(6);
		// The ice hint is said only once, and the prefs record it.
		Assert.Single(play.log, l => l == "Kiwi: kiwi_ice_drift_danger");
		Assert.Contains("Kiwi: kiwi_mt10_help_start", play.log);
		Assert.Equal(1, PlayerPrefs.GetInt("help_first_ice_drift"));
	}

	[Fact]
	public void hangar_offers_the_heros_special_transport_before_the_items_one()
	{
		angar A = find<angar>();
		biker._special_transport own = _S.PL.Hero_biker.special_transport;
		// A special transport set on the hero for a type wins over the hangar's own. With none set
		// for ground, the items bike is used, and the previous transport is destroyed within a
		// frame.
		own.water = _S.IC.transport.plane;
		A.reset_angar(bike._Ttype.water);
		GameObject first = A.newBike;
		Assert.Equal("plane(Clone)", first.name);
		A.reset_angar(bike._Ttype.ground);
		play.frames(1);
		Assert.False(first);
		Assert.Equal("bike(Clone)", A.newBike.name);
		own.air = _S.IC.transport.boat;
		A.reset_angar(bike._Ttype.air);
		Assert.Equal("boat(Clone)", A.newBike.name);
	}

	[Fact]
	public void shots_blow_up_an_engine_and_with_all_engines_down_the_flight_boss_crashes()
	{
		// Level 1, with the hero in engine 1's lane.
		plane_enemy E = plane(1, 1);
		mt10_flight flight = _S.LVLS.current_mission.AddComponent<mt10_flight>();
		// Twenty presses, 12 frames apart.
		for (int i = 0; i < 20; i++, play.frames(12)) Host.press();
		Assert.Single(play.log, l => l == "score bang_plane_motor +250");
		Assert.False(E.engines[1].vint.gameObject.active);
		Assert.InRange(E.ASplaneLoop.volume, 0.5f, 0.63f);
		// Zeroing engine 4's life downs the last engine, which sets boss_crash and drops the loop
		// volume below 0.1.
		E.engines[4].life = 0;
		play.seconds(2);
		Assert.Equal("plane", _S.PC.shot_name);
		Assert.Equal(0.01f, flight.boss_crash);
		Assert.InRange(E.ASplaneLoop.volume, 0, 0.1f);
	}

	[Fact]
	public void plane_level_sets_its_engines_and_burst_size()
	{
		// Indices of the active engines for levels 1 to 6, built the same way as the loop below
		// does.
		string[] engines = { "14", "0235", "012345", "012345", "012345", "012345" };
		for (int lvl = 1; lvl <= 6; lvl++)
		{
			plane_enemy E = plane(lvl, 0);
			string on = "";
			for (int i = 0; i < 6; i++) if (E.engines[i].en_GO.active) on += i;
			Assert.Equal(engines[lvl - 1], on);
			play.until(() => E.canonPS.emitted > 0, 4);
			play.seconds(1.1f);
			// Each burst holds min(level, 5) shots, so level 6 still fires 5.
			Assert.Equal(Mathf.Min(lvl, 5), E.canonPS.emitted);
		}
	}
}
