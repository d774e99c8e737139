using UnityEngine;

/// <summary>
/// Skeleton enemy that walks the track path and shows an 8-direction sprite frame toward the
/// camera.
/// </summary>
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

	internal Vector3 walk_point = default(Vector3);

	private GameObject cur_ene;

	private Vector3 start_scale;

	private float attack_range = 8f;

	internal float run_angle = 45f;

	internal Renderer renderM;

	internal bool near_hero = true;

	public npc_life lifeC;

	public npc_skeleton()
	{
	}

	private void Awake()
	{
		renderM = skelet.GetComponent<Renderer>();
	}

	private void Start()
	{
		run_angle = base.transform.eulerAngles.y;
		walk_phase = UnityEngine.Random.Range(0f, 4f);
		walk_point = base.transform.position;
		start_scale = skelet.transform.localScale;
		death.active = false;
	}

	private void Update()
	{
		// While dying, movement stops and the object is disabled after dead_timer runs out; the
		// timer resets for reuse.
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
				((Component)this).gameObject.active = false;
			}
		}
		if (_S.cam_root.transform.position.x - 15f > base.transform.position.x)
		{
			((Component)this).gameObject.active = false;
		}
		// Runs even after death; kill() ignores repeat calls once the death object is active.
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
		// Same steering as the villager: head for walk_point until within 0.1 in the moving
		// direction, then pick a point 2 back or 1.5 ahead.
		if ((walk_point.x + 0.1 < base.transform.position.x && move == _move.backward) || (walk_point.x - 0.1 > base.transform.position.x && move == _move.forward))
		{
			float num = Mathf.Atan2(walk_point.x - base.transform.position.x, walk_point.z - base.transform.position.z) * 57.29578f - 90f;
			float num2 = Mathf.Sin((num - base.transform.eulerAngles.y) * (Mathf.PI / 180f));
			base.transform.eulerAngles += new Vector3(0f, num2 * 15f, 0f);
			Vector3 vector = new Vector3(Mathf.Sin((base.transform.eulerAngles.y - 90f) * (Mathf.PI / 180f)), 0f, Mathf.Cos((base.transform.eulerAngles.y - 90f) * (Mathf.PI / 180f)));
			if (near_hero)
			{
				base.transform.position -= vector * Time.deltaTime * 2.6f;
			}
		}
		else
		{
			float num3 = (int)(base.transform.position.x - 2f);
			if (move == _move.forward)
			{
				num3 = (int)(base.transform.position.x + 1.5f);
			}
			walk_point = anji.way_V3_by_X(num3);
			if (move == _move.forward && _S.LVLS.ground_build_x - 2f < base.transform.position.x)
			{
				walk_point = base.transform.position + new Vector3(0.11f, 0f, 0f);
			}
		}
		base.transform.position = new Vector3(base.transform.position.x, 0f, Mathf.Clamp(base.transform.position.z, walk_point.z - 2f, walk_point.z + 2f));
	}

	private void control_mesh()
	{
		skelet.transform.eulerAngles = new Vector3(-35f, _S.cam_root.transform.eulerAngles.y - 90f, 0f);
		// Repeat wraps the angle into 0 to 360 before splitting it into eight 45-degree sectors.
		float num = Mathf.Repeat(_S.cam_root.transform.eulerAngles.y - base.transform.eulerAngles.y + 22.5f, 360f);
		int num2 = (int)(num / 45f);
		skelet.transform.localScale = new Vector3(start_scale.x, start_scale.y, start_scale.z);
		if (num2 == 5)
		{
			skelet.transform.localScale = new Vector3(0f - start_scale.x, start_scale.y, start_scale.z);
			num2 = 3;
		}
		if (num2 == 6)
		{
			skelet.transform.localScale = new Vector3(0f - start_scale.x, start_scale.y, start_scale.z);
			num2 = 2;
		}
		if (num2 == 7)
		{
			skelet.transform.localScale = new Vector3(0f - start_scale.x, start_scale.y, start_scale.z);
			num2 = 1;
		}
		// Frame = 1 + sector*6 + walk phase, matching a 6 by 5 sheet.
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
		Vector2 value = new Vector2((float)num2 * vector.x, 1f - (float)num3 * vector.y - vector.y);
		renderM.material.SetTextureOffset("_MainTex", value);
		renderM.material.SetTextureScale("_MainTex", vector);
	}

	public void kill()
	{
		// Guard makes the skull count and sound happen only once per death.
		if (!death.active && skelet.active)
		{
			_S.PL.cur_stat.skulls++;
			_S.AU.kill_skeleton();
			death.active = true;
			Vector3 velocity = lifeC.death_vel;
			// Death effect faces along the hit velocity.
			death.transform.eulerAngles = new Vector3(0f, Mathf.Atan2(velocity.x, velocity.z) * 57.29578f - 90f, 0f);
			skelet.active = false;
			ene_target.active = false;
		}
	}
}
