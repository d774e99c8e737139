/*
 * Sets up and drives an encounter with a pursuing general. Start maps the general level to lives,
 * sword use, attack steps and ground segment. Update queues that segment whenever the built ground
 * nears the camera, spawns the general 50 units behind the hero once the hero passes the first
 * queued segment, and mirrors gen_cur_lifes in the enemy life icons.
 */
using UnityEngine;

public class mt09_general_skeleton : MonoBehaviour {

	public GameObject GR_land_start;
	public GameObject GR_land_walls;
	public GameObject GR_land_nowalls;
	GameObject GR_land;

	public int gen_lifes=3;
	internal int gen_cur_lifes;
	public int steps2attak = 2; 
	bool first_loc;
	float first_loc_x;
	public bool using_sword=true;
	public bool using_crown=true;

	void Start() {
	
		// есть короны?
		if(anji.decod(_S.PL.crown_count)<_S.PL.crown_UPG.Length-1) {
			using_crown = true;
		} else {
			using_crown = false;
		}

		// прятки для новичков :)
		GR_land = GR_land_nowalls;

		// Outside the main game the level is forced to 0, which gives the easiest setup.
		int lvl_gen = _S.PL.get_lvl_general();
		if(!_S.PL.help.main_game) {
			lvl_gen = 0;
		}

		using_sword = false;
		gen_lifes = 1;
		steps2attak = 1;

		// The thresholds stack, so each later one overwrites the earlier values. Level 3 gives a
		// sword, 2 lives and 2 steps, level 5 adds walled ground with 3 lives and 3 steps, and
		// level 6 and up raise the steps to 4.
		if(lvl_gen > 1) {
			using_sword = true;
			gen_lifes = 2;
			steps2attak = 1;
		}
		if(lvl_gen > 2) {
			gen_lifes = 2;
			steps2attak = 2;
		}
		if(lvl_gen > 3) {
			gen_lifes = 3;
			steps2attak = 3;
		}
		if(lvl_gen > 4) {
			GR_land = GR_land_walls;
		}
		if(lvl_gen > 5) {
			steps2attak = 4;
		}

		if(_S.PL.help.main_game) {
			_S.ZL.print_general_lable();
		}

		gen_cur_lifes = gen_lifes;

		if(!_S.LVLS.last_mission) {
			_S.LVLS.clear_levels();

			_S.cam_root_s.cam_2_angle(180f);
		}
	}

	void Update () {
		// Once lives run out, the meteor wait timer is reset to 25 on every frame.
		if(gen_cur_lifes<1) {
			gen_cur_lifes=0;
			_S.LVLS.meteor_wait_timer = 25f;
		}

		if(!_S.NUI.pause && _S.POOL.general.transform.position.x+49f > _S.PL.HeroBikeT.position.x) {
			if(!_S.NUI.elements.dead[1].gameObject.active) {
				if(gen_cur_lifes>0) {
					if(!_S.PL.help.mt09_first_start) {
						_S.NUI.call_plane_girl_str("kiwi_mt09_start",NUI_menu._plane_girl_mode.online_message, NUI_kiwi._Atype.shock);
						_S.PL.help.mt09_first_start = true;						
					}
					_S.NUI.elements.ene_lifes[0].gameObject.active = true;
					_S.NUI.elements.ene_lifes[0].status = true;						
				} else {
					_S.NUI.elements.ene_lifes[0].status = false;
				}
				// Icons 1 to 3 show the remaining lives. With 2 lives, icons 1 and 2 stay on and
				// icon 3 is switched off, and press_this is called on icon 0 if icon 3 was still
				// on.
				for(int i=1; i<4; ++i) {
					if(i>gen_cur_lifes) {
						if(_S.NUI.elements.ene_lifes[i].status) {
							_S.NUI.elements.ene_lifes[0].press_this();
						}
						_S.NUI.elements.ene_lifes[i].status = false;
					} else {
						_S.NUI.elements.ene_lifes[i].gameObject.active = true;
						_S.NUI.elements.ene_lifes[i].status = true;
					}
				}
			}
		}

		if(_S.PL.HeroBikeT) {
			// first_loc_x stays 0 until a segment is queued, and first_loc latches so the general
			// is spawned only once.
			if(!first_loc && first_loc_x > 0) {
				if(_S.PL.HeroBikeT.position.x > first_loc_x) {
					first_loc = true;
					_S.PL.Hero_bike.speed_UP = 0f;
					_S.POOL.general.enabled = true;
					_S.POOL.general._GS = this;
					_S.POOL.general.transform.position = new Vector3(_S.PL.HeroBikeT.position.x-50f, 0, 0);
					_S.POOL.general.restart_general();
					_S.POOL.general.gameObject.active = true;			
					_S.POOL.general.steps2attak = steps2attak;
				}
			}
		}

		if(_S.LVLS.ground_build_x - _S.LVLS.ground_update_offset < _S.cam_root.transform.position.x && _S.LVLS.Load_List.Count==0) {
			_S.LVLS.Load_List.Add(GR_land);
			if(first_loc_x < 1) {
				first_loc_x = _S.LVLS.ground_build_x - 15;	
			}
		}
	}
}
