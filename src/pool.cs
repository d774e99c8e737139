using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Effects, pickups and the scene objects that the missions share. An effect is a pooled copy of its
/// prefab, shown at a point and taken back after effect_time; a pickup waits on the road until the
/// hero's bike rides over it, or until it is 15 behind the camera. The hero riding into a wall breaks
/// it during a boost, else it hurts him.
/// </summary>
public class pool : MonoBehaviour
{
	[Serializable]
	public class _airbox
	{
		public GameObject shield_SUP;
	}

	public GameObject bang_prefab, splash_prefab, hit_prefab, heart_prefab, bones_prefab;
	public GameObject bomb_prefab, drop_place_prefab, short_boost_prefab, long_boost_prefab;
	public float effect_time = 1;
	public _airbox airbox = new _airbox();
	public Transform S_place, fire_speedUP;
	/// <summary>The hero's gun shots.</summary>
	public Transform[] plane_shot_root;
	public GameObject circle_progress_mat, lava_mission_lavaGO, tribune, race_start_line;
	public mt09_general general;
	public mt_tribune mt_tribune;
	internal List<Transform> walls = new List<Transform>();
	private List<GameObject> made = new List<GameObject>();
	private Dictionary<GameObject, float> timers = new Dictionary<GameObject, float>();
	private Dictionary<GameObject, Action> pickups = new Dictionary<GameObject, Action>();

	private void Awake()
	{
		_S.POOL = this;
	}

	/// <summary>An inactive copy of the prefab made before, or a new one, shown at the point.</summary>
	private GameObject get(GameObject prefab, Vector3 pos)
	{
		GameObject GO = made.Find(g => !g.active && g.name == prefab.name + "(Clone)");
		if (!GO)
		{
			GO = (GameObject)Instantiate(prefab);
			made.Add(GO);
		}
		GO.transform.position = pos;
		GO.active = true;
		return GO;
	}

	private void effect(GameObject prefab, Vector3 pos)
	{
		timers[get(prefab, pos)] = effect_time;
	}

	private void pickup(GameObject prefab, Vector3 pos, Action take)
	{
		pickups[get(prefab, pos)] = take;
	}

	public void add_splash(Vector3 pos)
	{
		effect(splash_prefab, pos);
	}

	public void add_hit_obstacle(Vector3 pos)
	{
		effect(hit_prefab, pos);
	}

	public void add_minus_heart(Vector3 pos)
	{
		effect(heart_prefab, pos);
	}

	/// <summary>A bang that is not big hurts what stands within its radius (see bang); monetas makes it a megabomb's.</summary>
	public GameObject add_bang(Vector3 pos, bool big, bool monetas)
	{
		GameObject GO = get(bang_prefab, pos);
		bang B = GO.GetComponent<bang>();
		B.hurts = !big;
		B.radius = monetas ? 3 : 1.5f;
		B.timer = 0;
		B.excludes = new List<GameObject>();
		return GO;
	}

	/// <summary>n pieces of debris, set flying.</summary>
	public void add_skeleton_bones(Vector3 pos, int n)
	{
		for (int i = 0; i < n; i++)
		{
			garbage piece = ((GameObject)Instantiate(bones_prefab, pos, Quaternion.identity)).GetComponent<garbage>();
			piece.life = UnityEngine.Random.Range(0.8f, 0.99f);
			piece.veloc = new Vector3(UnityEngine.Random.Range(-4f, 4f), UnityEngine.Random.Range(6f, 10f), UnityEngine.Random.Range(-4f, 4f));
			piece.ang = UnityEngine.Random.Range(-720f, 720f);
		}
	}

	public GameObject add_bomb(Vector3 pos, bool megabomb)
	{
		GameObject GO = get(bomb_prefab, pos);
		GO.GetComponent<bomb>().reset_bomb(megabomb);
		return GO;
	}

	/// <summary>A place where a bomb drops to the hero, who throws it the way the angle points: 0 along +x, 180 back.</summary>
	public void add_bomb_drop_place(Vector3 pos, float angle)
	{
		pickup(drop_place_prefab, pos, () => throw_bomb(Quaternion.Euler(0, angle, 0) * Vector3.right));
	}

	public void hide_all_bomb_drop_place()
	{
		foreach (GameObject GO in made) if (GO.name == drop_place_prefab.name + "(Clone)") GO.active = false;
	}

	/// <summary>A place that hands the hero a bomb thrown at the target.</summary>
	public void add_S_place(Vector3 pos, Transform target)
	{
		S_place.position = pos;
		S_place.gameObject.active = true;
		pickups[S_place.gameObject] = () =>
		{
			Vector3 dir = target.position - _S.PL.HeroBikeT.position;
			throw_bomb(new Vector3(dir.x, 0, dir.z).normalized);
		};
	}

	private void throw_bomb(Vector3 dir)
	{
		bomb B = add_bomb(_S.PL.HeroBikeT.position + new Vector3(0, 1, 0), false).GetComponent<bomb>();
		B.direct = dir;
		B.droped_from = B.transform.position;
		B.excludes.Add(_S.PL.HeroBikeT.gameObject);
		B.droped = true;
		_S.AU.play_rnd(_S.AU.FX.throwing);
	}

	/// <summary>A boost; clear_walls breaks the walls where it lies, silently.</summary>
	public void add_short_boost(Vector3 pos, bool clear_walls)
	{
		if (clear_walls) crash_walls_point(pos, 2, false);
		pickup(short_boost_prefab, pos, () => _S.PL.Hero_bike.speed_UP = 1);
	}

	/// <summary>A boost that lasts 1 + power times as long; taken in the bonus mission it marks where the bonus starts.</summary>
	public void add_long_bost(Vector3 pos, float power)
	{
		pickup(long_boost_prefab, pos, () =>
		{
			_S.PL.Hero_bike.speed_UP = 1 + power;
			mt06_bonus bonus = current_bonus();
			if (bonus) bonus.start_x = pos.x;
		});
	}

	/// <summary>An airbox: a boost, and a shield that keeps the hero's cooldown running for 3 s.</summary>
	public void get_airbox(GameObject prefab, Vector3 pos, bool unused)
	{
		pickup(prefab, pos, () =>
		{
			_S.PL.Hero_bike.speed_UP = 1;
			_S.PL.Hero_bike.god_culldown = 3;
		});
	}

	/// <summary>Walls within r break; without sound they break silently.</summary>
	public void crash_walls_point(Vector3 pos, float r, bool sound = true)
	{
		foreach (Transform wall in walls) if (wall.gameObject.active && flat(wall.position - pos) < r) crash_wall(wall, sound);
	}

	/// <summary>The break starts just below 1, so that walls_crash keeps the colour crash_this chose.</summary>
	private void crash_wall(Transform wall, bool sound)
	{
		walls_crash WC = wall.GetComponent<walls_crash>();
		if (WC.enabled) return;
		if (!sound) _S.AU.wall_crash_cull_down = 1;
		WC.crash_this(0.99f);
		WC.enabled = true;
	}

	public void hide_walls_point(Vector3 pos, float r)
	{
		foreach (Transform wall in walls) if (flat(wall.position - pos) < r) wall.gameObject.active = false;
	}

	/// <summary>Lives of the creatures within r go to 0, thrown away from the point.</summary>
	public void crash_ene_point(Vector3 pos, float r)
	{
		foreach (npc_life npc in FindObjectsOfType<npc_life>())
		{
			if (npc.life <= 0 || (npc.transform.position - pos).magnitude >= r) continue;
			npc.life = 0;
			npc.death_vel = (npc.transform.position - pos).normalized * 5;
		}
	}

	/// <summary>The bonus mission, when it is the current one.</summary>
	private static mt06_bonus current_bonus()
	{
		return _S.LVLS.current_mission ? _S.LVLS.current_mission.GetComponent<mt06_bonus>() : null;
	}

	private static float flat(Vector3 v)
	{
		return new Vector2(v.x, v.z).magnitude;
	}

	private void Update()
	{
		foreach (GameObject GO in new List<GameObject>(timers.Keys))
		{
			timers[GO] -= Time.deltaTime;
			if (timers[GO] > 0) continue;
			GO.active = false;
			timers.Remove(GO);
		}
		Transform hero = _S.PL.HeroBikeT;
		bike hero_bike = _S.PL.Hero_bike;
		foreach (KeyValuePair<GameObject, Action> p in new List<KeyValuePair<GameObject, Action>>(pickups))
		{
			bool taken = p.Key.active && !hero_bike.crashed() && flat(p.Key.transform.position - hero.position) < 1.5f;
			if (taken || !p.Key.active || p.Key.transform.position.x < _S.cam_root.transform.position.x - 15)
			{
				p.Key.active = false;
				pickups.Remove(p.Key);
			}
			if (taken) p.Value();
		}
		foreach (Transform shot in plane_shot_root)
		{
			if (!shot.gameObject.active) continue;
			shot.position += new Vector3(30 * Time.deltaTime, 0, 0);
			if (shot.position.x > hero.position.x + 15) shot.gameObject.active = false;
		}
		if (_S.PL.press && _S.PL.Hero_biker.enable_gun)
		{
			Transform shot = Array.Find(plane_shot_root, s => !s.gameObject.active);
			if (shot)
			{
				shot.position = hero.position + new Vector3(0.5f, 0.5f, 0);
				shot.gameObject.active = true;
			}
		}
		foreach (swing sw in FindObjectsOfType<swing>()) if (flat(sw.transform.position - hero.position) < 1.5f) sw.sw = 1;
		if (hero_bike.crashed()) return;
		foreach (Transform wall in walls)
		{
			if (!wall.gameObject.active || wall.GetComponent<walls_crash>().enabled || flat(wall.position - hero.position) >= 1) continue;
			if (hero_bike.speed_UP > 0)
			{
				crash_wall(wall, true);
				mt06_bonus bonus = current_bonus();
				if (bonus) bonus.cur_wall++;
			}
			else
			{
				_S.PL.hit_hero();
			}
		}
	}
}
