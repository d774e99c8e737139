/*
 * Runs a plane with up to six shootable engines and a turret cannon. OnEnable resets it and sets
 * the burst size and the active engines from the player's plane level. Each Update tags the
 * engines as targets while in range ahead of the hero bike, counts hits from pooled shots,
 * explodes engines at zero life, fires turret bursts and fades the loop sound. With no engines
 * left, it calls prepare_shot and flags the flight mission's crash.
 */
using UnityEngine;

public class plane_enemy : MonoBehaviour
{
	[System.Serializable]
	public class _engine
	{
		public GameObject en_GO;

		public Transform vint;

		/// <summary>
		/// Red tint channel. It is set to 10 on a hit and 3 on destruction, and decays back to 1 at
		/// 35 per second.
		/// </summary>
		public float hit = 1f;

		internal int life;

		public MeshRenderer MR;

		public ParticleSystem PS;
	}

	private float dead_timer = 1f;

	public AudioSource ASplaneLoop;

	public float turrel_timer;

	public float turrel_ang;

	public float turrel_ang_go;

	public Transform turrel;

	public Transform canon;

	public bool shot_enable;

	private float canon_max_culldown = 1f;

	private float canon_culldown;

	private int canon_bullets_max = 3;

	private int canon_bullets_cur = 3;

	public ParticleSystem canonPS;

	public _engine[] engines;

	private void OnEnable()
	{
		ASplaneLoop.volume = 0f;
		transform.localScale = new Vector3(1f, 1f, 1f);
		transform.eulerAngles = Vector3.zero;
		canon_max_culldown = 1f;
		canon_bullets_max = 3;
		if (_S.PL)
		{
			// Levels 0 and 1 give 1-shot bursts with 1.375 s pauses, and levels 2 and 3 give
			// bursts of that size with 1.35 s. Level 4 gives 4 shots with 1.375 s, and level 5 or
			// more gives 5 with 1.4 s.
			int lvl_plane = _S.PL.get_lvl_plane();
			if (lvl_plane < 4)
			{
				canon_bullets_max = lvl_plane;
				if (canon_bullets_max < 1)
				{
					canon_bullets_max = 1;
				}
				canon_max_culldown = 1.35f;
			}
			if (lvl_plane < 2)
			{
				if (canon_bullets_max < 1)
				{
					canon_bullets_max = 1;
				}
				canon_max_culldown = 1.375f;
			}
			if (lvl_plane >= 4)
			{
				canon_bullets_max = 4;
				canon_max_culldown = 1.375f;
			}
			if (lvl_plane >= 5)
			{
				canon_bullets_max = 5;
				canon_max_culldown = 1.4f;
			}
			// The engines array needs six entries. Below level 2, engines 1 and 4 are active.
			// Level 2 activates engines 0, 2, 3 and 5, and higher levels activate all six.
			for (int i = 0; i < 6; i++)
			{
				engines[i].life = 20;
				engines[i].hit = 1f;
				engines[i].PS.emissionRate = 0f;
				engines[i].vint.gameObject.active = true;
				engines[i].en_GO.active = false;
				if ((i == 0 || i == 5) && lvl_plane > 1)
				{
					engines[i].en_GO.active = true;
				}
				if ((i == 1 || i == 4) && lvl_plane != 2)
				{
					engines[i].en_GO.active = true;
				}
				if ((i == 3 || i == 2) && lvl_plane > 1)
				{
					engines[i].en_GO.active = true;
				}
			}
		}
		dead_timer = 1f;
		turrel_timer = -1f;
		turrel.localEulerAngles = new Vector3(-90f, 0f, 0f);
		turrel_ang = 0f;
		turrel_ang_go = -90f;
		canon.localScale = new Vector3(1f, 0f, 1f);
		transform.GetChild(0).GetComponent<ParticleSystem>().emissionRate = 0f;
		canonPS.Clear();
		canonPS.enableEmission = false;
		canon_culldown = 0f;
		canon_bullets_cur = canon_bullets_max;
	}

	private void Update()
	{
		ASplaneLoop.pitch = Time.timeScale;
		control_engines();
	}

	private void control_engines()
	{
		string tag = "Untagged";
		// The plane is targetable while its height is between -0.5 and 1.05 and it is less than 10
		// units ahead of the bike along x.
		if (transform.position.y > -0.5f & (transform.position.y < 1.05f & transform.position.x - 10f < _S.PL.HeroBikeT.position.x & transform.position.x > _S.PL.HeroBikeT.position.x))
		{
			tag = "ene_target";
			// turrel_timer runs from -1 to 4 at 5 per second, and only shot_enable lets it pass
			// 2.5. raise then grows from 0 at a timer of 3 to 1 at 4.
			if (shot_enable)
			{
				turrel_timer = Mathf.Clamp(turrel_timer + Time.deltaTime * 5f, -1f, 4f);
			}
			else if (turrel_timer > 2.5f)
			{
				turrel_timer = Mathf.Clamp(turrel_timer - Time.deltaTime * 5f, 2.5f, 4f);
			}
			else
			{
				turrel_timer = Mathf.Clamp(turrel_timer + Time.deltaTime * 5f, -1f, 2.5f);
			}
		}
		else
		{
			turrel_timer = Mathf.Clamp(turrel_timer - Time.deltaTime * 5f, -1f, 4f);
		}
		float raise = Mathf.Clamp01(turrel_timer - 3f);
		turrel_ang = 0f;
		if (raise > 0f)
		{
			turrel_ang = Mathf.Atan2(turrel.position.x - _S.PL.HeroBikeT.position.x, turrel.position.z - _S.PL.HeroBikeT.position.z) * Mathf.Rad2Deg - 90f;
		}
		int engines_left = 0;
		foreach (_engine engine in engines)
		{
			if (!engine.en_GO.active || !engine.vint.gameObject.active)
			{
				continue;
			}
			engine.vint.tag = tag;
			engine.vint.localEulerAngles = new Vector3(0f, -90f, Mathf.Repeat(Time.time * 1000f, 360f));
			if (engine.hit > 1f)
			{
				engine.hit -= Time.deltaTime * 35f;
				if (engine.hit < 1f)
				{
					engine.hit = 1f;
				}
			}
			if (tag == "ene_target")
			{
				foreach (Transform shot in _S.POOL.plane_shot_root)
				{
					if (!shot.gameObject.active)
					{
						continue;
					}
					if (_S.PL.temp_hotkeys & Input.GetKeyDown(KeyCode.Backspace))
					{
						engine.life = 0;
						engine.hit = 10f;
						shot.gameObject.active = false;
						_S.POOL.add_hit_obstacle(engine.en_GO.transform.position);
					}
					// A shot hits when it is within 0.8 of a point 0.5 along x from the engine, in
					// the XZ plane. The hit sound's pitch climbs 0.05 per life lost.
					if (new Vector2(engine.en_GO.transform.position.x - shot.position.x - 0.5f, engine.en_GO.transform.position.z - shot.position.z).magnitude < 0.8f)
					{
						engine.hit = 10f;
						shot.gameObject.active = false;
						engine.life--;
						_S.AU.play_speed(_S.AU.PLANE.ene_hit, 1f + (20 - engine.life) * 0.05f);
						_S.POOL.add_hit_obstacle(engine.en_GO.transform.position);
					}
				}
			}
			if (engine.life < 1)
			{
				anji.add_cur_score("bang_plane_motor");
				_S.POOL.add_bang(engine.en_GO.transform.position, big: true, monetas: false);
				engine.PS.emissionRate = 25f;
				engine.vint.gameObject.active = false;
				engine.hit = 3f;
			}
			else
			{
				engines_left++;
			}
			engine.MR.material.SetColor("_TintColor", new Color(engine.hit, 1f, 1f));
		}
		if (engines_left == 0)
		{
			// dead_timer is exactly 1 only on the first frame with no engines, so prepare_shot is
			// called once. The timer then drains over three seconds before the smoke stops.
			if (dead_timer == 1f)
			{
				_S.PC.prepare_shot("plane");
			}
			if (dead_timer > 0f)
			{
				dead_timer -= Time.deltaTime / 3f;
			}
			else
			{
				foreach (_engine engine in engines)
				{
					engine.PS.emissionRate = 0f;
				}
			}
		}
		else
		{
			// A lowered turret holds the cooldown at 2, so the first shot comes about 2 seconds
			// after raising. Each shot drops turrel_timer to 3.5, which halves raise until it
			// climbs back.
			if (raise < 0.1f)
			{
				canon_culldown = 2f;
			}
			canon_culldown -= Time.deltaTime;
			if (canon_culldown < 0f && raise == 1f)
			{
				turrel_timer = 3.5f;
				// Shots in a burst come 0.2 s apart. The last one waits canon_max_culldown and
				// refills the burst, so level 3 fires three shots and then pauses for 1.35 s.
				canon_bullets_cur--;
				if (canon_bullets_cur <= 0)
				{
					canon_culldown = canon_max_culldown;
					canon_bullets_cur = canon_bullets_max;
				}
				else
				{
					canon_culldown = 0.2f;
				}
				canonPS.Emit(1);
				_S.AU.play_volume_speed(_S.AU.PLANE.ene_shot, 0.85f, 0.5f + Random.Range(0f, 0.2f));
			}
			turrel_ang_go = Mathf.Lerp(turrel_ang_go, turrel_ang, Time.deltaTime * 5f);
			turrel.localEulerAngles = new Vector3(-90f, turrel_ang_go, 0f);
			canon.localScale = new Vector3(1f, raise, 1f);
		}
		if (engines_left == 0 & _S.LVLS && _S.LVLS.current_mission && _S.LVLS.current_mission.GetComponent<mt10_flight>() && _S.LVLS.current_mission.GetComponent<mt10_flight>().boss_crash <= 0f)
		{
			_S.LVLS.current_mission.GetComponent<mt10_flight>().boss_crash = 0.01f;
		}
		if (!_S.cam_root)
		{
			return;
		}
		float to = 0f;
		if (engines_left > 0 & transform.position.z > -5f && transform.position.z < 5f)
		{
			// Volume falls by 0.075 per unit of x distance from the camera: 4 units gives 0.7, and
			// 13.3 units or more is silent.
			to = Mathf.Clamp01(1f - Mathf.Abs(transform.position.x - _S.cam_root.transform.position.x) * 0.075f);
		}
		if (!_S.PL.enable_sound)
		{
			to = 0f;
			ASplaneLoop.volume = 0f;
		}
		ASplaneLoop.volume = Mathf.Lerp(ASplaneLoop.volume, to, Time.deltaTime * 2f);
	}
}
