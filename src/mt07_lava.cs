/*
 * Animates lava pieces and runs a lava chase mission. Each mt07_lavaGO sways its piece along x
 * with a sine, shifts it by a tenth of its z distance plus an offset that hold_affect pushes back,
 * and scrolls its texture from world position. mt07_lava sets a countdown from the checkpoint
 * zone, parks the shared lava object far behind, and once the hero passes X_start moves it to the
 * hero's x plus lava_progress evaluated at to_hero_depth. Depth rises toward the hero unless he is
 * boosting; going past 1 costs a life or crashes him. Getting 30 units past X_start with low depth
 * ends the lava, and at depth 0 the mission completes.
 */
using UnityEngine;

public class mt07_lavaGO: MonoBehaviour
    {
    float phase;
    float speed = 1;
    internal float hold_affect;
    float offset;

    MeshRenderer MR;

    // Use this for initialization
    void Start()
        {
        MR = transform.GetComponent<MeshRenderer>();
        phase = Random.Range(0, 1f); 
        speed = Random.Range(.2f,.5f);
        }

    // Update is called once per frame
    void Update()
        {
        // While pushed back, hold_affect recovers at 2.5 per second toward 1, so offset drifts
        // back to 0; offset stays between -10 and 0.
        if(offset < 0)
            hold_affect = Mathf.Clamp(hold_affect + Time.deltaTime * 2.5f,-2,1);

        offset = Mathf.Clamp(offset + hold_affect * Time.deltaTime * 2.5f,-10,0);

        // Speed of 0.2 to 0.5 gives a sway period of 2 to 5 seconds.
        phase = Mathf.Repeat(phase + speed * Time.deltaTime,1) ;

        // The sway amplitude is 0.35; a piece at z 3 sits a further 0.3 ahead.
        transform.localPosition = new Vector3(Mathf.Sin(phase * 360 * Mathf.Deg2Rad) * .35f + Mathf.Abs(transform.localPosition.z*0.1f) + offset,0,transform.localPosition.z);

        // Each axis wraps every 5 world units and is scaled into the 0 to 1 texture range.
        Vector2 TA = new Vector2(Mathf.Repeat(-transform.position.z, 5f),Mathf.Repeat(transform.position.x, 5f)) * .2f;
        MR.material.SetTextureOffset("_MainTex", TA);
        }
    }


public class mt07_lava : MonoBehaviour
    {
    public enum _start_angle { deg0,deg90,deg180,deg270,random }
    public _start_angle start_cam_angle;

    public float hold_affect = 0;
    public float to_hero_depth = 0;
    internal bool AU_start_lava;
    public AnimationCurve lava_progress;

    public GameObject GR_land_start;
    public GameObject[] GR_land;

    internal float X_start;
    internal float delta;

    public float lava_timer = 20;
    public float lava_timer_cur = 20;
    internal bool lava_end;
    public bool bomb_mod;


    public AudioSource ASLavaLoop;

    public void reset_delta()
        {
        // Depth starts out rising fast at 3.5 per second and eases toward the target delta set in
        // Update.
        delta = 3.5f;
        }

    // Use this for initialization
    void Start()
        {
        ASLavaLoop.volume = 0;
        reset_delta();

        int cur_zone = quavevan.decod(_S.PL.checkpoint_zone);
        // Zone 0 gives 10 seconds and zone 3 gives 25; zone 4 and above are capped at 30.
        lava_timer = 10 + cur_zone * 5;
        if (lava_timer > 30) lava_timer = 30;
        lava_timer_cur = lava_timer;

        if (!_S.LVLS.last_mission)
            {
            _S.LVLS.clear_levels();
            float b_a = UnityEngine.Random.Range(0, 4) * 90;
            if (start_cam_angle != _start_angle.random) b_a = int.Parse(start_cam_angle.ToString().Replace("deg", ""));
            _S.cam_root_s.cam_2_angle(b_a);
            }

        _S.POOL.lava_mission_lavaGO.active = true;
        // Lava waits far behind at x -50 until the hero passes X_start.
        _S.POOL.lava_mission_lavaGO.transform.position = new Vector3(-50,0,0) ;


        bomb_mod = false;
        // Bomb mode needs more than two finished missions, a 50% roll and a camera angle of 0 or
        // 180.
        if (_S.LVLS.cur_finished_mission_count > 2)
            if (Random.Range(0,2)==0)
                if(_S.cam_root_s.camera_ang == 0 || _S.cam_root_s.camera_ang == 180)
                    bomb_mod = true;

        }
    void ind_set_time()
        {
        // s holds whole minutes and m the remaining seconds padded to two digits: 75.4 gives
        // "1:15".
        int s = (int)lava_timer_cur/60;
        string m = ((int)lava_timer_cur - s*60).ToString();
        if (m.Length == 1) m = "0" + m;

        _S.NUI.elements.indicators[1].GetComponent<UnityEngine.UI.Text>().text = s + ":" + m;
        }

    public void AfterLoad()
    {
        // Items are added only once X_start is set and the ground is built at least 15 units past
        // it, and each is placed 7.5 units before the build edge.
        if (_S.LVLS.ground_build_x - 15 > X_start & X_start > 1)
        {
            if (bomb_mod)
                    _S.POOL.add_bomb_drop_place(quavevan.way_V3_by_X(_S.LVLS.ground_build_x - 7.5f), 180);
                else
                    _S.POOL.add_short_boost(quavevan.way_V3_by_X(_S.LVLS.ground_build_x - 7.5f),false);

        }
    }

        // Update is called once per frame
    void Update()
    {
        // The snapshot lets the end sound play once, on the frame lava_end flips.
        bool cur_lava_end = lava_end;
        // Pitch follows timeScale so the loop slows in slow motion.
        ASLavaLoop.pitch = Time.timeScale; 

        if (_S.PL.temp_hotkeys & Input.GetKeyDown(KeyCode.Backspace))
            lava_timer_cur = 0;

        if (_S.LVLS.ground_build_x - _S.LVLS.ground_update_offset < _S.cam_root.transform.position.x & _S.LVLS.Load_List.Count == 0)
        {
             // X_start records the build edge when the first piece is queued.
             if(X_start < 1)
                X_start = _S.LVLS.ground_build_x;

            _S.LVLS.Load_List.Add(GR_land[UnityEngine.Random.Range(0, GR_land.Length)]);
        }
        
       if(_S.PL.HeroBikeT)
        if (X_start > 1 & _S.PL.HeroBikeT.position.x > X_start & _S.PL.HeroBikeT.position.y<500)
        {
            if (!AU_start_lava)
            {
                _S.PC.prepare_shot("lava_start");
                _S.AU.play(_S.AU.LAVA.start);
                AU_start_lava = true;
            }

            if (!_S.NUI.pause)
            {
                _S.NUI.elements.indicators[1].status = true;
                _S.NUI.elements.indicators[1].gameObject.active = true;
            }

            // A crashed hero keeps the default 0.35, so the lava keeps advancing; a boost pulls it
            // back at 0.4 times cur_speed_UP, otherwise it creeps at 0.05.
            float target_delta = 0.35f;
            if (!_S.PL.Hero_bike.crashed())
            {
                ind_set_time();

                if (lava_timer_cur > 0)
                    lava_timer_cur -= Time.deltaTime;
                else
                {
                    lava_timer_cur = 0;
                    lava_end = true;
                }

                if (_S.PL.Hero_bike.speed_UP > 0)
                    target_delta = -0.40f * _S.PL.Hero_bike.cur_speed_UP;
                else
                    target_delta = 0.05f;
            }

            if (lava_end) target_delta = -0.3f;

            // delta eases toward the target at rate 5, and depth is held between 0 and 1.5.
            delta = Mathf.Lerp(delta, target_delta, Time.deltaTime * 5);
            to_hero_depth = Mathf.Clamp(to_hero_depth + delta * Time.deltaTime, 0, 1.5f);

            // hold_affect decays by 1 per second while also pulling depth back at 0.55 times its
            // value.
            if (hold_affect > 0)
            {
                hold_affect -= Time.deltaTime;
                to_hero_depth = Mathf.Clamp(to_hero_depth - Time.deltaTime * hold_affect * .55f, 0, 1.5f);
            }

            if (_S.PL.enable_sound)
                ASLavaLoop.volume = Mathf.Clamp01((to_hero_depth - 0.4f) * 0.4f - Mathf.Clamp01((to_hero_depth - 1.0f) * 0.75f)) * 0.5f;
            else
                ASLavaLoop.volume = 0;

            // Once 30 units past X_start with low depth, lava_end forces a retreat; only when
            // depth reaches 0 does the mission finish.
            if (_S.PL.HeroBikeT.position.x - 30 > X_start & to_hero_depth<0.45f)
            {
                lava_end = true;

                if (to_hero_depth <= 0)
                {
                    _S.POOL.lava_mission_lavaGO.active = false;
        _S.AU.play(_S.AU.SPECIAL.take_airbox);

                    quavevan.add_cur_score("pass_lava");

                    _S.NUI.elements.indicators[1].gameObject.active = false;
                    _S.POOL.hide_all_bomb_drop_place();
                    _S.PL.flight_checkpoint_timer = 0.5f;
                    _S.PL.check_checkpoint_type = player._CPtype.flight;

                    _S.LVLS.next_mission(false);
                }

            } 

            float f_pos = _S.PL.HeroBikeT.position.x + lava_progress.Evaluate(to_hero_depth);

            // The lava never goes more than 13 units ahead of the camera.
            if (f_pos > _S.cam_root.transform.position.x + 13)
                f_pos = _S.cam_root.transform.position.x + 13;

            _S.POOL.lava_mission_lavaGO.transform.position = new Vector3(f_pos, 0, 0);

            // Depth drops to just under 1 and speed_UP is forced to 1, so target_delta turns
            // negative and pulls the lava away. An active god_culldown is kept between 0.3 and 1
            // and no life is lost; otherwise a life is spent and the cooldown set to 1. With no
            // lives and no cooldown the hero crashes.
            if (to_hero_depth > 1 && !_S.PL.Hero_bike.crashed())
            {
                to_hero_depth = 0.99f;
                _S.POOL.add_hit_obstacle(_S.PL.HeroBikeT.position + new Vector3(0, 0.5f, 0));

                if (_S.PL.hero_lifes.Count > 0 || _S.PL.Hero_bike.god_culldown > 0)
                {
                     _S.PL.Hero_bike.speed_UP = 1;
                     _S.PL.Hero_bike.cur_speed_UP = 1;
                    if (_S.PL.Hero_bike.god_culldown <= 0)
                        _S.PL.destroy_life();

                    if (_S.PL.Hero_bike.god_culldown > 0)
                        _S.PL.Hero_bike.god_culldown = Mathf.Clamp(_S.PL.Hero_bike.god_culldown, 0.3f, 1);
                    else
                        _S.PL.Hero_bike.god_culldown = 1;
                }
                else
                     _S.PL.Hero_bike.crash(_S.PL.Hero_bike.bike_velocity);
             }

        }

        if (cur_lava_end != lava_end)
            _S.AU.play(_S.AU.LAVA.end);
				

    }

}
