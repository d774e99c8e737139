/*
 * Walks a sprite skeleton along the path in the direction set by move, and picks its frame from a
 * 6x5 sheet by view angle. When its npc_life reaches zero it is killed once: the skull stat rises,
 * the sprite and target hide, and the death object shows for one second before the object
 * deactivates. It also deactivates 15 units behind the camera.
 */
using UnityEngine;

public class npc_skeleton : MonoBehaviour
{
	public enum _behavior
	{
		patrol,
		overtake
	}

	public enum _move
	{
		forward,
		backward
	}

	internal float dead_timer = 1f;

	private int uvAnimationTileX = 6;

	private int uvAnimationTileY = 5;

	private float frame = 1f;

	private float walk_phase;

	public GameObject skelet;

	public GameObject death;

	public GameObject ene_target;

	public GameObject shadow;

	public _behavior behavior;

	public _move move;

	internal Vector3 walk_point;

	private GameObject cur_ene;

	private Vector3 start_scale;

	private float attack_range = 8f;

	internal float run_angle = 45f;

	internal Renderer renderM;

	internal bool near_hero = true;

	public npc_life lifeC;

	private void Awake()
	{
		renderM = skelet.GetComponent<Renderer>();
	}

	private void Start()
	{
		run_angle = transform.eulerAngles.y;
		walk_phase = UnityEngine.Random.Range(0f, 4f);
		walk_point = transform.position;
		start_scale = skelet.transform.localScale;
		death.active = false;
	}

	private void Update()
	{
		// While dead, only the timer runs. Resetting it to 1 before deactivating gives the next
		// activation a full second.
		if (!death.active)
		{
			beh_overtake();
			control_mesh();
		}
		else
		{
			dead_timer -= Time.deltaTime;
			if (dead_timer < 0f)
			{
				dead_timer = 1f;
				gameObject.active = false;
			}
		}
		if (_S.cam_root.transform.position.x - 15f > transform.position.x)
		{
			gameObject.active = false;
		}
		// kill runs after the death check, so the countdown starts on the following frame. The
		// guard inside kill makes repeat calls do nothing.
		if (lifeC.life <= 0f)
		{
			kill();
		}
	}

	private void beh_overtake()
	{
		walk_phase += Time.deltaTime * 10f;
		if (walk_phase > 4f)
		{
			walk_phase = 0f;
		}
		// backward follows waypoints toward smaller x and forward toward larger x. The skeleton
		// moves only while near_hero is true.
		if ((walk_point.x + 0.1 < transform.position.x && move == _move.backward) || (walk_point.x - 0.1 > transform.position.x && move == _move.forward))
		{
			float target_ang = Mathf.Atan2(walk_point.x - transform.position.x, walk_point.z - transform.position.z) * Mathf.Rad2Deg - 90f;
			float turn = Mathf.Sin((target_ang - transform.eulerAngles.y) * Mathf.Deg2Rad);
			transform.eulerAngles += new Vector3(0f, turn * 15f, 0f);
			Vector3 dir = new Vector3(Mathf.Sin((transform.eulerAngles.y - 90f) * Mathf.Deg2Rad), 0f, Mathf.Cos((transform.eulerAngles.y - 90f) * Mathf.Deg2Rad));
			if (near_hero)
			{
				transform.position -= dir * Time.deltaTime * 2.6f;
			}
		}
		else
		{
			// Waypoints come from the path at the truncated x two units back or 1.5 ahead. Near
			// ground_build_x, a forward skeleton aims 0.11 ahead of itself instead.
			float next_x = (int)(transform.position.x - 2f);
			if (move == _move.forward)
			{
				next_x = (int)(transform.position.x + 1.5f);
			}
			walk_point = anji.way_V3_by_X(next_x);
			if (move == _move.forward && _S.LVLS.ground_build_x - 2f < transform.position.x)
			{
				walk_point = transform.position + new Vector3(0.11f, 0f, 0f);
			}
		}
		transform.position = new Vector3(transform.position.x, 0f, Mathf.Clamp(transform.position.z, walk_point.z - 2f, walk_point.z + 2f));
	}

	private void control_mesh()
	{
		skelet.transform.eulerAngles = new Vector3(-35f, _S.cam_root.transform.eulerAngles.y - 90f, 0f);
		// Repeat keeps the angle in [0, 360), so the sector is 0 to 7 before sectors 5 to 7 are
		// mirrored onto 3 to 1.
		float ang = Mathf.Repeat(_S.cam_root.transform.eulerAngles.y - transform.eulerAngles.y + 22.5f, 360f);
		int sector = (int)(ang / 45f);
		skelet.transform.localScale = new Vector3(start_scale.x, start_scale.y, start_scale.z);
		if (sector == 5)
		{
			skelet.transform.localScale = new Vector3(-start_scale.x, start_scale.y, start_scale.z);
			sector = 3;
		}
		if (sector == 6)
		{
			skelet.transform.localScale = new Vector3(-start_scale.x, start_scale.y, start_scale.z);
			sector = 2;
		}
		if (sector == 7)
		{
			skelet.transform.localScale = new Vector3(-start_scale.x, start_scale.y, start_scale.z);
			sector = 1;
		}
		frame = 1f + sector * 6f + (int)walk_phase;
		set_frame();
	}

	private void set_frame()
	{
		// Frames are 1-based. The sheet holds 30 of them, with rows counted from the top.
		int index = (int)(frame - 1f);
		index %= uvAnimationTileX * uvAnimationTileY;
		Vector2 size = new Vector2(1f / uvAnimationTileX, 1f / uvAnimationTileY);
		int column = index % uvAnimationTileX;
		int row = index / uvAnimationTileX;
		Vector2 offset = new Vector2(column * size.x, 1f - row * size.y - size.y);
		renderM.material.SetTextureOffset("_MainTex", offset);
		renderM.material.SetTextureScale("_MainTex", size);
	}

	public void kill()
	{
		if (!death.active && skelet.active)
		{
			_S.PL.cur_stat.skulls++;
			_S.AU.kill_skeleton();
			death.active = true;
			Vector3 velocity = lifeC.death_vel;
			// The death object turns to the horizontal direction of the killing velocity, using
			// the same minus-90 yaw convention as walking.
			death.transform.eulerAngles = new Vector3(0f, Mathf.Atan2(velocity.x, velocity.z) * Mathf.Rad2Deg - 90f, 0f);
			skelet.active = false;
			ene_target.active = false;
		}
	}
}
