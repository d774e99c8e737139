/*
 * Runs a race against one opponent: it builds the track one ground piece at a time as the camera
 * advances, counts down the start, keeps the opponent near the camera, and decides win or lose at
 * the finish. Start takes the opponent from the last mission and sets last_ground_X as the finish
 * line. Update runs the countdown, queues a new piece whenever the built edge nears the camera,
 * and then calls control_opponent every frame. AfterLoad places boosts and, once, a shield airbox
 * around ground_build_x. ground_count counts the pieces still to queue, and reaching zero places
 * the start line and tribune at the finish.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class mt04_race : MonoBehaviour
{
	private float gladness_timer;
	private float hero_finished;
	public GameObject GR_land_start;
	public GameObject[] GR_land;
	public GameObject GR_land_fin;
	public GameObject opponent_skin;
	private bool FB;
	private bool speed_up_drop;
	public mt04_race._start_angle start_cam_angle;
	public GameObject flag;
	public GameObject opponent;
	internal float last_ground_X;
	public bike opp_bike_S;
	private int old_start_timer;
	public bool restart4ad;
	public int ground_count = 3;
	private int max_ground_count = 10;
	
	public float start_timer = 3f;
	private float fin_timer = 2f;

	private void Start()
	{
		
		// A positive decoded total score is moved into one more score level, and the encoded total
		// is reset to zero and saved.
		if (anji.decod(_S.PL.total_score) > 0)
		{
			_S.PL.score_lvl++;
			_S.PL.total_score = anji.cod(0);
			_S.SL.save_score_lvl();
		}
		_S.LVLS.start_from_race = false;
		_S.SL.save_start_from();
		// Keeps the starting piece count so AfterLoad and Update can tell the first piece and the
		// midpoint apart from later ones.
		this.max_ground_count = this.ground_count;
		if (!_S.LVLS.last_mission)
		{
			_S.LVLS.clear_levels();
			// Range(0, 4) on ints gives 0 to 3, so the angle is 0, 90, 180 or 270.
			float ang = UnityEngine.Random.Range(0, 4) * 90;

			if (this.start_cam_angle != mt04_race._start_angle.random)
			{
				// A fixed choice is read from the enum name, so "deg180" becomes 180.
				ang = int.Parse(this.start_cam_angle.ToString().Replace("deg", string.Empty));
			}
			
			_S.cam_root_s.cam_2_angle(ang, false);
		}
		this.opponent = _S.LVLS.last_mission.GetComponent<mt00_tavern>().opponent;
		this.opp_bike_S = this.opponent.GetComponent<biker>().bike.GetComponent<bike>();
		// With the default ground_count of 3 this gives 4 * 15 - 1 = 59.
		this.last_ground_X = (this.ground_count + 1) * 15f - 1f;
	}

	public void AfterLoad()
	{
		// Integer division: with max_ground_count 10 this fires when ground_count is 4, and with 3
		// it fires when ground_count is 0. speed_up_drop keeps it to a single drop.
		if (this.max_ground_count / 2 == this.ground_count + 1)
		{
			if (!this.speed_up_drop)
			{
				Vector3 pos = anji.way_V3_airbox_by_X(_S.LVLS.ground_build_x - 3f);
				_S.POOL.crash_walls_point(pos, 3f, false);
				int k = UnityEngine.Random.Range(1, 4);
				List<string> stir = new List<string>();
				stir.Add("kiwi_throw_airbox" + k);
				if (k == 1)
				{
					_S.NUI.call_plane_girl(stir, NUI_menu._plane_girl_mode.online_short, NUI_kiwi._Atype.simple);
				}
				else
				{
					_S.NUI.call_plane_girl(stir, NUI_menu._plane_girl_mode.online_short, NUI_kiwi._Atype.smile);
				}
				_S.POOL.get_airbox(_S.POOL.airbox.shield_SUP, pos, false);
				this.speed_up_drop = true;

			}
			
		}
		bool pass = false;
		// Boosts go on the first piece and whenever there is no opponent, and on other pieces only
		// while ground_count is still above zero, so the finish piece gets none when racing.
		if (this.max_ground_count != this.ground_count && this.opponent)
		{
			if (this.ground_count > 0)
			{
				pass = true;
			}
		}
		else
		{
			pass = true;
		}
		if (pass)
		{
			// One boost is placed 7.5 before the build point and one 7.5 after it.
			Vector3 add_pos = anji.way_V3_by_X(_S.LVLS.ground_build_x - 7.5f);
			_S.POOL.add_short_boost(add_pos, false);
			add_pos = anji.way_V3_by_X(_S.LVLS.ground_build_x + 7.5f);
			// Values 1 and 2 of 0..2 pass, so two times in three the second boost is moved 2 units
			// in z toward the centre line.
			if (UnityEngine.Random.Range(0, 3) > 0)
			{
				if (add_pos.z < 0f)
				{
					add_pos += new Vector3(0f, 0f, 2f);
				}
				else
				{
					add_pos -= new Vector3(0f, 0f, 2f);
				}
			}
			_S.POOL.add_short_boost(add_pos, true);
		}
	}

	private void control_opponent()
	{
		if (this.opponent && _S.PL.Hero_bike)
		{
			// Bikes closer than 1.5 are pushed apart in the XZ plane at one unit per second each,
			// along the line between them.
			if ((_S.PL.Hero_bike.transform.position - this.opp_bike_S.transform.position).magnitude < 1.5f)
			{
				Vector2 dir = new Vector2(_S.PL.Hero_bike.transform.position.x - this.opp_bike_S.transform.position.x, _S.PL.Hero_bike.transform.position.z - this.opp_bike_S.transform.position.z).normalized;
				_S.PL.Hero_bike.transform.position += new Vector3(dir.x, 0f, dir.y) * Time.deltaTime;
				this.opp_bike_S.transform.position -= new Vector3(dir.x, 0f, dir.y) * Time.deltaTime;
			}
			if (this.opp_bike_S.movement_enable)
			{
				float cam_X_line = 10f;
				// Keeps the opponent within 10 units in x of the camera, snapped back onto the way
				// and keeping its own height.
				if (this.opp_bike_S.transform.position.x - cam_X_line > _S.cam_root.transform.position.x)
				{
					Vector3 new_PS = anji.way_V3_by_X(_S.cam_root.transform.position.x + cam_X_line, false);
					this.opp_bike_S.transform.position = new Vector3(new_PS.x, this.opp_bike_S.transform.position.y, new_PS.z);
				}
				if (this.opp_bike_S.transform.position.x + cam_X_line < _S.cam_root.transform.position.x)
				{
					Vector3 new_PS = anji.way_V3_by_X(_S.cam_root.transform.position.x - cam_X_line, false);
					this.opp_bike_S.transform.position = new Vector3(new_PS.x, this.opp_bike_S.transform.position.y, new_PS.z);
				}
			}
			// Within 2 units of the finish an uncrashed opponent slows, stops steering and becomes
			// invulnerable.
			if (this.opponent.transform.position.x > this.last_ground_X - 2f & !this.opp_bike_S.crashed())
			{
				this.opp_bike_S.cur_movement_speed = Mathf.Lerp(this.opp_bike_S.cur_movement_speed, 0f, Time.deltaTime);
				this.opp_bike_S.movement_enable = false;
				this.opp_bike_S.god = true;
			}
			if (this.opp_bike_S.transform.position.x > this.last_ground_X)
			{
				this.opp_bike_S.transform.position = new Vector3(this.last_ground_X, this.opp_bike_S.transform.position.y, this.opp_bike_S.transform.position.z);
			}
			// This block runs on every frame while the hero stays past the line. fin_timer starts
			// at 2, so the end buttons show after 1.5 seconds and a press counts once it goes
			// below zero.
			if (_S.PL.Hero.transform.position.x > this.last_ground_X - 2f & !_S.PL.Hero_bike.crashed())
			{
				this.fin_timer -= Time.deltaTime;
				if (this.fin_timer < 0.5f)
				{
					if (this.restart4ad)
					{
						List<NUI_elements>.Enumerator enumerator = _S.NUI.elements.race_restart4ad.GetEnumerator();
						while (enumerator.MoveNext())
						{
							NUI_elements el = enumerator.Current;
							el.gameObject.active = true;
							el.status = true;
						}
					}
					else
					{
						_S.NUI.elements.take_crown[0].gameObject.active = true;
						_S.NUI.elements.take_crown[0].status = true;
						_S.NUI.elements.take_crown[2].gameObject.active = true;
						_S.NUI.elements.take_crown[2].status = true;
					}
				}
				if (this.fin_timer < 0f & _S.PL.press)
				{
					_S.LVLS.goto_tavern(false);
				}
				// controlable is cleared further down on the first finishing frame, so the win and
				// lose branches run once.
				if (_S.PL.controlable)
				{
					_S.NUI.elements_close_all();
				}
				// The hero wins only if the opponent still has movement enabled, that is, it has
				// not yet reached its own finish zone.
				if (this.hero_finished == 0f && this.opp_bike_S.movement_enable)
				{
					if (_S.PL.controlable)
					{
						// supporters_glad stops the win event, cheer and shot from repeating.
						if (!_S.POOL.mt_tribune.supporters_glad)
						{
							_S.ANAL.fin_race("win");
							this.gladness_timer = 0.1f;
							_S.AU.play(_S.AU.RACE.crowd_glad, 1f, 1f);
							_S.PC.prepare_shot("race_win");
							_S.PL.rate.rate_wait += 3;
						}
						_S.POOL.mt_tribune.supporters_glad = true;
						_S.LVLS.start_from_race = false;
						_S.LVLS.start_from_new_npc = true;
						_S.SL.save_start_from();
						_S.ZL.race_final(true, false);
					}
				}
				else if (_S.PL.controlable)
				{
					_S.ANAL.fin_race("lose");
					_S.AU.play(_S.AU.RACE.crowd_sad, 1f, 1f);
					// With a rewarded ad ready, fin_timer is reset to 1, so the restart buttons
					// show half a second later.
					this.restart4ad = (_S.ADS.RewardedIsReady());
					_S.LVLS.start_from_race = false;
					_S.SL.save_start_from();
					if (this.restart4ad)
					{
						_S.NUI.call_plane_girl_str("restart_race4ads", NUI_menu._plane_girl_mode.online_hold, NUI_kiwi._Atype.simple);
						this.fin_timer = 1f;
					}
					else
					{
						_S.NUI.call_plane_girl_str("lose_race", NUI_menu._plane_girl_mode.online_hold, NUI_kiwi._Atype.ooy);
					}
					// With rate_wait_max 10, a rate_wait of 9 or more is set back to 8.
					if (_S.PL.rate.rate_wait >= _S.PL.rate.rate_wait_max - 1)
					{
						_S.PL.rate.rate_wait = _S.PL.rate.rate_wait_max - 2;
					}
				}
				// Makes hero_finished non-zero after the first finishing frame, so the win check
				// cannot pass again.
				if (this.hero_finished < 0.5f)
				{
					this.hero_finished = Mathf.Clamp01(this.hero_finished + Time.deltaTime);
				}
				_S.PL.controlable = false;
				_S.PL.Hero_bike.movement_enable = false;
				_S.PL.Hero_bike.god = true;
				_S.PL.Hero_bike.drift_hold = 0f;
				// A hero more than 2 units off centre is steered back at 45 degrees.
				if (_S.PL.Hero_bike.transform.position.z > 2f)
				{
					_S.PL.Hero_bike.movement_angle = 45f;
				}
				if (_S.PL.Hero_bike.transform.position.z < -2f)
				{
					_S.PL.Hero_bike.movement_angle = -45f;
				}
				_S.cam_root_s.look_at = my_camera._look_at.Pos;
				_S.cam_root_s.look_at_pos = new Vector3(this.last_ground_X + 2f, 0f, 0f);
			}
		}
	}

	private void Update()
	{
		// When temp_hotkeys is on, LeftControl moves the finish line to the opponent's x and
		// Backspace crashes the opponent.
		if (_S.PL.temp_hotkeys && Input.GetKeyDown(KeyCode.LeftControl) && this.opp_bike_S)
		{
			this.last_ground_X = this.opp_bike_S.transform.position.x;
		}
		if (_S.PL.temp_hotkeys && Input.GetKeyDown(KeyCode.Backspace) && this.opp_bike_S)
		{
			this.opp_bike_S.crash(this.opp_bike_S.bike_velocity, false);
		}
		if (this.start_timer > 0f)
		{
			this.start_timer -= Time.deltaTime;
			// The cast truncates, so starting from 3 the timer reports 2, 1 and 0 once each as it
			// crosses whole seconds.
			if ((int)this.start_timer != this.old_start_timer)
			{
				this.old_start_timer = (int)this.start_timer;
				_S.ZL.race_timer(this.old_start_timer);
			}
			// The hero's god cooldown is held at zero through the countdown.
			_S.PL.Hero_bike.god_culldown = 0f;
			// Release happens at 0.5, while the reported value is already 0. Setting start_timer
			// to 0 ends this branch.
			if (this.start_timer <= 0.5f)
			{
				_S.cam_root_s.look_at = my_camera._look_at.Hero;
				_S.PL.Hero_bike.movement_enable = true;
				_S.PL.Hero_bike.movement_angle = -45f;
				_S.PL.Hero_bike.speed_UP = 1f;
				_S.PL.Hero_bike.cur_movement_angle = 0f;
				_S.AU.play_music(_S.AU.MUSIC.all_music[5], true);
				_S.POOL.add_long_bost(new Vector3(_S.PL.HeroBikeT.position.x + 40f, 0.1f, 0f), 1f);
				_S.PL.controlable = true;
				this.opp_bike_S.movement_enable = true;
				_S.NUI.open_game();
				this.start_timer = 0f;
			}
		}
		// A new piece is queued only when the queue is empty, so pieces load one at a time.
		if (_S.LVLS.ground_build_x - _S.LVLS.ground_update_offset < _S.cam_root.transform.position.x & _S.LVLS.Load_List.Count == 0)
		{
			if (this.max_ground_count != this.ground_count)
			{
				_S.PC.prepare_shot("race");
			}
			// Decrementing first means that with 3 pieces two random pieces are queued and then
			// the finish piece. Once the count is zero or below, every later trigger queues
			// GR_land_fin again.
			this.ground_count--;
			if (this.ground_count == 0)
			{
				_S.POOL.race_start_line.active = true;
				_S.POOL.race_start_line.transform.position = new Vector3(this.last_ground_X - 2f, 0f, 0f);
				_S.POOL.tribune.transform.position = new Vector3(this.last_ground_X + 2f, 0f, 0f);
				_S.POOL.tribune.active = true;
			}
			if (this.ground_count > 0)
			{
				_S.LVLS.Load_List.Add(this.GR_land[UnityEngine.Random.Range(0, this.GR_land.Length)]);
			}
			else
			{
				_S.LVLS.Load_List.Add(this.GR_land_fin);
			}
		}
		this.control_opponent();
	}

	
	/// <summary>
	/// Start reads these names as angles; random leaves the random multiple of 90.
	/// </summary>
	public enum _start_angle
	{
		deg0,
		deg90,
		deg180,
		deg270,
		random
	}
}
