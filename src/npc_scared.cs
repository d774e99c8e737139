using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Frightened villager that flees along the track with up to five skeletons trailing it, then
/// celebrates once all of them are dead.
/// </summary>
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

	public List<GameObject> persecutors = new List<GameObject>();

	internal Vector3 walk_point = default(Vector3);

	private Vector3 start_scale;

	internal Renderer RenderM;

	internal bool near_hero = true;

	internal int old_skeleton_count;

	public npc_scared()
	{
	}

	private void Awake()
	{
		RenderM = ((Component)mesh).GetComponent<Renderer>();
	}

	private void Start()
	{
		walk_phase = UnityEngine.Random.Range(0f, 4f);
		walk_point = base.transform.position;
		start_scale = mesh.localScale;
	}

	private void LateUpdate()
	{
		control_move();
		control_mesh();
		if (_S.cam_root.transform.position.x - 15f > base.transform.position.x)
		{
			((Component)this).gameObject.active = false;
		}
	}

	private void control_move()
	{
		if (npc_do == _npc_do.gladness)
		{
			gladness_timer += Time.deltaTime * 500f;
			float num = Mathf.Sin(gladness_timer * (Mathf.PI / 180f)) * 0.75f;
			walk_phase = 5f;
			if (num < 0f)
			{
				num = 0f;
				walk_phase = 4f;
			}
			if (_S.LVLS.cur_zone_type != levels.zones_types.river)
			{
				mesh.localPosition = new Vector3(0f, 0.52f + num, 0f);
			}
			else
			{
				mesh.localPosition = new Vector3(0f, num, 0f);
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
			int num2 = 5;
			// Assumes persecutors holds at least five entries; each dead one lowers the living
			// count from 5.
			for (int i = 0; i < 5; i++)
			{
				if (persecutors[i].GetComponent<npc_life>().life <= 0f)
				{
					num2--;
				}
			}
			if (old_skeleton_count != num2)
			{
				// Killing all five in one frame scores a single "strike" instead of five separate
				// kills.
				if (old_skeleton_count == 5 & num2 == 0)
				{
					anji.add_cur_score("strike");
					_S.AU.play_rnd(_S.AU.SPECIAL.kill_skelet_combo);
					_S.AU.play_rnd(_S.AU.SPECIAL.forgitive_gladness);
				}
				else
				{
					// Scores one kill per skeleton lost since last frame, so several deaths in a
					// frame all count.
					for (int j = old_skeleton_count - num2; j > 0; j--)
					{
						anji.add_cur_score("kill_simple_skeleton");
					}
					if (num2 == 0)
					{
						_S.AU.play_rnd(_S.AU.SPECIAL.forgitive_gladness);
						anji.add_cur_score("saved_scared_npc");
					}
				}
			}
			// Leaves the run states here, so the saved counter is bumped only once per villager.
			if (num2 == 0)
			{
				mt02_save_the_fugitives component = _S.LVLS.current_mission.GetComponent<mt02_save_the_fugitives>();
				if ((bool)component)
				{
					component.saved++;
				}
				npc_do = _npc_do.gladness;
			}
			old_skeleton_count = num2;
			float num3 = 1.5f;
			// Living skeletons queue behind at 1.5, 2.6, 3.7... units, in front when running top,
			// behind when running bottom.
			for (int k = 0; k < 5; k++)
			{
				if (persecutors[k].GetComponent<npc_life>().life <= 0f) continue;
				float num4 = 1f;
				if (npc_do == _npc_do.run_top)
				{
					num4 = -1f;
				}
				persecutors[k].transform.position = new Vector3(base.transform.position.x + num3 * num4, 0f, persecutors[k].transform.position.z);
				num3 += 1.1f;
			}
			walk_phase += Time.deltaTime * 10f;
			if (walk_phase > 4f)
			{
				walk_phase = 0f;
			}
			// Steers only while walk_point is still more than 0.1 ahead in the running direction;
			// otherwise a new point is picked.
			if ((walk_point.x + 0.1 < base.transform.position.x && npc_do == _npc_do.run_bottom) || (walk_point.x - 0.1 > base.transform.position.x && npc_do == _npc_do.run_top))
			{
				float num5 = Mathf.Atan2(walk_point.x - base.transform.position.x, walk_point.z - base.transform.position.z) * 57.29578f - 90f;
				float num6 = Mathf.Sin((num5 - base.transform.eulerAngles.y) * (Mathf.PI / 180f));
				base.transform.eulerAngles += new Vector3(0f, num6 * 15f, 0f);
				Vector3 vector = new Vector3(Mathf.Sin((base.transform.eulerAngles.y - 90f) * (Mathf.PI / 180f)), 0f, Mathf.Cos((base.transform.eulerAngles.y - 90f) * (Mathf.PI / 180f)));
				near_hero = true;
				// The tolerance grows with the number of chasers, e.g. 5 living skeletons allow 20
				// units from the camera before pausing.
				if (Mathf.Abs(_S.cam_root.transform.position.x - base.transform.position.x) > 15 + num2)
				{
					near_hero = false;
				}
				if (near_hero)
				{
					base.transform.position -= vector * Time.deltaTime * 2.6f;
				}
			}
			else
			{
				float num7 = (int)(base.transform.position.x - 2f);
				if (npc_do == _npc_do.run_top)
				{
					num7 = (int)(base.transform.position.x + 1.5f);
				}
				walk_point = anji.way_V3_by_X(num7);
				// Near the end of built ground, the target sits just ahead so the villager does
				// not run past it.
				if (npc_do == _npc_do.run_top && _S.LVLS.ground_build_x - 2f < base.transform.position.x)
				{
					walk_point = base.transform.position + new Vector3(0.11f, 0f, 0f);
				}
			}
			// Keeps y on the ground and z within 2 units of the path.
			base.transform.position = new Vector3(base.transform.position.x, 0f, Mathf.Clamp(base.transform.position.z, walk_point.z - 2f, walk_point.z + 2f));
		}
	}

	private void control_mesh()
	{
		mesh.eulerAngles = new Vector3(-35f, _S.cam_root.transform.eulerAngles.y - 90f, 0f);
		// The 22.5 offset centres each of the eight 45-degree view sectors, e.g. a difference of 0
		// falls in sector 0.
		float num = _S.cam_root.transform.eulerAngles.y - base.transform.eulerAngles.y + 22.5f;
		if (num < 0f)
		{
			num += 360f;
		}
		if (num > 360f)
		{
			num -= 360f;
		}
		int num2 = (int)(num / 45f);
		mesh.localScale = new Vector3(start_scale.x, start_scale.y, start_scale.z);
		// Sectors 5 to 7 reuse rows 3 to 1 mirrored on x, so the sheet only needs five direction
		// rows.
		if (num2 == 5)
		{
			mesh.localScale = new Vector3(0f - start_scale.x, start_scale.y, start_scale.z);
			num2 = 3;
		}
		if (num2 == 6)
		{
			mesh.localScale = new Vector3(0f - start_scale.x, start_scale.y, start_scale.z);
			num2 = 2;
		}
		if (num2 == 7)
		{
			mesh.localScale = new Vector3(0f - start_scale.x, start_scale.y, start_scale.z);
			num2 = 1;
		}
		// Row = direction sector, column = walk phase 0 to 4; e.g. sector 2 with phase 3 gives
		// frame 16.
		frame = 1f + (float)num2 * 6f + (float)(int)walk_phase;
		set_frame();
	}

	private void set_frame()
	{
		int num = (int)(frame - 1f);
		num %= uvAnimationTileX * uvAnimationTileY;
		Vector2 vector = new Vector2(1f / (float)uvAnimationTileX, 1f / (float)uvAnimationTileY);
		int num2 = num % uvAnimationTileX;
		int num3 = num / uvAnimationTileX;
		// UV v runs bottom-up, so row 0 is placed at the top of the texture.
		Vector2 value = new Vector2((float)num2 * vector.x, 1f - (float)num3 * vector.y - vector.y);
		RenderM.material.SetTextureOffset("_MainTex", value);
		RenderM.material.SetTextureScale("_MainTex", vector);
	}
}
