using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The hero and the other riders: spawns the hero, takes the player's taps, keeps the hero's lives,
/// the stats and the player's progress (the zone and score figures are coded ints, see anji.cod).
/// </summary>
public class player : MonoBehaviour
{
	public enum _CPtype { flight, middle }

	[Serializable]
	public class _bikers
	{
		public GameObject GO;
		public bool AI;
		public float crash_timer;
	}

	[Serializable]
	public class _rate
	{
		public int rate_wait;
		public int rate_wait_max = 10;
	}

	[Serializable]
	public class _cur_stat
	{
		public int skulls;
		public int score;
	}

	[Serializable]
	public class _help
	{
		public bool first_ice_drift, main_game, mt08_warning, mt09_first_start;
	}

	public GameObject hero_prefab;
	/// <summary>The heart icons, one a life.</summary>
	public List<GameObject> hero_lifes = new List<GameObject>();
	public float bikers_scale = 1;
	public bool controlable = true;
	public bool temp_hotkeys;
	public bool enable_sound = true;
	public int[] crown_UPG = { 3, 6, 10 };
	public _rate rate = new _rate();
	public _help help = new _help();
	internal _cur_stat cur_stat = new _cur_stat();
	internal List<_bikers> bikers = new List<_bikers>();
	internal GameObject Hero;
	internal biker Hero_biker;
	internal bike Hero_bike;
	internal Transform HeroBikeT;
	internal bool press;
	internal float flight_checkpoint_timer;
	internal _CPtype check_checkpoint_type;
	internal int score_lvl;
	internal int total_score = anji.cod(0), crown_count = anji.cod(0), checkpoint_zone = anji.cod(0);
	internal int current_zone = anji.cod(1), current_zone_part = anji.cod(1);

	private void Awake()
	{
		_S.PL = this;
	}

	/// <summary>Spawns the hero on the items' bike, riding at 45 degrees.</summary>
	private void Start()
	{
		Hero = (GameObject)Instantiate(hero_prefab, Vector3.zero, Quaternion.identity);
		Hero.GetComponent<biker>().bike = (GameObject)Instantiate(_S.IC.transport.bike, Vector3.zero, Quaternion.identity);
		Hero.GetComponent<biker>().biker2bike();
		update_hero_scripts();
		Hero_bike.movement_enable = true;
		Hero_bike.movement_angle = 45;
		_bikers hero = new _bikers();
		hero.GO = Hero;
		bikers.Add(hero);
	}

	/// <summary>
	/// A tap turns the hero the other way while he is controlable; riders under AI turn by
	/// themselves now and then.
	/// </summary>
	private void Update()
	{
		press = Input.GetMouseButtonDown(0);
		if (press && controlable) Hero_bike.movement_angle = Hero_bike.movement_angle > 0 ? -45 : 45;
		foreach (_bikers b in bikers)
		{
			if (!b.AI || !b.GO || UnityEngine.Random.Range(0, 90) != 0) continue;
			bike bk = anji.bbike(b.GO).GetComponent<bike>();
			bk.movement_angle = bk.movement_angle > 0 ? -45 : 45;
		}
	}

	public void update_hero_scripts()
	{
		Hero_biker = Hero.GetComponent<biker>();
		Hero_bike = Hero_biker.bike.GetComponent<bike>();
		HeroBikeT = Hero_bike.transform;
	}

	public void set_AI(GameObject biker_GO, bool AI)
	{
		foreach (_bikers b in bikers) if (b.GO == biker_GO) b.AI = AI;
	}

	public void switch_biker_AI(GameObject bike_GO, bool AI)
	{
		foreach (_bikers b in bikers) if (b.GO && anji.bbike(b.GO) == bike_GO) b.AI = AI;
	}

	/// <summary>One heart fewer.</summary>
	public void destroy_life()
	{
		GameObject heart = hero_lifes[hero_lifes.Count - 1];
		hero_lifes.RemoveAt(hero_lifes.Count - 1);
		heart.active = false;
		_S.POOL.add_minus_heart(HeroBikeT.position);
		Debug.Log("life lost, " + hero_lifes.Count + " left");
	}

	/// <summary>
	/// The rule the obstacles repeat: with lives left or a cooldown running, the hero loses a life
	/// only when the cooldown is over, and the cooldown is then 1, or clamped into 0.3..1; with
	/// neither, the bike crashes.
	/// </summary>
	internal void hit_hero()
	{
		if (hero_lifes.Count > 0 || Hero_bike.god_culldown > 0)
		{
			if (Hero_bike.god_culldown <= 0)
			{
				destroy_life();
				_S.POOL.add_hit_obstacle(HeroBikeT.position + new Vector3(0.2f, 0.5f, 0));
			}
			Hero_bike.god_culldown = Hero_bike.god_culldown > 0 ? Mathf.Clamp(Hero_bike.god_culldown, 0.3f, 1) : 1;
		}
		else
		{
			Hero_bike.crash(Hero_bike.bike_velocity);
		}
	}

	public int get_lvl_duel()
	{
		return anji.decod(current_zone);
	}

	public int get_lvl_general()
	{
		return anji.decod(current_zone);
	}

	public int get_lvl_plane()
	{
		return anji.decod(current_zone);
	}
}
