using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Small helpers that the scripts share; quavevan is the same helper under its other name.
/// </summary>
public class anji
{
	const int cod_key = 0x5A3C96E1;

	static readonly Dictionary<string, int> score_table = new Dictionary<string, int>
	{
		{ "kill_simple_skeleton", 50 }, { "strike", 500 }, { "saved_scared_npc", 200 }, { "sand_tower", 100 },
		{ "hit_train_cabin", 200 }, { "bang_train_cabin", 1000 }, { "bang_train_container", 150 }, { "bang_train_tower", 150 },
		{ "bang_train_gaz", 200 }, { "train_gaz_switch_off", 100 }, { "bonus_win", 1000 }, { "pass_lava", 500 },
		{ "bang_lava", 100 }, { "hit_general", 300 }, { "hit_combat", 300 }, { "kill_combat", 1000 }, { "bang_plane_motor", 250 },
	};

	/// <summary>
	/// The coded form of an int, as the player's scores and zones are kept; the coded form of zero
	/// is not zero.
	/// </summary>
	public static int cod(int value)
	{
		return value ^ cod_key;
	}

	public static int decod(int coded)
	{
		return coded ^ cod_key;
	}

	public static float Hermite(float start, float end, float value)
	{
		return Mathf.Lerp(start, end, value * value * (3f - 2f * value));
	}

	public static float Sinerp(float start, float end, float value)
	{
		return Mathf.Lerp(start, end, Mathf.Sin(value * Mathf.PI * 0.5f));
	}

	/// <summary>
	/// The road's centre at x, from the way of the loaded ground; smooth eases between the way's
	/// points, else it goes straight from one to the next. Past the ends it keeps the end's line.
	/// </summary>
	public static Vector3 way_V3_by_X(float x, bool smooth = true)
	{
		List<Vector3> way = _S.LVLS.way;
		if (way.Count == 0) return new Vector3(x, 0, 0);
		if (x <= way[0].x) return new Vector3(x, way[0].y, way[0].z);
		for (int i = 1; i < way.Count; i++)
		{
			if (x > way[i].x) continue;
			float t = Mathf.Clamp01((x - way[i - 1].x) / (way[i].x - way[i - 1].x));
			if (smooth) t = Hermite(0, 1, t);
			return new Vector3(x, Mathf.Lerp(way[i - 1].y, way[i].y, t), Mathf.Lerp(way[i - 1].z, way[i].z, t));
		}
		Vector3 last = way[way.Count - 1];
		return new Vector3(x, last.y, last.z);
	}

	/// <summary>The road's centre at x, raised for an airbox dropped there.</summary>
	public static Vector3 way_V3_airbox_by_X(float x)
	{
		return way_V3_by_X(x) + new Vector3(0, 1.5f, 0);
	}

	/// <summary>The bike of a biker.</summary>
	public static GameObject bbike(GameObject biker_GO)
	{
		return biker_GO.GetComponent<biker>().bike;
	}

	public static bool GO_in_list(List<GameObject> list, GameObject GO)
	{
		return list.Contains(GO);
	}

	/// <summary>Adds the points of that event to the player's current score.</summary>
	public static void add_cur_score(string key)
	{
		int points;
		score_table.TryGetValue(key, out points);
		_S.PL.cur_stat.score += points;
		Debug.Log("score " + key + " +" + points);
	}
}
