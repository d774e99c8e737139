/*
 * Runs a duel against an AI rider who drops bombs on the hero. Start sets lives, bomb count, drop
 * speed and ground type from the duel level or from a random roll, points the camera, and spawns
 * the opponent on a vehicle that fits the zone's ground. Each frame, control_opponent keeps the
 * opponent within 11 units of the camera, matches its speed to the hero, and cycles the bomb state
 * machine: bomb_wait_phase runs from 1 to 0, then a bomb is spawned and carried while
 * bomb_drop_phase runs from 1 to 0, then it is thrown. Update draws the enemy life icons and, once
 * the opponent has crashed for more than a second, counts a skull and calls next_mission.
 */
using UnityEngine;

public class mt08_duel : MonoBehaviour {
    public enum _start_angle { deg0, deg90, deg180, deg270, random }
    public _start_angle start_cam_angle;

    public GameObject GR_land_start;
    public GameObject GR_land_walls;
    public GameObject GR_land_no_walls;
    
    /// <summary>
    /// Holds either GR_land_walls or GR_land_no_walls and is queued in Update.
    /// </summary>
    internal GameObject GR_land;


    public GameObject opponent_skin;
    internal GameObject opponent;
    internal Transform opponent_bikeT;
    Vector3 opponent_start_pos;

    internal GameObject opponent_bomb;

    public bool random_lifes = false;

    bike opp_bike_S;
    biker opp_biker_S;

    public int max_life = 3;
    internal int cur_life = 3;

    public float bomb_drop_speed = 1;
    public float bomb_wait_speed = 1;

    /// <summary>
    /// Both phases count down from 1 to 0; 1 means a stage has not yet started.
    /// </summary>
    internal float bomb_drop_phase = 1;
    internal float bomb_wait_phase = 1;

    public bool last_megabomb = false;
    public int max_bomb_count = 3;
    internal int cur_bomb_count = 1;

    /// <summary>
    /// While above 0 the opponent's speed matching is skipped; it decays by 1 per second.
    /// </summary>
    internal float combat_hit_culldown = 0;

    /// <summary>
    /// Seconds since the opponent crashed; at 1 the mission moves on.
    /// </summary>
    float next_miss_timer = 0;

    void Start()
    {
        if (_S.PL.help.main_game)
        
            _S.ZL.print_duel_lable();


        GR_land = GR_land_no_walls;

        if (random_lifes)
        {
            // Int Range excludes the upper bound: 1 or 2 lives and 1 to 3 bombs.
            max_life = Random.Range(1, 3);
            max_bomb_count = Random.Range(1, 4);
        }
        else
        {
            int lvl_duel = _S.PL.get_lvl_duel() ;
            if (!_S.PL.help.main_game)
                lvl_duel = 0;

            last_megabomb = false;
            // Lives come from the decoded zone part, capped by the decoded zone.
            max_life = quavevan.decod(_S.PL.current_zone_part);
            
            if (max_life > quavevan.decod(_S.PL.current_zone))
                max_life = quavevan.decod(_S.PL.current_zone);


            // Level 5 gives 3 bombs, a drop speed of 1.25 and walls. Level 12 gives 7 bombs, a
            // speed capped at 1.6 and a megabomb. Level 14 or higher caps bombs at 8.
            max_bomb_count = 1 + lvl_duel / 2;
            bomb_drop_speed = 1 + lvl_duel * 0.05f;
            if (bomb_drop_speed > 1.6f) bomb_drop_speed = 1.6f;

            if (max_bomb_count > 8) max_bomb_count = 8;
            if (lvl_duel > 9) last_megabomb = true;
            if (lvl_duel > 3)
                GR_land = GR_land_walls;
        }

        cur_life = max_life;
        cur_bomb_count = max_bomb_count;

        if (!_S.LVLS.last_mission)
        {
            _S.LVLS.clear_levels();
            float b_a = UnityEngine.Random.Range(0, 4) * 90;
            if (start_cam_angle != _start_angle.random) b_a = int.Parse(start_cam_angle.ToString().Replace("deg", ""));
            _S.cam_root_s.cam_2_angle(b_a);
        }
        // The opponent is spawned after the level is cleared, at 10 units before the current build
        // edge.
        add_opponent();
    }

    void control_opponent()
    {
        if (opponent)
        {
            // Debug hotkey that sets cur_life to 0, crashes the opponent and switches off its AI.
            if (_S.PL.temp_hotkeys & Input.GetKeyDown(KeyCode.Backspace))
            {
                cur_life = 0;
                opp_bike_S.god = false;
                opp_bike_S.crash(opp_bike_S.bike_velocity);
                _S.PL.switch_biker_AI(opponent_bikeT.gameObject, false);
            }

            combat_hit_culldown = Mathf.Clamp01(combat_hit_culldown - Time.deltaTime);

            // Once it is moving, the opponent is held within this many units of the camera on
            // either side.
            float enemy_must_come = 11;

            // The first frame the opponent comes within range, the hero's speed_UP is zeroed and
            // the opponent starts moving.
            if (opponent_bikeT.position.x - enemy_must_come < _S.cam_root.transform.position.x)
            {
                if (!opp_bike_S.movement_enable)
                {
                    _S.PL.Hero_bike.speed_UP = 0;
					
					if(!_S.PL.help.main_game)
						_S.NUI.call_plane_girl_str("kiwi_mt08_start", NUI_menu._plane_girl_mode.online_message, NUI_kiwi._Atype.passion);
                }

                opp_bike_S.movement_enable = true;
            }

            if (opp_bike_S.movement_enable)
            {
                if (opponent_bikeT.position.x - enemy_must_come > _S.cam_root.transform.position.x)
                {
                    Vector3 way_pos = quavevan.way_V3_by_X(_S.cam_root.transform.position.x + enemy_must_come);
                    // Only x and z are snapped to the way; the opponent keeps its own height.
                    opponent_bikeT.transform.position = new Vector3(way_pos.x, opponent_bikeT.transform.position.y, way_pos.z);
                }

                if (opponent_bikeT.position.x + enemy_must_come < _S.cam_root.transform.position.x)
                {
                    Vector3 way_pos = quavevan.way_V3_by_X(_S.cam_root.transform.position.x - enemy_must_come);
                    opponent_bikeT.transform.position = new Vector3(way_pos.x, opponent_bikeT.transform.position.y, way_pos.z);
                }
            }



            if (combat_hit_culldown == 0)
            {
                // A gap over 7 brakes toward -0.5 and pushes any bomb drop below 0.5 back to 0.5;
                // a gap under 6 speeds up toward 0.5, and between 6 and 7 speed is left as it is.
                if (opponent_bikeT.position.x - _S.PL.HeroBikeT.position.x > 7)
                {
                    opp_bike_S.speed_UP = Mathf.Lerp(opp_bike_S.speed_UP, -0.5f, Time.deltaTime * 10);
                    if (bomb_drop_phase < 0.5f)
                        bomb_drop_phase = bomb_drop_phase = 0.5f;
                }
                else
                if (opponent_bikeT.position.x - _S.PL.HeroBikeT.position.x < 6)
                {
                    opp_bike_S.speed_UP = Mathf.Lerp(opp_bike_S.speed_UP, .5f, Time.deltaTime * 10);
                }
            }


            // The wait runs down only while a bomb exists or the opponent is riding; at speed 1 it
            // takes one second.
            if (opponent_bomb || opp_biker_S.biker_do == biker._biker_do.ride_bike)
                bomb_wait_phase = Mathf.Clamp01(bomb_wait_phase - Time.deltaTime * bomb_wait_speed);

            if (bomb_wait_phase == 0)
            {
                // A drop phase of 1 marks a new drop: the bomb starts tiny, and it is a megabomb
                // only for the last bomb of a volley.
                if (bomb_drop_phase == 1)
                {
                    bool b_last = false;
                    if (last_megabomb && cur_bomb_count == 1)
                        b_last = true;

                    opponent_bomb = _S.POOL.add_bomb(opponent_bikeT.position, b_last);
                    opponent_bomb.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);


                    if (!_S.PL.help.mt08_warning)
                        _S.NUI.call_plane_girl_str("kiwi_mt08_ene_bomb", NUI_menu._plane_girl_mode.online_midle, NUI_kiwi._Atype.shock);

                }
                else
                {
                    // The bomb is eased to a point above the opponent, raised by half its scale.
                    opponent_bomb.transform.position = Vector3.Lerp(opponent_bomb.transform.position, opponent.transform.position + new Vector3(0,0.65f + opponent_bomb.transform.localScale.x*0.5f,0), Time.deltaTime*10);

                    // If the rival stops riding, the bomb is hidden and both phases restart, left at 1 this frame.
                    if (opp_biker_S.biker_do != biker._biker_do.ride_bike)
                    {
                        opponent_bomb.active = false;
                        bomb_wait_phase = 1;
                        bomb_drop_phase = 1;
                        return;
                    }

                }

                // At drop speed 1.6 the carry lasts 0.625 seconds.
                bomb_drop_phase = Mathf.Clamp01(bomb_drop_phase - Time.deltaTime * bomb_drop_speed);

                if (bomb_drop_phase == 0)
                {
                    if (opponent_bomb)
                    {
                        bomb BM = opponent_bomb.GetComponent<bomb>();
                        BM.BOMBtype = bomb._Btype.deployed;
                        // The bomb lands at the opponent's x, within 2 units either side of the
                        // hero's z.
                        Vector3 throw_pos = new Vector3(opponent.transform.position.x, 5, _S.PL.Hero.transform.position.z + Random.Range(-2f,2f));

                        RaycastHit hit;
                        if (_S.LVLS.cur_zone_type == levels.zones_types.river)
                        {
                            if (Physics.Raycast(throw_pos, -Vector3.up, out hit, 10)) // Ground hit
                                throw_pos = opponent.transform.position + new Vector3(0, 0.4f, 0);
                            else
                                throw_pos = new Vector3(throw_pos.x, hit.point.y, throw_pos.z);
                        }
                        else
                        {
                            // On other zones a downward ray from height 5 puts the target 0.3
                            // above the ground, or 0.4 above the opponent if nothing is hit.
                            if (Physics.Raycast(throw_pos, -Vector3.up, out hit, 10)) // Ground hit
                                throw_pos = new Vector3(throw_pos.x, hit.point.y + 0.3f, throw_pos.z);
                            else
                                throw_pos = opponent.transform.position + new Vector3(0, 0.4f, 0);
                        }

                        // Slow motion plays only until mt08_warning is set at the end of the first
                        // volley.
                        if (!_S.PL.help.mt08_warning)
                            _S.NUI.slomo_timer = 1;
                        _S.AU.play_rnd(_S.AU.FX.throwing);

                        BM.direct = throw_pos;
                        BM.droped = true;
                        BM.life = 2;
                        BM.droped_from = opponent_bomb.transform.position;
                        // The opponent's own bike is added to the bomb's excludes.
                        BM.excludes.Add(opp_bike_S.gameObject);
                    }

                    cur_bomb_count--;

                    // With 3 bombs, half is 1.5, so only the count of 1 passes: 1 is at most 1.5
                    // and 2 is at least 1.5. The hero also needs an enabled gun, the S place must
                    // be inactive, and the opponent must be moving.
                    if (cur_bomb_count <= max_bomb_count * 0.5f & cur_bomb_count + 1 >= max_bomb_count * 0.5f && _S.PL.Hero_biker.enable_gun )
                        if (!_S.POOL.S_place.gameObject.active && opp_bike_S.movement_enable)
                    {
                            Vector3 S_pos = quavevan.way_V3_by_X(_S.PL.HeroBikeT.position.x + 8);
                            _S.POOL.add_S_place(S_pos, opponent.transform);
                    }

                    // After a volley the bombs reload and the wait restarts. The first volley only
                    // sets mt08_warning; later ones add a bomb drop place 12 ahead of the hero.
                    if (cur_bomb_count <= 0)
                    {
                        cur_bomb_count = max_bomb_count;
                        bomb_wait_phase = 1;

                        {
                            Vector3 pos = quavevan.way_V3_by_X(_S.PL.Hero.transform.position.x + 12);
                            if (_S.PL.help.mt08_warning)
                                    _S.POOL.add_bomb_drop_place(pos, 0);
                            else
                                _S.PL.help.mt08_warning = true;
                        }
                    }

                    // Resetting to 1 makes the next finished wait spawn a fresh bomb.
                    bomb_drop_phase = 1;
                }
            }
        }
    }

    /// <summary>
    /// Does nothing if an opponent already exists. It registers the rider in PL.bikers as AI and
    /// picks a vehicle: ground materials 0, 1, 2 and 4 use ground transport, 3 water and 5 air, and
    /// the rider's special_transport is used first when it is set. The bike starts with god on.
    /// </summary>
    public void add_opponent()
    {
        if (!opponent)
        {
            Vector3 start_pos = new Vector3(_S.LVLS.ground_build_x - 10, 0, -1);
            if (_S.LVLS.cur_zone_type == levels.zones_types.river) start_pos -= new Vector3(0, 0.5f, 0);

            opponent = (GameObject)Instantiate(opponent_skin, start_pos, Quaternion.identity);
            opp_biker_S = opponent.GetComponent<biker>();
            player._bikers bik = new player._bikers();
            bik.GO = opponent;
            bik.AI = true;
            bik.crash_timer = 0;
            _S.PL.bikers.Add(bik);
            GameObject Target_bike = null;

            if (_S.LVLS.cur_zone_Ground_Mat == 0 || _S.LVLS.cur_zone_Ground_Mat == 1 || _S.LVLS.cur_zone_Ground_Mat == 2 || _S.LVLS.cur_zone_Ground_Mat == 4)
            {
                if (opp_biker_S.special_transport.ground)
                    Target_bike = opp_biker_S.special_transport.ground;
                else
                    Target_bike = _S.IC.transport.bike;
            }

            if (_S.LVLS.cur_zone_Ground_Mat == 3)
            {
                if (opp_biker_S.special_transport.water)
                    Target_bike = opp_biker_S.special_transport.water;
                else
                    Target_bike = _S.IC.transport.boat;
            }

            if (_S.LVLS.cur_zone_Ground_Mat == 5)
            {
                if (opp_biker_S.special_transport.air)
                    Target_bike = opp_biker_S.special_transport.air;
                else
                    Target_bike = _S.IC.transport.plane;
            }

            GameObject bikeGO = (GameObject)Instantiate(Target_bike, start_pos, Quaternion.identity);
            opponent_bikeT = bikeGO.transform;
            opp_biker_S.bike = bikeGO;
            opp_bike_S = opp_biker_S.bike.GetComponent<bike>();
            opp_biker_S.biker_do = biker._biker_do.ride_bike;
            opp_biker_S.biker2bike();
            opp_bike_S.god = true;
            opponent_bikeT.localScale = new Vector3(_S.PL.bikers_scale, _S.PL.bikers_scale, _S.PL.bikers_scale) * opp_biker_S.b_scale;
        }
    }


    void Update()
    {
        if (!_S.NUI.pause && opponent_bikeT && _S.PL && _S.PL.HeroBikeT)
        {
            // Icons show once the opponent is less than 10 units ahead of the hero and dead
            // element 1 is hidden; slots 1 to 3 match cur_life, and slot 0 plays press_this when a
            // slot is lost.
            if (opponent_bikeT.position.x - 10 < _S.PL.HeroBikeT.position.x)
                if (!_S.NUI.elements.dead[1].gameObject.active)
                {
                    if (cur_life > 0)
                    {
                        _S.NUI.elements.ene_lifes[0].gameObject.active = true;
                        _S.NUI.elements.ene_lifes[0].status = true;
                    }
                    else
                        _S.NUI.elements.ene_lifes[0].status = false;

                    for (int A = 1; A < 4; A++)
                        if (A > cur_life)
                        {
                            if (_S.NUI.elements.ene_lifes[A].status)
                                _S.NUI.elements.ene_lifes[0].press_this();

                            _S.NUI.elements.ene_lifes[A].status = false;

                        }
                        else
                        {
                            _S.NUI.elements.ene_lifes[A].gameObject.active = true;
                            _S.NUI.elements.ene_lifes[A].status = true;
                        }
                }
        }


        control_opponent();

        if (opponent && opp_bike_S.crashed())
        {
            // While the opponent is crashed, the hero gets a 0.6-second white god cooldown every
            // frame.
            _S.PL.Hero_bike.god_culldown = 0.6f;
            _S.PL.Hero_bike.culldown_color = Color.white;

			// The win message plays only on the first crashed frame, before the timer has grown.
			if(next_miss_timer <.01f)
				if(!_S.PL.help.main_game)
					_S.NUI.call_plane_girl_str("kiwi_mt08_win", NUI_menu._plane_girl_mode.online_midle, NUI_kiwi._Atype.passion);
		
            next_miss_timer += Time.deltaTime;

            if(next_miss_timer>1)
            {
				_S.PL.cur_stat.skulls++;
                if(_S.PL.help.main_game)
                {
                    _S.PL.flight_checkpoint_timer = 0.01f;
                    _S.PL.check_checkpoint_type = player._CPtype.middle;
                }
				
				_S.NUI.close_elements(_S.NUI.elements.ene_lifes);
                _S.LVLS.next_mission(false);
            }

        }

        if (_S.cam_root)
        if (_S.LVLS.ground_build_x - _S.LVLS.ground_update_offset < _S.cam_root.transform.position.x & _S.LVLS.Load_List.Count == 0)
            _S.LVLS.Load_List.Add(GR_land);
    }
}
