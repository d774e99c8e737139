/*
 * Moves a fleeing sprite character escorted by five pursuers, then picks its sprite frame from a
 * 6x5 sheet by view angle. While running, it counts the living pursuers, scores them as they fall,
 * lines the survivors up behind it and walks path waypoints. When none remain, it counts a rescue
 * and hops three times before standing still. It switches itself off 15 units behind the camera.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class npc_scared : MonoBehaviour
{
	public enum _npc_do
	{
		stay,
		run_top,
		run_bottom,
		gladness
	}

	internal float gladness_timer;

	private int uvAnimationTileX = 6;

	private int uvAnimationTileY = 5;

	private float frame = 1f;

	private float walk_phase;

	public Transform mesh;

	public GameObject shadow;

	public _npc_do npc_do;

	/// <summary>
	/// The first five entries are read on every running frame, so the list needs at least five,
	/// each carrying npc_life.
	/// </summary>
	public List<GameObject> persecutors = new List<GameObject>();

	internal Vector3 walk_point;

	private Vector3 start_scale;

	internal Renderer RenderM;

	internal bool near_hero = true;

	internal int old_skeleton_count;

	private void Awake()
	{
		RenderM = mesh.GetComponent<Renderer>();
	}

	private void Start()
	{
		walk_phase = UnityEngine.Random.Range(0f, 4f);
		walk_point = transform.position;
		start_scale = mesh.localScale;
	}

	private void LateUpdate()
	{
		control_move();
		control_mesh();
		if (_S.cam_root.transform.position.x - 15f > transform.position.x)
		{
			gameObject.active = false;
		}
	}

	private void control_move()
	{
		if (npc_do == _npc_do.gladness)
		{
			// The timer is an angle in degrees that advances 500 per second. The hop follows the
			// positive half of its sine, and the limit of 1080 ends the hopping after three hops,
			// about 2.2 seconds.
			gladness_timer += Time.deltaTime * 500f;
			float hop = Mathf.Sin(gladness_timer * Mathf.Deg2Rad) * 0.75f;
			walk_phase = 5f;
			if (hop < 0f)
			{
				hop = 0f;
				walk_phase = 4f;
			}
			if (_S.LVLS.cur_zone_type != levels.zones_types.river)
			{
				mesh.localPosition = new Vector3(0f, 0.52f + hop, 0f);
			}
			else
			{
				mesh.localPosition = new Vector3(0f, hop, 0f);
			}
			if (gladness_timer > 1080f)
			{
				npc_do = _npc_do.stay;
				mesh.localPosition = new Vector3(0f, 0.52f, 0f);
			}
		}
		if (npc_do == _npc_do.stay)
		{
			walk_phase = 4f;
		}
		if (npc_do == _npc_do.run_bottom || npc_do == _npc_do.run_top)
		{
			int living = 5;
			for (int i = 0; i < 5; i++)
			{
				if (persecutors[i].GetComponent<npc_life>().life <= 0f)
				{
					living--;
				}
			}
			if (old_skeleton_count != living)
			{
				// If all five fall in the same frame, this scores one strike instead of separate
				// kills. Otherwise each drop of n adds n kill scores, and the last drop adds the
				// rescue score.
				if (old_skeleton_count == 5 & living == 0)
				{
					anji.add_cur_score("strike");
					_S.AU.play_rnd(_S.AU.SPECIAL.kill_skelet_combo);
					_S.AU.play_rnd(_S.AU.SPECIAL.forgitive_gladness);
				}
				else
				{
					for (int j = old_skeleton_count - living; j > 0; j--)
					{
						anji.add_cur_score("kill_simple_skeleton");
					}
					if (living == 0)
					{
						_S.AU.play_rnd(_S.AU.SPECIAL.forgitive_gladness);
						anji.add_cur_score("saved_scared_npc");
					}
				}
			}
			if (living == 0)
			{
				mt02_save_the_fugitives mission = _S.LVLS.current_mission.GetComponent<mt02_save_the_fugitives>();
				if (mission)
				{
					mission.saved++;
				}
				npc_do = _npc_do.gladness;
			}
			old_skeleton_count = living;
			float distance = 1.5f;
			// Survivors are set 1.5, 2.6, 3.7 and so on units along x. run_bottom heads toward
			// smaller x, so its pursuers sit at larger x; run_top reverses this.
			for (int k = 0; k < 5; k++)
			{
				if (persecutors[k].GetComponent<npc_life>().life <= 0f) continue;
				float side = 1f;
				if (npc_do == _npc_do.run_top)
				{
					side = -1f;
				}
				persecutors[k].transform.position = new Vector3(transform.position.x + distance * side, 0f, persecutors[k].transform.position.z);
				distance += 1.1f;
			}
			walk_phase += Time.deltaTime * 10f;
			if (walk_phase > 4f)
			{
				walk_phase = 0f;
			}
			// The character steers toward the waypoint until it passes it in the running
			// direction, with 0.1 of tolerance. After that, a new waypoint is taken.
			if ((walk_point.x + 0.1 < transform.position.x && npc_do == _npc_do.run_bottom) || (walk_point.x - 0.1 > transform.position.x && npc_do == _npc_do.run_top))
			{
				float target_ang = Mathf.Atan2(walk_point.x - transform.position.x, walk_point.z - transform.position.z) * Mathf.Rad2Deg - 90f;
				float turn = Mathf.Sin((target_ang - transform.eulerAngles.y) * Mathf.Deg2Rad);
				transform.eulerAngles += new Vector3(0f, turn * 15f, 0f);
				Vector3 dir = new Vector3(Mathf.Sin((transform.eulerAngles.y - 90f) * Mathf.Deg2Rad), 0f, Mathf.Cos((transform.eulerAngles.y - 90f) * Mathf.Deg2Rad));
				near_hero = true;
				if (Mathf.Abs(_S.cam_root.transform.position.x - transform.position.x) > 15 + living)
				{
					near_hero = false;
				}
				if (near_hero)
				{
					// With the heading matched, subtracting dir moves toward walk_point at 2.6
					// units per second. Movement pauses while the character is more than 15 plus
					// the living count from the camera along x.
					transform.position -= dir * Time.deltaTime * 2.6f;
				}
			}
			else
			{
				// The next target is the path point at the truncated x two units back, or 1.5
				// ahead for run_top. Near ground_build_x it becomes a point 0.11 ahead instead.
				float next_x = (int)(transform.position.x - 2f);
				if (npc_do == _npc_do.run_top)
				{
					next_x = (int)(transform.position.x + 1.5f);
				}
				walk_point = anji.way_V3_by_X(next_x);
				if (npc_do == _npc_do.run_top && _S.LVLS.ground_build_x - 2f < transform.position.x)
				{
					walk_point = transform.position + new Vector3(0.11f, 0f, 0f);
				}
			}
			transform.position = new Vector3(transform.position.x, 0f, Mathf.Clamp(transform.position.z, walk_point.z - 2f, walk_point.z + 2f));
		}
	}

	private void control_mesh()
	{
		mesh.eulerAngles = new Vector3(-35f, _S.cam_root.transform.eulerAngles.y - 90f, 0f);
		// Adding 22.5 centres each 45-degree sector on its view direction. Sectors 5 to 7 reuse
		// rows 3 to 1 with the sprite mirrored by a negative x scale.
		float ang = _S.cam_root.transform.eulerAngles.y - transform.eulerAngles.y + 22.5f;
		if (ang < 0f)
		{
			ang += 360f;
		}
		if (ang > 360f)
		{
			ang -= 360f;
		}
		int sector = (int)(ang / 45f);
		mesh.localScale = new Vector3(start_scale.x, start_scale.y, start_scale.z);
		if (sector == 5)
		{
			mesh.localScale = new Vector3(-start_scale.x, start_scale.y, start_scale.z);
			sector = 3;
		}
		if (sector == 6)
		{
			mesh.localScale = new Vector3(-start_scale.x, start_scale.y, start_scale.z);
			sector = 2;
		}
		if (sector == 7)
		{
			mesh.localScale = new Vector3(-start_scale.x, start_scale.y, start_scale.z);
			sector = 1;
		}
		// Each sector row holds six frames. Sector 2 with walk_phase 3.7 gives frame 1 + 12 + 3 =
		// 16.
		frame = 1f + sector * 6f + (int)walk_phase;
		set_frame();
	}

	private void set_frame()
	{
		int index = (int)(frame - 1f);
		index %= uvAnimationTileX * uvAnimationTileY;
		Vector2 size = new Vector2(1f / uvAnimationTileX, 1f / uvAnimationTileY);
		int column = index % uvAnimationTileX;
		int row = index / uvAnimationTileX;
		// The V offset counts rows from the top. Index 15 gives column 3, row 2 and offset (0.5,
		// 0.4) for a tile size of (1/6, 1/5).
		Vector2 offset = new Vector2(column * size.x, 1f - row * size.y - size.y);
		RenderM.material.SetTextureOffset("_MainTex", offset);
		RenderM.material.SetTextureScale("_MainTex", size);
	}
}
