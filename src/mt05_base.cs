/*
 * Moves one car of a train and handles the hero bike's collisions with it. A car with no Tparent
 * leads: it eases its speed toward speed_need, steers toward z_coord with an occasional wobble,
 * and moves forward in x. A car with Tparent follows: its x is held part_length behind the parent,
 * and child 2 is aimed at the parent's child 1. Both kinds scroll the texture of child 0 with
 * their x position. Both also run the same box test against the hero bike, which pushes the bike
 * out, costs a life or crashes it.
 */
using System;
using UnityEngine;

public class mt05_base : MonoBehaviour
{
	public float anim_speed = 1f;
	internal GameObject content;
	internal Transform Tparent;
	private float turn_ang;
	internal float z_coord;
	private float z_offset;
	internal float speed_need = 5f;
	internal float speed = 5f;
	internal float part_length = 3.5f;
	private mt05_train MT05;
	private GameObject heroBike;

	private void Start()
	{
		if (_S.LVLS.current_mission)
		{
			this.MT05 = _S.LVLS.current_mission.GetComponent<mt05_train>();
		}
		// A car whose Tparent is still unset when Start runs hides child 2, its coupling toward a
		// parent.
		if (!this.Tparent)
		{
			transform.GetChild(2).gameObject.active = false;
		}
	}

	private void Update()
	{
		if (this.anim_speed > 0f)
		{
			// The offset comes from x rather than time, so the texture scrolls with distance
			// travelled. It is wrapped into 0..1, and an anim_speed of 0 turns it off.
			transform.GetChild(0).GetComponent<MeshRenderer>().material.SetTextureOffset("_MainTex", new Vector2(0f, Mathf.Repeat(-transform.position.x * 0.35f * this.anim_speed, 1f)));
		}
		if (!this.Tparent)
		{
			// z_offset falls from 1 to 0 over one second, then has a 1 in 200 chance per frame to
			// restart. sin(z_offset * 360°) makes one full wave of ±0.5 in turn_ang.
			this.z_offset = Mathf.Clamp01(this.z_offset - Time.deltaTime);
			if (UnityEngine.Random.Range(0, 200) == 0 & this.z_offset == 0f)
			{
				this.z_offset = 1f;
			}
			this.speed = Mathf.Lerp(this.speed, this.speed_need, Time.deltaTime * 3f);
			// Being 0.4 off z_coord aims for a turn of 1.0, capped at ±2.5. The easing rate grows
			// with speed.
			this.turn_ang = Mathf.Lerp(this.turn_ang, Mathf.Clamp(this.z_coord - transform.position.z, -1f, 1f) * 2.5f + Mathf.Sin(this.z_offset * 360f * Mathf.Deg2Rad) * 0.5f, this.speed * Time.deltaTime * 0.5f);
			transform.position += new Vector3(0.9f * this.speed * Time.deltaTime, 0f, this.speed * this.turn_ang * 0.2f * Time.deltaTime);
			// Yaw is -9 times turn_ang, so a full 2.5 turn gives -22.5 degrees.
			transform.eulerAngles = new Vector3(0f, this.turn_ang * -9f, 0f);
		}
		else
		{
			if (this.MT05.cur_train_prt && this.MT05.cur_train_prt == this.MT05.Train[0])
			{
				this.z_coord = Mathf.Lerp(this.z_coord, this.MT05.cur_train_prt.transform.position.z, Time.deltaTime * 5f);
			}
			this.z_offset = Mathf.Clamp01(this.z_offset - Time.deltaTime);
			if (UnityEngine.Random.Range(0, 200) == 0 & this.z_offset == 0f)
			{
				this.z_offset = 1f;
			}
			this.turn_ang = Mathf.Lerp(this.turn_ang, Mathf.Clamp(this.z_coord - transform.position.z, -1f, 1f) * 2.5f + Mathf.Sin(this.z_offset * 360f * Mathf.Deg2Rad) * 0.5f, this.speed * Time.deltaTime * 0.5f);
			transform.position += new Vector3(0.9f * this.speed * Time.deltaTime, 0f, this.speed * this.turn_ang * 0.2f * Time.deltaTime);
			// This overrides the x step above, so a follower keeps only the z motion.
			transform.position = new Vector3(this.Tparent.transform.position.x - this.part_length, transform.position.y, transform.position.z);
			transform.eulerAngles = new Vector3(0f, this.turn_ang * -9f, 0f);
			Transform hook = this.Tparent.GetChild(1);

			// The aim is clamped to ±45°.
			float m_angle_here = Mathf.Clamp(Mathf.Atan2(hook.position.x - transform.GetChild(2).position.x, hook.position.z - transform.GetChild(2).position.z) * Mathf.Rad2Deg - 90f, -45f, 45f);
			transform.GetChild(2).eulerAngles = new Vector3(270f, m_angle_here, 0f);
		}
		// The bike is looked up once; on that first frame the hit test is skipped.
		if (!this.heroBike)
		{
			this.heroBike = anji.bbike(_S.PL.Hero);
		}
		else
		{
			// Half-extents of the hit box. A lead car widens it to 2.4 in x when the hero is ahead
			// of it.
			Vector3 hit_box = new Vector3(2f, 1f, 1.8f);
			float fix_Z_P = this.z_coord;
			// A follower tests against z_coord unless its real z has drifted more than 1 away; a
			// lead car always uses its own z.
			if (Mathf.Abs(fix_Z_P - transform.position.z) > 1f || !this.Tparent)
			{
				fix_Z_P = transform.position.z;
			}
			if (!this.Tparent & heroBike.transform.position.x > transform.position.x)
			{
				hit_box = new Vector3(2.4f, 1f, 1.8f);
			}
			if (_S.PL.Hero_bike.MeshsOn && heroBike.GetComponent<Rigidbody>().isKinematic)
			{
				if (Mathf.Abs(heroBike.transform.position.x - transform.position.x) < hit_box.x)
				{
					if (Mathf.Abs(heroBike.transform.position.z - fix_Z_P) < hit_box.z)
					{
						if (Mathf.Abs(heroBike.transform.position.y - transform.position.y) < hit_box.y)
						{
							// With lives left or a cooldown running, the bike is pushed out;
							// otherwise it crashes.
							if (_S.PL.hero_lifes.Count > 0 || _S.PL.Hero_bike.god_culldown > 0f)
							{
								// new_dir is clamp(dx * 10000), which is ±1 for any gap above
								// 0.0001. A bike in the front quarter of a lead car is put on its
								// front edge at full speed_UP.
								if (!this.Tparent & heroBike.transform.position.x > transform.position.x + hit_box.x * 0.75f)
								{
									this.MT05.try_hit_timer = 0.8f;
									float new_dir = Mathf.Clamp((heroBike.transform.position.x - transform.position.x) * 10000f, -1f, 1f);
									heroBike.transform.position = new Vector3(transform.position.x + new_dir * hit_box.x, heroBike.transform.position.y, heroBike.transform.position.z);
									_S.PL.Hero_bike.speed_UP = 1f;
									_S.PL.Hero_bike.cur_speed_UP = 1f;
								}
								else if (Mathf.Abs(heroBike.transform.position.z - transform.position.z) > hit_box.z * 0.9f || (heroBike.transform.position.x > transform.position.x && this.Tparent))
								{
									float new_dir = Mathf.Clamp((heroBike.transform.position.z - transform.position.z) * 10000f, -1f, 1f);
									heroBike.transform.position = new Vector3(heroBike.transform.position.x, heroBike.transform.position.y, fix_Z_P + new_dir * hit_box.z * 1.05f);
									_S.PL.Hero_bike.drift_hold = 0f;
									if (Mathf.Abs(_S.PL.Hero_bike.movement_angle - (new_dir * 45f)) < 20f)
									{
										_S.PL.Hero_bike.cur_movement_angle = new_dir * -45f;
										_S.PL.Hero_bike.movement_angle = new_dir * 45f;
										_S.PL.Hero_bike.auto_drift = true;
									}
									else if (Mathf.Abs(_S.PL.Hero_bike.movement_angle - _S.PL.Hero_bike.cur_movement_angle) > 45f)
									{
										_S.PL.Hero_bike.cur_movement_angle = 0f;
									}
								}
								else
								{
									// A front or back hit: a bike behind the car loses all speed,
									// and one in front sets try_hit_timer.
									float new_dir = Mathf.Clamp((heroBike.transform.position.x - transform.position.x) * 10000f, -1f, 1f);
									heroBike.transform.position = new Vector3(transform.position.x + new_dir * hit_box.x, heroBike.transform.position.y, heroBike.transform.position.z);
									_S.PL.Hero_bike.speed_UP = new_dir;
									if (heroBike.transform.position.x < transform.position.x)
									{
										_S.PL.Hero_bike.cur_movement_speed = 0f;
									}
									else
									{
										this.MT05.try_hit_timer = 0.8f;
									}
								}
								if (_S.PL.Hero_bike.god_culldown < 0.5f)
								{
									_S.POOL.add_hit_obstacle(heroBike.transform.position + new Vector3(0.2f, 0.5f, 0f));
								}
								// A life is lost only with no cooldown. Every contact frame then
								// sets the cooldown to 1, or lifts a running one to at least 0.3.
								if (_S.PL.Hero_bike.god_culldown <= 0f)
								{
									_S.PL.destroy_life();
								}
								if (_S.PL.Hero_bike.god_culldown > 0f)
								{
									_S.PL.Hero_bike.god_culldown = Mathf.Clamp(_S.PL.Hero_bike.god_culldown, 0.3f, 1f);
								}
								else
								{
									_S.PL.Hero_bike.god_culldown = 1f;
								}
							}
							else
							{
								_S.PL.Hero_bike.crash(_S.PL.Hero_bike.bike_velocity, false);
								_S.POOL.add_hit_obstacle(heroBike.transform.position + new Vector3(0.2f, 0.5f, 0f));
							}
						}
					}
				}
			}
		}
	}
}
