/*
 * Runs a bonus mission. While the speed-up fire object is active and the game is not paused, it
 * shows indicator 0 and drives a progress-circle texture offset from cur_wall against need_wall.
 * Once cur_wall reaches need_wall while the hero has speed_UP, it scores "bonus_win", shows a
 * message, calls crash_walls_point and plays a sound. When the hero is past start_x, win_timer has
 * run out and no speed-up fire is active, it resets the circle and calls next_mission. Every frame
 * it also queues a random GR_land piece when built ground nears the camera and the load list is
 * empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class mt06_bonus : MonoBehaviour
{
/// <summary>
/// Each name after "deg" is parsed in Start as the camera angle in degrees; random keeps the rolled
/// angle.
/// </summary>
public enum _start_angle { deg0, deg90, deg180, deg270, random }
public _start_angle start_cam_angle;
	
public GameObject[] GR_land;
internal float cur_wall;
public float need_wall = 15;
private float HEROx;
internal float start_x;
float win_timer;
float wait_timer = 1;
	// Use this for initialization
	void Start ()
    {
	if(!_S.LVLS.last_mission)
	{
	_S.LVLS.clear_levels();
	// Range(0,4) on ints gives 0 to 3, so the roll is 0, 90, 180 or 270; deg180 becomes "180" and
	// parses to 180.
	float b_a = UnityEngine.Random.Range(0,4)*90;
	if(start_cam_angle != _start_angle.random) b_a = int.Parse(start_cam_angle.ToString().Replace("deg",""));
	_S.cam_root_s.cam_2_angle(b_a);
	}
   
	}

    //////////////////////////
    void ind_set_time()
    {
        // Capping cur_wall keeps phase at or below 1.
        if (cur_wall > need_wall) cur_wall = need_wall;

        float phase = 0;
        // While boosting or full, phase is the fill ratio, for example 9 of 15 gives 0.6;
        // otherwise the current offset drains by one unit per second.
        if (_S.PL.Hero_bike.speed_UP > 0 || cur_wall >= need_wall)
            phase = cur_wall / need_wall;
        else
            phase = _S.POOL.circle_progress_mat.GetComponent<Renderer>().material.GetTextureOffset("_MainTex").x - Time.deltaTime;

        _S.POOL.circle_progress_mat.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(phase, 0));
    }

	void Update ()
    {
            if (_S.POOL.fire_speedUP.gameObject.active & !_S.NUI.pause)
            {
                // Phase is set to 1 only on the frame the indicator first appears.
                if(!_S.NUI.elements.indicators[0].gameObject.active)
                    _S.NUI.elements.indicators[0].phase = 1;

                _S.NUI.elements.indicators[0].status = true;
                _S.NUI.elements.indicators[0].gameObject.active = true;
                ind_set_time(); 

                if (cur_wall >= need_wall)
                {
                    if (_S.PL.Hero_bike.speed_UP > 0)
                    {
                        _S.NUI.elements.indicators[0].press_this();
                        quavevan.add_cur_score("bonus_win");
                        // Two seconds of win_timer hold off the next-mission check below.
                        win_timer = 2;

                        List<string> phrases_mes_queue = new List<string>();
                        phrases_mes_queue.Add("kiwi_master");
                        _S.NUI.call_plane_girl(phrases_mes_queue, NUI_menu._plane_girl_mode.online_message, NUI_kiwi._Atype.smile);
                        _S.POOL.crash_walls_point(_S.PL.HeroBikeT.position, 50);
                        _S.AU.play(_S.AU.SPECIAL.take_airbox);
                    }
                    // Zeroing speed_UP means a fresh boost is needed before this branch rewards
                    // again.
                    _S.PL.Hero_bike.speed_UP = 0;
                }
            }

        if(win_timer > 0)
        {
            win_timer -= Time.deltaTime;
        }

        // A start_x of 1 or less counts as not yet started.
        if (start_x > 1 & _S.PL.HeroBikeT.position.x > start_x & win_timer <= 0)
            if (!_S.PL.Hero_bike.cur_speed_up_fire || (_S.PL.Hero_bike.cur_speed_up_fire && !_S.PL.Hero_bike.cur_speed_up_fire.active))
            {
                _S.POOL.circle_progress_mat.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(0, 0));
                _S.NUI.elements.indicators[0].status = false;

                _S.LVLS.next_mission(false);
                _S.POOL.crash_walls_point(_S.PL.HeroBikeT.position, 50);
            }

        if (_S.LVLS.ground_build_x - _S.LVLS.ground_update_offset < _S.cam_root.transform.position.x & _S.LVLS.Load_List.Count == 0)
            _S.LVLS.Load_List.Add(GR_land[UnityEngine.Random.Range(0, GR_land.Length)]);
	}
	
}
