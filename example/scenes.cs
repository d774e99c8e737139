/*
 * Builds the game's two scenes in code as trees of placeholder objects, and answers questions
 * about the running main scene. register stores the mission list and gives Host the two builder
 * methods under their scene names. main_game_scene reads that stored list when it runs, so
 * register has to come before the main scene loads. check tests a list against mission_names and
 * the rule on where a race may stand. waits_for_tap and summary read the live managers through _S.
 * The small builders (go, off, prefab, mesh, mesh_go) each return what they made, so calls nest,
 * as in off(mesh_go(...)).
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's two scenes, built in code as their scene files would hold them: placeholders (no
/// art) with the components and children that the scripts reach, at the child indexes they use.
/// </summary>
public static class scenes
{
	/// <summary>
	/// Every mission that main_game_scene builds a prefab for, and the names that check accepts.
	/// </summary>
	internal static readonly string[] mission_names = { "tavern", "race", "train", "bonus", "lava", "duel", "general" };
	/// <summary>
	/// The run order that main_game_scene reads; register replaces it, and it holds only the tavern
	/// until then.
	/// </summary>
	static string[] missions = { "tavern" };

	public static void register(params string[] mission_list)
	{
		// The array is kept as given and read only when the main scene is built, so a later
		// register call changes the next main scene load.
		missions = mission_list;
		Host.register_scene("load_screen", load_screen);
		Host.register_scene("main_game_scene", main_game_scene);
	}

	/// <summary>What is wrong with a mission list, or null.</summary>
	public static string check(List<string> list)
	{
		// Entries are checked in order, so for one bad index the unknown-name message comes before
		// the race rule, and an empty list returns null. The race rule looks only at the entry
		// before: tavern,race,race passes, a race at index 0 fails, and duel,race fails.
		for (int i = 0; i < list.Count; i++)
		{
			if (Array.IndexOf(mission_names, list[i]) < 0) return "unknown mission '" + list[i] + "'; missions: " + string.Join(", ", mission_names);
			if (list[i] == "race" && (i == 0 || (list[i - 1] != "tavern" && list[i - 1] != "race"))) return "a race starts from the tavern: put tavern before race";
		}
		return null;
	}

	/// <summary>The tavern waits for a tap, and so does a race once it is over.</summary>
	public static bool waits_for_tap()
	{
		// Unity objects test false when null or destroyed, so this returns false on the load
		// screen and before a mission exists.
		if (Host.scene != "main_game_scene" || !_S.LVLS || !_S.LVLS.current_mission) return false;
		mt04_race race = _S.LVLS.current_mission.GetComponent<mt04_race>();
		// The tavern counts whenever it is the current mission. A race counts only once its
		// start_timer is at or below zero and the player has no control.
		return _S.LVLS.current_mission.GetComponent<mt00_tavern>() || (race && race.start_timer <= 0 && !_S.PL.controlable);
	}

	public static string summary()
	{
		// Before the main scene there are no managers to read, so it reports only the scene's
		// name.
		if (Host.scene != "main_game_scene") return "still on " + Host.scene;
		// Unity names an instantiated copy with a "(Clone)" suffix; removing it gives back the
		// mission name, such as "race".
		string mission = _S.LVLS.current_mission ? _S.LVLS.current_mission.name.Replace("(Clone)", string.Empty) : "none";
		return $"mission {mission}, hero x {_S.PL.HeroBikeT.position.x:F1}{(_S.PL.Hero_bike.crashed() ? " (crashed)" : "")}, lives {_S.PL.hero_lifes.Count}, score {_S.PL.cur_stat.score}, skulls {_S.PL.cur_stat.skulls}, missions finished {_S.LVLS.cur_finished_mission_count}";
	}

	// ---- building blocks ----

	static GameObject go(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
	{
		// Position and scale are set after parenting, so x, y, z and the unit scale are local to
		// the parent. This is why a wall under the 0.2 holder in walls can be placed in holder
		// units.
		var g = new GameObject(name);
		if (parent) g.transform.parent = parent;
		g.transform.localPosition = new Vector3(x, y, z);
		g.transform.localScale = Vector3.one;
		return g;
	}

	static GameObject off(GameObject g)
	{
		// Returns the same object, so a call can both build an object and leave it inactive.
		g.active = false;
		return g;
	}

	static GameObject prefab(GameObject g)
	{
		// Ends most builders: the object is passed to Host.prefab and returned unchanged.
		Host.prefab(g);
		return g;
	}

	static MeshRenderer mesh(GameObject g, Color? tint = null)
	{
		MeshRenderer r = g.AddComponent<MeshRenderer>();
		// Each renderer gets a new material named after its object, so no two objects share a
		// tint. The tint is white unless one is given.
		r.material = new Material { name = g.name };
		r.material.SetColor("_TintColor", tint ?? Color.white);
		return r;
	}

	static GameObject mesh_go(string name, Transform parent, float x = 0, float y = 0, float z = 0)
	{
		GameObject g = go(name, parent, x, y, z);
		mesh(g);
		return g;
	}

	static ParticleSystem particles(GameObject g)
	{
		return g.AddComponent<ParticleSystem>();
	}

	static AnimationCurve curve(params float[] time_value)
	{
		// Values come in time, value pairs, and integer division drops an odd last number.
		// curve(0, -14, 1, -1.5f, 1.5f, 0) gives keys (0, -14), (1, -1.5) and (1.5, 0).
		var keys = new Keyframe[time_value.Length / 2];
		for (int i = 0; i < keys.Length; i++) keys[i] = new Keyframe(time_value[2 * i], time_value[2 * i + 1]);
		return new AnimationCurve(keys);
	}

	static AudioClip clip(string name)
	{
		return new AudioClip(name);
	}

	static AudioClip[] clips(string name)
	{
		// Two clips, with _1 and _2 added to the name.
		return new[] { new AudioClip(name + "_1"), new AudioClip(name + "_2") };
	}

	static NUI_elements element(string name, Transform parent)
	{
		// An element starts inactive with status and phase at zero. Its own Update scales it by
		// phase once it is active and status is on.
		return off(go(name, parent)).AddComponent<NUI_elements>();
	}

	// ---- the load screen ----

	static void load_screen()
	{
		// The load screen is one canvas with a white Image child. The load_screen script gets that
		// Image through its white field.
		GameObject canvas = go("canvas");
		Image white = go("white", canvas.transform).AddComponent<Image>();
		// The log line goes out through Debug.Log, so any listener on
		// Application.logMessageReceived sees when this scene is built.
		canvas.AddComponent<load_screen>().white = white;
		Debug.Log("scene loaded: load_screen");
	}

	// ---- the main scene ----

	static void main_game_scene()
	{
		// All managers sit on one GameObject, added in this order. The AudioSources below are
		// added to the same object.
		GameObject managers = go("managers");
		levels LV = managers.AddComponent<levels>();
		player PL = managers.AddComponent<player>();
		items IC = managers.AddComponent<items>();
		audio AU = managers.AddComponent<audio>();
		pool PO = managers.AddComponent<pool>();
		managers.AddComponent<save_load>();
		managers.AddComponent<photo_camera>();
		zone_lables ZL = managers.AddComponent<zone_lables>();
		managers.AddComponent<ads>();
		managers.AddComponent<analytics>();

		GameObject cam = go("cam_root");
		cam.AddComponent<my_camera>();
		GameObject reflection = go("reflection_camera", cam.transform, 0, -1, 0);
		// The reflection camera hangs one unit below the camera root, and the water script gets
		// that Camera as its cam.
		reflection.AddComponent<water_reflect_settings>().cam = reflection.AddComponent<Camera>();

		// levels
		LV.zone_theme = new levels._zone_theme[6];
		// Six zone themes, with a road tint whose blue rises 0.05 per zone and dirt whose green
		// falls 0.05. Zone 0 has road (0.5, 0.5, 0.5) and dirt (0.6, 0.45, 0.3); zone 5 has road
		// blue 0.75 and dirt green 0.2.
		for (int i = 0; i < 6; i++)
		{
			LV.zone_theme[i] = new levels._zone_theme { road = new Material { name = "road" + i }, dirt_color = new Color(0.6f, 0.45f - i * 0.05f, 0.3f) };
			LV.zone_theme[i].road.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f + i * 0.05f));
		}
		LV.walls_material = new Material { name = "walls" };
		LV.walls_material.SetColor("_TintColor", new Color(0.7f, 0.6f, 0.5f));
		// Each ground piece is built once and shared: "plain" is the start piece of the race, lava
		// and duel, and it is also the duel's no-walls piece.
		var pieces = new Dictionary<string, GameObject>();
		foreach (string p in new[] { "plain", "obstacles", "villager", "hangar", "plane", "walls", "bonus", "train", "general", "general_walls", "fin" })
			pieces[p] = piece(p);
		var prefabs = new Dictionary<string, GameObject>();
		// A prefab is built for every mission name, including names not in the run list.
		foreach (string m in mission_names) prefabs[m] = mission(m, pieces, PL);
		LV.tavern = prefabs["tavern"];
		// LV.missions follows the run list in order, and a repeated name puts the same prefab in
		// twice. For tavern,race it holds the tavern prefab, then the race prefab. check keeps
		// names to mission_names, so every lookup finds a prefab.
		LV.missions = Array.ConvertAll(missions, m => prefabs[m]);

		// items and the riders
		IC.transport.bike = transport("bike", bike._Ttype.ground);
		IC.transport.boat = transport("boat", bike._Ttype.water);
		IC.transport.plane = transport("plane", bike._Ttype.air);
		// Only the hero is built with a gun; the tavern opponent and the duel rival are not.
		PL.hero_prefab = prefab(rider("hero", true));

		// audio
		AU.fx_source = managers.AddComponent<AudioSource>();
		AU.music_source = managers.AddComponent<AudioSource>();
		AU.drift_source = managers.AddComponent<AudioSource>();
		AU.BIKE.plane_takeoff = clip("plane_takeoff");
		AU.BIKE.start = clip("bike_start");
		// One drift loop for each of ground, water and air, in that order.
		AU.BIKE.drift_loop = new[] { clip("drift_ground"), clip("drift_water"), clip("drift_air") };
		AU.FX.lava_hole = clips("lava_hole");
		AU.FX.ricochet = clips("ricochet");
		AU.FX.throwing = clips("throwing");
		AU.FX.wall_crash = clips("wall_crash");
		AU.FX.wall_flame = clip("wall_flame");
		AU.KING.angry = clip("king_angry");
		AU.KING.laught = clip("king_laught");
		AU.LAVA.start = clip("lava_start");
		AU.LAVA.end = clip("lava_end");
		AU.MUSIC.all_music = new AudioClip[6];
		// Six music clips, as many as there are zone themes.
		for (int i = 0; i < 6; i++) AU.MUSIC.all_music[i] = clip("music" + i);
		AU.PLANE.ene_hit = clip("ene_hit");
		AU.PLANE.ene_shot = clip("ene_shot");
		AU.RACE.crowd_glad = clip("crowd_glad");
		AU.RACE.crowd_sad = clip("crowd_sad");
		AU.SPECIAL.fish = clips("fish");
		AU.SPECIAL.forgitive_gladness = clips("forgitive_gladness");
		AU.SPECIAL.hit_ice = clips("hit_ice");
		AU.SPECIAL.hit_wood = clips("hit_wood");
		AU.SPECIAL.ice_up = clips("ice_up");
		AU.SPECIAL.kill_skelet = clips("kill_skelet");
		AU.SPECIAL.kill_skelet_combo = clips("kill_skelet_combo");
		AU.SPECIAL.sand_backet = clips("sand_backet");
		AU.SPECIAL.sand_castle = clips("sand_castle");
		AU.SPECIAL.take_airbox = clip("take_airbox");

		// the interface
		GameObject ui = go("NUI");
		NUI_menu NUI = ui.AddComponent<NUI_menu>();
		// Three hearts one unit apart in x; summary reports the count of this list as lives.
		for (int i = 0; i < 3; i++) PL.hero_lifes.Add(mesh_go("heart", ui.transform, i));
		NUI.kiwi = go("kiwi", ui.transform).AddComponent<NUI_kiwi>();
		// NUI_menu writes Kiwi's phrases into this Text.
		NUI.kiwi.text = NUI.kiwi.gameObject.AddComponent<Text>();
		ZL.label = go("zone_label", ui.transform).AddComponent<Text>();
		go("finger", ui.transform).AddComponent<finger>();
		GameObject log = go("debug_log", ui.transform);
		log.AddComponent<debug_log_receiver>().TXT = log.AddComponent<Text>();
		for (int i = 0; i < 2; i++) NUI.elements.dead.Add(element("dead" + i, ui.transform));
		for (int i = 0; i < 4; i++) NUI.elements.ene_lifes.Add(element("ene_life" + i, ui.transform));
		NUI.elements.indicators.Add(element("ring", ui.transform));
		NUI.elements.indicators.Add(element("lava_timer", ui.transform));
		// Indicators are reached by index: 0 is the ring and 1 the lava timer, and only index 1
		// carries a Text.
		NUI.elements.indicators[1].gameObject.AddComponent<Text>();
		NUI.elements.race_restart4ad.Add(element("restart4ad", ui.transform));
		for (int i = 0; i < 3; i++) NUI.elements.take_crown.Add(element("take_crown" + i, ui.transform));
		NUI.menu = go("menu", ui.transform);
		GameObject promo_panel = go("promo", NUI.menu.transform);
		promo PR = promo_panel.AddComponent<promo>();
		PR.img1 = go("img1", promo_panel.transform).transform;
		PR.img_mid = go("img_mid", promo_panel.transform).transform;
		PR.img2 = go("img2", promo_panel.transform).transform;
		PR.img_top = go("img_top", promo_panel.transform).transform;
		PR.BTN = go("button", promo_panel.transform).AddComponent<NUI_elements>();
		// The promo button's status starts on, so when it is active its Update grows it to full
		// scale instead of hiding it.
		PR.BTN.status = true;

		// the pool: its prefabs and the scene objects the missions share
		PO.bang_prefab = prefab(go("bang"));
		PO.bang_prefab.AddComponent<bang>();
		PO.splash_prefab = prefab(mesh_go("splash", null));
		PO.hit_prefab = prefab(mesh_go("hit_obstacle", null));
		PO.heart_prefab = prefab(mesh_go("minus_heart", null));
		PO.bones_prefab = prefab(debris("bones"));
		PO.bomb_prefab = prefab(bomb_placeholder());
		PO.drop_place_prefab = prefab(mesh_go("bomb_drop_place", null));
		PO.short_boost_prefab = prefab(mesh_go("short_boost", null));
		PO.long_boost_prefab = prefab(mesh_go("long_boost", null));
		PO.airbox.shield_SUP = prefab(mesh_go("airbox_shield_SUP", null));
		PO.S_place = off(mesh_go("S_place", null)).transform;
		PO.fire_speedUP = off(go("fire_speedUP")).transform;
		PO.plane_shot_root = new Transform[4];
		// Four plane shot roots, each an inactive mesh.
		for (int i = 0; i < 4; i++) PO.plane_shot_root[i] = off(mesh_go("plane_shot", null)).transform;
		PO.circle_progress_mat = mesh_go("circle_progress", ui.transform);
		PO.lava_mission_lavaGO = off(go("lava"));
		// Five lava pieces at z -4, -2, 0, 2 and 4 under the inactive lava root.
		for (int i = 0; i < 5; i++) mesh_go("lava_piece", PO.lava_mission_lavaGO.transform, 0, 0, -4 + 2 * i).AddComponent<mt07_lavaGO>();
		PO.tribune = off(mesh_go("tribune", null));
		PO.mt_tribune = PO.tribune.AddComponent<mt_tribune>();
		PO.race_start_line = off(mesh_go("race_start_line", null));
		// The general is built inactive and kept in the pool, not among the mission prefabs.
		PO.general = general();
		Debug.Log("scene loaded: main_game_scene");
	}

	// ---- riders and transports ----

	static GameObject transport(string name, bike._Ttype type)
	{
		GameObject g = go(name);
		// Transports are tagged "bike" and given a kinematic Rigidbody; the tavern's rider bike is
		// set up the same way by hand.
		g.tag = "bike";
		bike b = g.AddComponent<bike>();
		b.Ttype = type;
		g.AddComponent<Rigidbody>().isKinematic = true;
		mesh_go("mesh", g.transform);
		if (type == bike._Ttype.air)
		{
			// Only the air transport gets a vint, 0.8 forward and 0.3 up, with a blur mesh under
			// it; its script gets the bike through BK.
			GameObject vint = mesh_go("vint", g.transform, 0.8f, 0.3f, 0);
			vint.AddComponent<vintscript>().BK = b;
			mesh_go("blur", vint.transform);
		}
		return prefab(g);
	}

	static GameObject rider(string name, bool gun)
	{
		GameObject g = go(name);
		biker b = g.AddComponent<biker>();
		b.MeshR = mesh(g);
		// The shadow sits 0.45 below the rider's root.
		b.shadow = mesh_go("shadow", g.transform, 0, -0.45f, 0).transform;
		b.enable_gun = gun;
		return g;
	}

	static GameObject bomb_placeholder()
	{
		GameObject g = go("bomb");
		bomb b = g.AddComponent<bomb>();
		b.MR = mesh(go("mesh", g.transform));
		b.TR = g.AddComponent<TrailRenderer>();
		b.megabang = mesh_go("megabang", g.transform);
		return g;
	}

	static GameObject debris(string name, Transform parent = null, float x = 0, float z = 0)
	{
		// Debris is always placed at y 0; only x and z are taken.
		GameObject g = go(name, parent, x, 0, z);
		g.AddComponent<garbage>();
		mesh_go("mesh", g.transform);
		return g;
	}

	// ---- missions ----

	static GameObject mission(string name, Dictionary<string, GameObject> p, player PL)
	{
		GameObject g = go(name);
		// Each name in mission_names has a case; a name without one would give a bare prefab with
		// no mission script.
		switch (name)
		{
			case "tavern":
				// The opponent's bike stands at (3, 0, -1.5) in the tavern. The rider is built at
				// the root and parented afterwards, and its biker gets this bike.
				GameObject rider_bike = go("rider_bike", g.transform, 3, 0, -1.5f);
				rider_bike.tag = "bike";
				rider_bike.AddComponent<bike>();
				rider_bike.AddComponent<Rigidbody>().isKinematic = true;
				mesh_go("mesh", rider_bike.transform);
				GameObject opponent = rider("rider", false);
				opponent.transform.parent = g.transform;
				opponent.GetComponent<biker>().bike = rider_bike;
				g.AddComponent<mt00_tavern>().opponent = opponent;
				break;
			case "race":
				mt04_race race = g.AddComponent<mt04_race>();
				race.GR_land_start = p["plain"];
				race.GR_land = new[] { p["plain"], p["obstacles"], p["villager"] };
				race.GR_land_fin = p["fin"];
				race.flag = mesh_go("flag", g.transform);
				race.start_cam_angle = mt04_race._start_angle.deg0;
				break;
			case "train":
				mt05_train train = g.AddComponent<mt05_train>();
				train.car = train_car();
				train.cabin = train_part("part_cabin");
				// The two gas cars side by side, so that one blowing up sets off the other.
				train.parts = new[] { train_part("part_prison"), train_part("part_container"), train_part("part_gaz"), train_part("part_gaz"), train_part("part_tower") };
				train.GR_land = new[] { p["train"] };
				break;
			case "bonus":
				mt06_bonus bonus = g.AddComponent<mt06_bonus>();
				bonus.GR_land = new[] { p["bonus"] };
				break;
			case "lava":
				mt07_lava lava = g.AddComponent<mt07_lava>();
				lava.ASLavaLoop = g.AddComponent<AudioSource>();
				// The lava progress curve goes from -14 at time 0 to -1.5 at time 1, and reaches 0
				// at time 1.5.
				lava.lava_progress = curve(0, -14, 1, -1.5f, 1.5f, 0);
				lava.GR_land_start = p["plain"];
				lava.GR_land = new[] { p["plain"], p["hangar"], p["plane"] };
				lava.start_cam_angle = mt07_lava._start_angle.deg0;
				break;
			case "duel":
				mt08_duel duel = g.AddComponent<mt08_duel>();
				duel.GR_land_start = p["plain"];
				duel.GR_land_walls = p["walls"];
				duel.GR_land_no_walls = p["plain"];
				duel.opponent_skin = prefab(rider("rival", false));
				duel.start_cam_angle = mt08_duel._start_angle.deg0;
				break;
			case "general":
				mt09_general_skeleton gen = g.AddComponent<mt09_general_skeleton>();
				gen.GR_land_start = p["general"];
				gen.GR_land_walls = p["general_walls"];
				gen.GR_land_nowalls = p["general"];
				break;
		}
		return prefab(g);
	}

	static GameObject train_car()
	{
		GameObject g = go("car");
		g.AddComponent<mt05_base>();
		mesh_go("wheels", g.transform);
		// The hook and the coupling sit at opposite ends of the car, 3.4 apart and 0.5 up.
		go("hook", g.transform, 1.7f, 0.5f, 0);
		go("coupling", g.transform, -1.7f, 0.5f, 0);
		return prefab(g);
	}

	/// <summary>A car's content: child 1 its intact part; the cabin's child 11 is its bounce shield.</summary>
	static GameObject train_part(string name)
	{
		// Children are added in order, so "base" is child 0 and "intact" child 1. In the cabin,
		// covsh through smoke take 2 to 10, so bounce_shield lands at 11. Adding or moving a child
		// before it changes that index.
		GameObject g = go(name);
		go("base", g.transform);
		GameObject intact = mesh_go("intact", g.transform, 0, 1, 0);
		switch (name)
		{
			case "part_cabin":
				mt05_cabin cab = g.AddComponent<mt05_cabin>();
				cab.motor_loop = g.AddComponent<AudioSource>();
				cab.covsh = go("covsh", g.transform);
				cab.covsh_dirt_mesh = mesh(go("covsh_dirt", g.transform));
				cab.shields = go("shields", g.transform);
				cab.engine = go("engine", g.transform);
				cab.engineMR = mesh(cab.engine);
				cab.skulls = go("skulls", g.transform);
				cab.eye_l = mesh_go("eye_l", g.transform, 1, 1.5f, -0.4f);
				cab.eye_r = mesh_go("eye_r", g.transform, 1, 1.5f, 0.4f);
				cab.fire = new[] { particles(go("fire", g.transform)) };
				cab.smoke = new[] { particles(go("smoke", g.transform)) };
				mesh_go("bounce_shield", g.transform, 1.5f, 1, 0);
				break;
			case "part_gaz":
				g.AddComponent<mt05_gaz>();
				mesh_go("tank", intact.transform);
				// Four fires, fire1 to fire4, start inactive under the gas tank's intact part.
				for (int i = 1; i < 5; i++) off(mesh_go("fire" + i, intact.transform));
				GameObject valve_root = go("valve_root", intact.transform, 0, 0.5f, -1);
				mesh_go("valve", valve_root.transform);
				break;
			case "part_prison":
				mesh_go("hostage", g.transform, 0, 1, 0).AddComponent<mt05_hostage>();
				mesh_go("roof", g.transform, 0, 2, 0);
				break;
		}
		return prefab(g);
	}

	// ---- the general ----

	static mt09_general general()
	{
		// The general and everything under it start inactive.
		GameObject g = off(go("general"));
		mt09_general gen = g.AddComponent<mt09_general>();
		GameObject body = mesh_go("body", g.transform, 0, 3, 0);
		gen.step = new mt09_general._step[2];
		gen.eyes = new mt09_eyes[2];
		for (int i = 0; i < 2; i++)
		{
			// Side is -1 for leg 0 and 1 for leg 1, so legs, hips and eyes sit at z -0.6 and 0.6
			// (eyes at -0.3 and 0.3).
			float side = i == 0 ? -1 : 1;
			// The leg stands on the ground beside the general's centre; its foot steps freely, its hip hangs from the body.
			GameObject leg = go("leg" + i, g.transform, 0, 0, 0.6f * side);
			GameObject foot = go("foot" + i, leg.transform);
			foot.AddComponent<mt09_stopa_collider>();
			GameObject hit = off(go("foot_hit", foot.transform));
			mt09_foot_hit FH = hit.AddComponent<mt09_foot_hit>();
			FH.PS1 = particles(hit);
			FH.splash = mesh_go("splash", hit.transform);
			GameObject hip = go("hip" + i, body.transform, 0, 0, 0.6f * side);
			GameObject thigh = mesh_go("thigh", hip.transform);
			mt09_leg_ik IK = leg.AddComponent<mt09_leg_ik>();
			IK.leg = hip;
			IK.knee = mesh_go("knee", thigh.transform, 0, 0, 1.5f);
			IK.stopa_root = foot;
			// Each step keeps the foot as its root, the leg as its GO, and the inactive foot hit.
			gen.step[i] = new mt09_general._step { root = foot, GO = leg, foot_hit = hit };
			GameObject eye = mesh_go("eye" + i, body.transform, 0.5f, 1, 0.3f * side);
			gen.eyes[i] = eye.AddComponent<mt09_eyes>();
			gen.eyes[i].side = side;
			mesh_go("flame", eye.transform);
		}
		// The body is 3 up, so the sword at -3 under it sits at the general's ground level. It
		// starts inactive.
		GameObject sword = off(go("sword", body.transform, 0, -3, 0));
		sword.AddComponent<mt09_sword_hit>();
		mesh_go("wave_l", sword.transform);
		mesh_go("wave_r", sword.transform);
		for (int i = 0; i < 3; i++) particles(mesh_go("dust" + i, sword.transform));
		gen.sword_hit = sword;
		return gen;
	}

	// ---- ground pieces (15 long, along +x from their root) ----

	static GameObject piece(string kind)
	{
		GameObject g = go("piece_" + kind);
		// The ground is centred at 7.5 with length 15, so it spans x 0 to 15. It is centred 0.5
		// down with height 1, so its top is at y 0, and the road lies 0.01 above it.
		GameObject ground = mesh_go("ground", g.transform, 7.5f, -0.5f, 0);
		ground.transform.localScale = new Vector3(15, 1, 14);
		ground.AddComponent<BoxCollider>();
		mesh_go("road", g.transform, 7.5f, 0.01f, 0);
		GameObject curb = mesh_go("curb", g.transform, 7.5f, 0, 3.6f);
		curb.transform.localScale = new Vector3(15, 0.3f, 0.3f);
		GameObject border = mesh_go("border", curb.transform);
		// The border shadow is a child of the piece, not of the curb, so the curb's 0.3 scale does
		// not shrink it.
		border.AddComponent<border_starter>().shadow = mesh_go("border_shadow", g.transform).transform;
		switch (kind)
		{
			case "plain":
				// Plain pieces get two walls, at x 4 and 10, both at z -2.
				walls(g, new[] { 4f, 10f }, new[] { -2f });
				decor(g);
				break;
			case "obstacles":
				obstacles(g);
				break;
			case "villager":
				villager(g);
				break;
			case "hangar":
				hangar(g);
				break;
			case "plane":
				enemy_plane(g);
				break;
			case "walls":
			case "general_walls":
				// Wall pieces get a 3 by 3 grid, nine walls.
				walls(g, new[] { 3f, 7f, 11f }, new[] { -2.5f, 0f, 2.5f });
				break;
			case "bonus":
				// The bonus piece gets a 6 by 4 grid, 24 walls, and a long_boost marker at x 2.
				walls(g, new[] { 4f, 6f, 8f, 10f, 12f, 14f }, new[] { -2.4f, -0.8f, 0.8f, 2.4f });
				go("long_boost", g.transform, 2, 0, 0);
				break;
		}
		// The train rides beside the road behind the hero: its drop places throw back toward it.
		if (kind == "train")
			foreach (float x in new[] { 3.75f, 11.25f }) go("bomb_drop_place", g.transform, x, 0, 1).transform.localEulerAngles = new Vector3(0, 210, 0);
		// General pieces get one drop place at the centre, turned 180 degrees.
		if (kind == "general" || kind == "general_walls") go("bomb_drop_place", g.transform, 7.5f, 0, 0).transform.localEulerAngles = new Vector3(0, 180, 0);
		return prefab(g);
	}

	/// <summary>Walls named "wall", scaled up from a 0.2 holder as the walls script scales them.</summary>
	static void walls(GameObject g, float[] xs, float[] zs)
	{
		// Positions and scales are multiplied by 5 inside a 0.2 holder, so a wall given x 4 sits
		// at 4 in piece units and measures 1 by 1.05 by 1.
		GameObject holder = go("walls", g.transform);
		holder.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
		foreach (float x in xs)
			foreach (float z in zs)
			{
				GameObject wall = mesh_go("wall", holder.transform, x * 5, 0, z * 5);
				wall.transform.localScale = new Vector3(5, 5.25f, 5);
				// walls_crash starts disabled, and each wall's particles child starts inactive.
				wall.AddComponent<walls_crash>().enabled = false;
				wall.AddComponent<MeshCollider>();
				particles(off(go("particles", wall.transform)));
				mesh_go("reflect", wall.transform, 0, -0.2f, 0);
			}
	}

	static void decor(GameObject g)
	{
		GameObject left = go("decor_left", g.transform, 3, 0, 5);
		go("decor", left.transform).AddComponent<wall_decor_offset>().side = wall_decor_offset._side.left;
		GameObject right = go("decor_right", g.transform, 3, 0, -5);
		go("decor", right.transform).AddComponent<wall_decor_offset>().side = wall_decor_offset._side.right;
		GameObject sw = go("swing", g.transform, 12, 0, 1);
		mesh_go("mesh", sw.transform);
		sw.AddComponent<swing>().reflect = mesh_go("swing_reflect", g.transform, 12, -0.1f, 1);
		// The sky mesh scrolls at speed 0.05; the desert and ice layers sit 0.2 and 0.3 below the
		// road.
		mesh_go("sky", g.transform, 7.5f, 10, 0).AddComponent<autoscrooll>().speed = 0.05f;
		mesh_go("desert", g.transform, 7.5f, -0.2f, 0).AddComponent<desert_scroll>();
		mesh_go("ice", g.transform, 7.5f, -0.3f, 0).AddComponent<ice_scroll>();
		debris("garbage", g.transform, 9, -4.5f);
	}

	static void obstacles(GameObject g)
	{
		GameObject tree = go("tree", g.transform, 3, 0, 1.5f);
		obst_tree T = tree.AddComponent<obst_tree>();
		// The tree's curve swings 0, -8, 12, -20 and back to 0 at quarter steps.
		T.AC = curve(0, 0, 0.25f, -8, 0.5f, 12, 0.75f, -20, 1, 0);
		T.root = go("pivot", tree.transform).transform;
		T.mesh = mesh_go("mesh", T.root).transform;
		T.shadow = mesh_go("shadow", tree.transform).transform;

		GameObject ice = go("ice", g.transform, 6, 0, -1.5f);
		obst_ice I = ice.AddComponent<obst_ice>();
		I.root = go("spikes", ice.transform).transform;
		I.reflect = mesh_go("reflection", ice.transform);
		I.prts = new obst_ice._prts[3];
		// Three spikes at x -0.3, 0 and 0.3, each with a kinematic Rigidbody. Their reflections
		// hang from the ice root, not from the spike.
		for (int i = 0; i < 3; i++)
		{
			GameObject part = mesh_go("spike", I.root, -0.3f + 0.3f * i, 0.5f, 0);
			I.prts[i] = new obst_ice._prts { GO = part, RB = part.AddComponent<Rigidbody>(), reflect = mesh_go("spike_reflect", ice.transform).transform };
			I.prts[i].RB.isKinematic = true;
		}

		GameObject fish = go("fish", g.transform, 9, 0, 0.5f);
		obst_fish F = fish.AddComponent<obst_fish>();
		F.shadow = mesh_go("shadow", fish.transform).transform;
		F.fish_jump_root = go("jump_root", fish.transform).transform;
		F.fish_jump = mesh_go("jump", F.fish_jump_root).transform;
		F.fish_jump_jaw = mesh_go("jaw", F.fish_jump).transform;
		F.fish_jump_pos = curve(0, 0, 0.5f, 1, 1, 0);
		// The jump angle goes from 60 to -60, and the jaw opens to 40 at mid-jump.
		F.fish_jump_ang = curve(0, 60, 1, -60);
		F.fish_jump_jaw_ang = curve(0, 0, 0.5f, 40, 1, 0);
		F.fish_swim_pos = curve(0, 12, 1, 0);
		F.fish_swim = mesh_go("swim", fish.transform).transform;
		F.fish_swim_tail = mesh_go("tail", F.fish_swim).transform;

		GameObject basket = go("basket", g.transform, 11.5f, 0, -0.5f);
		obst_basket B = basket.AddComponent<obst_basket>();
		B.basket_y = curve(0, 0.3f, 0.5f, 2, 1, 0.3f);
		B.tower_sc_X = curve(0, 0, 1, 1);
		B.tower_sc_Y = curve(0, 0, 1, 1.2f);
		B.basket = mesh_go("basket", basket.transform).transform;
		B.sand_tower = mesh_go("sand_tower", basket.transform).transform;
		B.crash = mesh_go("crash", basket.transform).transform;

		GameObject hell = go("lava_hole", g.transform, 14, 0, -2);
		obst_hell H = hell.AddComponent<obst_hell>();
		H.root = mesh_go("hole", hell.transform).transform;
		H.lava = mesh_go("lava", hell.transform);

		// A wall beside each obstacle: the tree and the basket hide theirs, the others break theirs.
		float[] wall_x = { 3, 6, 9, 11.5f, 14 }, wall_z = { 3, -3, 2, -2, -3.5f };
		// Each call makes its own holder with one wall, at the obstacle's x and paired z, so a
		// piece of obstacles has five holders.
		for (int i = 0; i < 5; i++) walls(g, new[] { wall_x[i] }, new[] { wall_z[i] });
	}

	static void villager(GameObject g)
	{
		GameObject v = go("villager", g.transform, 10, 0, 0);
		npc_scared N = v.AddComponent<npc_scared>();
		N.mesh = mesh_go("mesh", v.transform, 0, 0.52f, 0).transform;
		N.shadow = mesh_go("shadow", v.transform);
		N.npc_do = npc_scared._npc_do.run_top;
		for (int i = 0; i < 5; i++)
		{
			// Five skeletons at x 8.5, 7.4, 6.3, 5.2 and 4.1, with z alternating 0.3 and -0.3. All
			// of them are listed as the villager's persecutors.
			GameObject s = go("skeleton", g.transform, 8.5f - 1.1f * i, 0, i % 2 == 0 ? 0.3f : -0.3f);
			npc_skeleton S = s.AddComponent<npc_skeleton>();
			S.skelet = mesh_go("skelet", s.transform, 0, 0.5f, 0);
			S.death = mesh_go("death", s.transform);
			S.ene_target = go("target", s.transform);
			// The skeleton's target child carries the "ene_target" tag.
			S.ene_target.tag = "ene_target";
			S.shadow = mesh_go("shadow", s.transform);
			S.move = npc_skeleton._move.forward;
			S.lifeC = s.AddComponent<npc_life>();
			N.persecutors.Add(s);
		}
	}

	static void hangar(GameObject g)
	{
		GameObject h = go("hangar", g.transform, 7.5f, 0, 0);
		angar A = h.AddComponent<angar>();
		A.flags = new[] { mesh_go("flag", h.transform, -1, 3, 2), mesh_go("flag", h.transform, 1, 3, 2) };
		A.Arrow = mesh_go("arrow", h.transform, 4, 0.21f, 0).transform;
		A.reflect = mesh_go("reflect", h.transform, 0, -0.1f, 0).transform;
		A.Socks = new angar._Socks[3];
		// Three socks at z -2, -2.4 and -2.8.
		for (int i = 0; i < 3; i++) A.Socks[i] = new angar._Socks { go = mesh_go("sock", h.transform, -2, 3, -2 - 0.4f * i) };
	}

	static void enemy_plane(GameObject g)
	{
		GameObject p = go("enemy_plane", g.transform, 10, 0.5f, 0);
		plane_enemy E = p.AddComponent<plane_enemy>();
		E.shot_enable = true;
		particles(go("smoke", p.transform));
		E.ASplaneLoop = p.AddComponent<AudioSource>();
		E.turrel = mesh_go("turret", p.transform, 0, 1, 0).transform;
		E.canon = mesh_go("canon", E.turrel).transform;
		E.canonPS = particles(E.canon.gameObject);
		E.engines = new plane_enemy._engine[6];
		// Six engines at z -2.5 to 2.5, one apart. MR takes the renderer that mesh_go already
		// added.
		for (int i = 0; i < 6; i++)
		{
			GameObject en = mesh_go("engine" + i, p.transform, 0, 0, -2.5f + i);
			E.engines[i] = new plane_enemy._engine { en_GO = en, vint = mesh_go("vint", en.transform, 0.5f, 0, 0).transform, MR = en.GetComponent<MeshRenderer>(), PS = particles(en) };
		}
	}
}
