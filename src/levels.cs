using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the ground pieces that the missions queue, keeps the way (the road's centre line) of the
/// built ground, and runs the missions of the scene's list one after another.
/// </summary>
public class levels : MonoBehaviour
{
	public enum zones_types { ground, river, ice }

	[Serializable]
	public class _zone_theme
	{
		public Material road;
		public Color dirt_color;
	}

	public zones_types cur_zone_type;
	/// <summary>Index into zone_theme: 0, 1, 2 and 4 are ground, 3 water, 5 air.</summary>
	public int cur_zone_Ground_Mat;
	public _zone_theme[] zone_theme;
	public GameObject[] missions;
	public GameObject tavern;
	public float cur_lvl_speed = 7;
	public float ground_update_offset = 30;
	public float water_border_new = 2;
	public float fire_walls_float;
	public Material walls_material;
	internal List<GameObject> Load_List = new List<GameObject>();
	internal float ground_build_x;
	internal List<Vector3> way = new List<Vector3>();
	internal GameObject current_mission, last_mission;
	internal int cur_finished_mission_count;
	internal float meteor_wait_timer;
	internal bool start_from_race, start_from_new_npc;
	private List<GameObject> built = new List<GameObject>();
	private int mission_index;
	private const float piece_length = 15;

	private void Awake()
	{
		_S.LVLS = this;
	}

	private void Start()
	{
		start_mission(missions[0]);
	}

	/// <summary>
	/// Builds the first queued piece at ground_build_x, then tells the current mission (AfterLoad).
	/// </summary>
	private void Update()
	{
		if (Load_List.Count == 0) return;
		GameObject piece = (GameObject)Instantiate(Load_List[0], new Vector3(ground_build_x, 0, 0), Quaternion.identity);
		Load_List.RemoveAt(0);
		built.Add(piece);
		way.Add(piece.transform.position);
		way.Add(piece.transform.position + new Vector3(piece_length, 0, 0));
		ground_build_x += piece_length;
		set_up(piece.transform);
		current_mission.SendMessage("AfterLoad");
	}

	/// <summary>
	/// Registers the piece's walls, gives its hangars the transport of the zone's ground, and turns its
	/// marks (long_boost, bomb_drop_place, turned the way the bomb is thrown) into pickups.
	/// </summary>
	private void set_up(Transform t)
	{
		if (t.GetComponent<walls_crash>()) _S.POOL.walls.Add(t);
		angar hangar = t.GetComponent<angar>();
		if (hangar) hangar.reset_angar(cur_zone_Ground_Mat == 3 ? bike._Ttype.water : cur_zone_Ground_Mat == 5 ? bike._Ttype.air : bike._Ttype.ground);
		if (t.name == "long_boost") _S.POOL.add_long_bost(t.position, 1);
		if (t.name == "bomb_drop_place") _S.POOL.add_bomb_drop_place(t.position, t.eulerAngles.y);
		foreach (Transform child in t) set_up(child);
	}

	/// <summary>Removes the built ground, and the race's finish line and tribune that stand on it; the next piece is built where the hero stands.</summary>
	public void clear_levels()
	{
		foreach (GameObject piece in built) Destroy(piece);
		_S.POOL.race_start_line.active = false;
		_S.POOL.tribune.active = false;
		built.Clear();
		way.Clear();
		Load_List.Clear();
		_S.POOL.walls.Clear();
		ground_build_x = _S.PL.HeroBikeT.position.x;
	}

	/// <summary>
	/// The current mission becomes the last one, with its scripts off, and the next mission of the
	/// scene's list starts; the list starts over after its end. The flag is false at every call and
	/// changes nothing here.
	/// </summary>
	public void next_mission(bool unused)
	{
		mission_index = (mission_index + 1) % missions.Length;
		start_mission(missions[mission_index]);
	}

	/// <summary>
	/// Ends the current mission as next_mission does and starts the tavern; the list goes on after
	/// it (a tavern next in the list is this one).
	/// </summary>
	public void goto_tavern(bool unused)
	{
		if (missions[(mission_index + 1) % missions.Length] == tavern) mission_index = (mission_index + 1) % missions.Length;
		start_mission(tavern);
	}

	private void start_mission(GameObject mission)
	{
		if (current_mission)
		{
			if (last_mission) Destroy(last_mission);
			last_mission = current_mission;
			foreach (MonoBehaviour script in last_mission.GetComponents<MonoBehaviour>()) script.enabled = false;
			cur_finished_mission_count++;
			Debug.Log("mission ended: " + last_mission.name.Replace("(Clone)", string.Empty));
		}
		current_mission = (GameObject)Instantiate(mission);
		Debug.Log("mission started: " + mission.name);
	}
}
