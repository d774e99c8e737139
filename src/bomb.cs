/*
 * Drives a pooled bomb through flight, hit tests and explosion, one frame at a time. reset_bomb
 * readies an instance for reuse, and Update moves it only while droped is true, using the mode in
 * BOMBtype. Each live frame it tests walls, tagged targets, _S.PL.Hero's bike and the current
 * mission's parts. A hit goes through bang, or through a branch that does its own effects and sets
 * banged. From then on banged counts up until the object hides and disables itself;
 * check_obstacles, check_megabomb and check_duel_opponent are shared by these paths.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class bomb : MonoBehaviour
{
    /// <summary>
    /// Update moves and tests the bomb only while this is true; reset_bomb clears it.
    /// </summary>
    internal bool droped;
    /// <summary>
    /// A megabomb has hit_range 3 instead of 1.5, a pulsing tint and scale, a slower fade, and may
    /// take a second life from a target that still has one.
    /// </summary>
    public bool megabomb;
    public GameObject megabang;
    /// <summary>
    /// angle adds up the spin of child 0 at angle_vel. banged is 0 while live; any positive value
    /// is the explosion timer, which disables the object once it passes 1.
    /// </summary>
    float angle,angle_vel, banged;
    public TrailRenderer TR;
    public MeshRenderer MR;
    /// <summary>
    /// Makes check_obstacles run at most once per frame while live, and once in all after the bomb
    /// explodes, since nothing clears it then.
    /// </summary>
    bool check_obst;
    public _Btype BOMBtype;
    /// <summary>
    /// Meaning depends on BOMBtype: for directed, direct is a velocity direction; for deployed and
    /// to_point, direct is the target point and droped_from is the start of the lerp.
    /// </summary>
    internal Vector3 direct, droped_from;
    /// <summary>
    /// Objects the hit tests skip. bang hands this same list to the spawned explosion, so
    /// reset_bomb makes a new list rather than clearing it.
    /// </summary>
    internal List<GameObject> excludes = new List<GameObject>();
    /// <summary>
    /// Counts down in seconds while dropped; bang runs once it falls below 0, and to_point uses it
    /// as its lerp parameter.
    /// </summary>
    internal float life = 1;
    /// <summary>
    /// Budget for the early sink of a directed bomb; it drains at 2 per second, so the sink lasts
    /// at most half a second.
    /// </summary>
    float offset = 1;
    /// <summary>
    /// Base radius for hits; each test scales it by its own factor.
    /// </summary>
    float hit_range = 1.5f;

    public enum _Btype
    {
        directed,
        deployed,
        to_point
    }

    /// <summary>
    /// Restores every per-flight field so a pooled instance starts like a new one. The mode
    /// defaults to directed, and callers change it after this call.
    /// </summary>
    public void reset_bomb(bool _megabomb)
    {
        megabomb = _megabomb;
        MR.enabled = true;
        BOMBtype = _Btype.directed;
        droped = false;
        direct = new Vector3();
        droped_from = new Vector3();
        excludes = new List<GameObject>();
        life = 1;
        angle = 0;
        offset = 1;
        hit_range = 1.5f;
        if (megabomb) hit_range = 3;
        check_obst = false;
        banged = 0;
        // The float Random.Range gives 50 to 150; the int Random.Range(0, 2) gives 0 or 1, so the
        // spin direction flips half the time.
        angle_vel = Random.Range(50f, 150f);
        if (Random.Range(0, 2) == 0) angle_vel = -angle_vel;
        // TR is optional. Clearing it stops a reused bomb from drawing a trail from its last
        // position.
        if (TR) TR.Clear();
        megabang.active = false;
        // Undoes the megabomb tint that Update writes each frame.
        MR.material.SetColor("_TintColor", Color.white);
    }

    void Start()
    {
        // Same spin setup as reset_bomb, for instances that are never reset.
        angle_vel = Random.Range(50f, 150f);
        if (Random.Range(0, 2) == 0) angle_vel = -angle_vel;
        megabang.active = false;
    }

    void Update()
    {
        // Stays 0 for normal bombs, so their scale eases to 1 and their tint is left alone.
        float danger = 0;
        if (megabomb)
        {
            // Ranges 0 to 1 and repeats about every 0.63 s of unscaled time, so it keeps pulsing
            // in slow motion. At sin 1 the tint is (6, 0.5, 0.5); at sin -1 it is white.
            danger = (Mathf.Sin(Time.unscaledTime * 10)+1)*5/10;
            MR.material.SetColor("_TintColor", new Color(1f+danger*5, 1-danger*0.5f, 1 - danger*0.5f, 1));
        }
        
        // Explosion phase: movement and every hit test are skipped.
        if (banged>0)
        {
            // From 0.01 past 1 takes about 2 s for a megabomb and about 1 s otherwise.
            if (megabomb) banged += Time.deltaTime * 0.5f;
            else banged += Time.deltaTime;
            MR.enabled = false;
            if (banged >1f) gameObject.active = false;
        } else
        {
            // Cleared each live frame so one check_obstacles call can run in this frame.
            check_obst = false;
            float sc_out = transform.localScale.x;
            // Eases the scale toward 1 + danger * 0.5, so 1 for normal bombs and 1 to 1.5 for
            // megabombs, using unscaled time.
            sc_out = Mathf.Lerp(sc_out, 1f+danger*0.5f, Time.unscaledDeltaTime * 10); ;
            transform.localScale = new Vector3(sc_out, sc_out, sc_out);
            // The parent keeps only the y rotation of _S.cam_root, so the spin below is applied to
            // child 0.
            transform.eulerAngles = new Vector3(0, _S.cam_root.transform.eulerAngles.y, 0);
            if (droped)
            {
                // Multiplied by 10, so angle_vel 50 to 150 gives 500 to 1500 degrees per second.
                angle += angle_vel * Time.deltaTime*10;
                transform.GetChild(0).localEulerAngles = new Vector3(35, 90, angle);
                // Kept to find the single frame when life crosses 1.525 in deployed mode.
                float old_life = life;
                life -= Time.deltaTime;
                if (BOMBtype == _Btype.directed) {
                    // Moves 15 units per second times the length of direct.
                    transform.position += direct * Time.deltaTime * 15;
                    // While offset lasts and the bomb is above y 0.5, it also sinks 3 units per
                    // second, so by 1.5 units at most.
                    if (offset > 0)
                        if (transform.position.y >0.5f)
                        {
                            offset = Mathf.Clamp(offset - Time.deltaTime * 2,0,10);
                            transform.position-=new Vector3(0, 3, 0) * Time.deltaTime;
                        }
                    RaycastHit hit;
                    // Casts from 5 units above down to the bomb's own height, so it finds a
                    // collider whose top lies in that column; only the names wall, wall_hit and
                    // rock set the bomb off.
                    if (Physics.Raycast(transform.position + new Vector3(0, 5, 0), -Vector3.up, out hit, 5))
                    { 
                        if (hit.transform.name == "wall" || hit.transform.name == "wall_hit" || hit.transform.name == "rock")
                        {
                            bang();
                        }
                    }
                }
                // Deployed bombs arc out to a resting point and wait there.
                if (BOMBtype == _Btype.deployed)
                {
                    if (_S.PL.HeroBikeT)
                    {
                        // Sets the bomb off once _S.PL.HeroBikeT is more than 0.5 past it in x,
                        // but only after life drops below 0.75.
                        if (_S.PL.HeroBikeT.position.x - 0.5f > transform.position.x & life < 0.75f)
                        {
                            bang();
                        }
                    }
                    // Spin dies out once the bomb is set down.
                    angle_vel = Mathf.Lerp(angle_vel, 0, Time.deltaTime * 5);
                    float river_dancing = 0;
                    if (_S.LVLS.cur_zone_type == levels.zones_types.river)
                    {
                        // Fires only on the frame life falls through 1.525, so a splash needs life
                        // to start above that.
                        if (old_life >= 1.525f & life <= 1.525f) _S.POOL.add_splash(new Vector3(direct.x, -0.65f, direct.z));
                        // Gives -0.45 to -0.25, which is doubled below into a sink and bob.
                        river_dancing = Mathf.Sin(Time.time * 4) * 0.1f-0.35f;
                    }
                    // With k = Clamp01((life - 1.5) * 2) the lerp factor is 1 - k. At life 2, k =
                    // 1 and the bomb sits at droped_from. At 1.75, k = 0.5: halfway toward a
                    // target 3 + 2 * river_dancing above direct. From 1.5 down it rests at direct
                    // plus 2 * river_dancing.
                    transform.position = Vector3.Lerp(droped_from, direct + new Vector3(0, Mathf.Clamp01((life-1.5f) * 2) * 3+ river_dancing, 0)*2, 1f-Mathf.Clamp01((life - 1.5f) * 2));
                }
                if (BOMBtype == _Btype.to_point)
                {
                    // Null outside the train mission; only the clamp and cabin test below need it.
                    mt05_train mt05 = _S.LVLS.current_mission.GetComponent<mt05_train>();
                    angle_vel = Mathf.Lerp(angle_vel, 0, Time.deltaTime * 5);
                    float river_dancing = 0;
                    if (_S.LVLS.cur_zone_type == levels.zones_types.river)
                    {
                        river_dancing = Mathf.Sin(Time.time * 4) * 0.1f;
                    }
                    // The factor 1 - life runs 0 to 1 as life goes from 1 to 0, and Vector3.Lerp
                    // clamps it. The height sin(life * 180°) * 2 is 0 at both ends and 2 at life
                    // 0.5, so a 1 s lob that peaks mid-flight.
                    transform.position = Vector3.Lerp(droped_from, direct + new Vector3(0, Mathf.Sin(life*180*Mathf.Deg2Rad) + river_dancing, 0) * 2, 1f - (life));
                    if (mt05)
                    {
                        // Keeps the bomb at least 2 units ahead of Train[0] in x, so it cannot
                        // land behind the lead part.
                        if (transform.position.x < mt05.Train[0].transform.position.x+2) transform.position=new Vector3(mt05.Train[0].transform.position.x+2, transform.position.y, transform.position.z);
                        if (life <= 0)
                        {
                            // On landing the cabin is hit within 0.75 part_length in x and 0.6
                            // part_length in z of Train[0].
                            if (Mathf.Abs(mt05.Train[0].transform.position.x - transform.position.x) < mt05.part_length * 0.75f & Mathf.Abs(mt05.Train[0].transform.position.z - transform.position.z) < mt05.part_length * 0.6f)
                            {
                                mt05.cur_life--;
                                // The megabomb's extra hit applies only while life remains after
                                // the first.
                                if (megabomb & mt05.cur_life > 0) mt05.cur_life--;
                                // Each cabin hit halves the lead part's speed.
                                mt05.Train[0].GetComponent<mt05_base>().speed *= 0.5f;
                                _S.POOL.add_bang(mt05.Train[0].transform.position + new Vector3(2, 1.5f, 1.5f), true, megabomb);
                                check_megabomb();
                                check_obstacles();
                                mt05.eyeshock = 1;
                                if (mt05.cur_life < 1)
                                {
                                    //complete
                                    _S.NUI.slomo_timer = 1;
                                    // Kill sequence: hides the mesh of child 1 of the lead
                                    // content, turns the eyes off and adds a second bang and
                                    // bones.
                                    mt05.Train[0].GetComponent<mt05_base>().content.transform.GetChild(1).GetComponent<MeshRenderer>().enabled = false;
                                    mt05.eyes_off(true);
                                    _S.POOL.add_bang(mt05.Train[0].transform.position + new Vector3(2, 1.5f, -1.5f), true, megabomb);
                                    _S.POOL.add_skeleton_bones(mt05.Train[0].transform.position + new Vector3(2, 1.5f, 0f), 10);
                                    quavevan.add_cur_score("bang_train_cabin");
                                }
                                else
                                {
                                    quavevan.add_cur_score("hit_train_cabin");
                                    mt05.try_hit_timer = 0.8f;
                                }
                            }
                        }
                    }
                }

                // Timeout for every mode. For to_point it runs after the cabin test, so a landing
                // hit is applied before this explosion in the same frame.
                if (life < 0)
                {
                    bang();
                }


                // Searched every live frame. bang returns at once after the first hit, so several
                // targets in range cause one explosion.
                GameObject[] heroes_target = GameObject.FindGameObjectsWithTag("ene_target");
                foreach(GameObject he in heroes_target)
                {
                    // Radius 1.125 for normal bombs and 2.25 for megabombs.
                    if ((he.transform.position - transform.position).magnitude < hit_range * 0.75f)
                    {
                        bang();
                    }
                }
                //check medved hit
                if (_S.PL.Hero)
                {
                    // Skips the bike that quavevan.bbike returns for _S.PL.Hero when it is in
                    // excludes.
                    if (!quavevan.GO_in_list(excludes, quavevan.bbike(_S.PL.Hero)))
                    {
                        if (!_S.PL.Hero_bike.god && !_S.PL.Hero_bike.crashed())
                        {
                            if ((quavevan.bbike(_S.PL.Hero).transform.position - transform.position).magnitude < hit_range * 0.75f && !_S.PL.Hero_bike.crashed())
                            {
                                GameObject enemy = _S.PL.HeroBikeT.gameObject;
                                _S.PL.Hero_biker.burning = 1;
                                // While hero_lifes has entries or the cooldown runs, the hit costs
                                // a life only when god_culldown is not running. A new cooldown is
                                // 1; a running one is clamped into 0.3 to 1, so 0.1 becomes 0.3
                                // and 0.8 stays.
                                if (_S.PL.hero_lifes.Count > 0 || _S.PL.Hero_bike.god_culldown > 0)
                                {
                                    if (_S.PL.Hero_bike.god_culldown <= 0) _S.PL.destroy_life();
                                    if (_S.PL.Hero_bike.god_culldown > 0) _S.PL.Hero_bike.god_culldown = Mathf.Clamp(_S.PL.Hero_bike.god_culldown, 0.3f, 1f);
                                    else _S.PL.Hero_bike.god_culldown = 1f;
                                }
                                else
                                {
                                    // Crash push: the offset from bomb to bike, with x weighted
                                    // 0.1 and y 0.25, normalized and doubled, plus 0.9 of
                                    // bike_velocity. An offset (4, 0, 1) gives (0.4, 0, 1), about
                                    // (0.37, 0, 0.93), so (0.74, 0, 1.86) before the velocity
                                    // term.
                                    _S.PL.Hero_bike.crash(new Vector3((enemy.transform.position.x - transform.position.x) * 0.1f, (enemy.transform.position.y - transform.position.y) * 0.25f, enemy.transform.position.z - transform.position.z).normalized * 2f + enemy.GetComponent<bike>().bike_velocity * 0.9f);
                                }
                                // Explodes here without bang: no duel check, excludes not passed
                                // on, and the flag is true where bang passes false.
                                check_obstacles();
                                _S.POOL.add_bang(transform.position, true, megabomb);
                                check_megabomb();
                                banged = 0.01f;
                            }
                        }
                    }
                }
                //check op_hero hit
                if (_S.LVLS.current_mission)
                {
                    mt08_duel mt08 = _S.LVLS.current_mission.GetComponent<mt08_duel>();
                    if (mt08)
                    {
                        // banged == 0 skips bombs that already went off earlier in this frame.
                        if (mt08.opponent && banged == 0)
                        {
                            if (!quavevan.GO_in_list(excludes, quavevan.bbike(mt08.opponent)))
                            {
                                // The duel hit box stretches 1.66 of hit_range across z and covers
                                // the bomb's x only while the opponent is up to hit_range behind
                                // it. This differs from the radius test in check_duel_opponent,
                                // which a bomb that has exploded this frame has already had.
                                if (Mathf.Abs(mt08.opponent.transform.position.z - transform.position.z) < hit_range * 1.66f & mt08.opponent.transform.position.x < transform.position.x & mt08.opponent.transform.position.x + hit_range > transform.position.x)
                                {
                                    // Same effects as check_duel_opponent, but with the box test
                                    // above and without going through bang.
                                    mt08.cur_life--;
                                    _S.AU.play_rnd(_S.AU.SPECIAL.kill_skelet);
                                    if (megabomb & mt08.cur_life > 0) mt08.cur_life--;
                                    _S.POOL.add_minus_heart(mt08.opponent.transform.position);
                                    mt08.opponent.GetComponent<biker>().burning = 1;
                                    mt08.combat_hit_culldown = 1;
                                    GameObject enemy = quavevan.bbike(mt08.opponent);
                                    // Set on every hit, fatal or not.
                                    enemy.GetComponent<bike>().speed_UP = 1;
                                    if (mt08.cur_life < 1)
                                    {
                                        _S.NUI.slomo_timer = 1;
                                        _S.PC.prepare_shot("duel_hit_op");
                                        // god is cleared before crash is called on the opponent's
                                        // bike.
                                        enemy.GetComponent<bike>().god = false;
                                        enemy.GetComponent<bike>().crash(new Vector3((enemy.transform.position.x - transform.position.x) * 0.1f, (enemy.transform.position.y - transform.position.y) * 0.25f, enemy.transform.position.z - transform.position.z).normalized * 2f + enemy.GetComponent<bike>().bike_velocity * 0.9f);
                                        _S.PL.switch_biker_AI(enemy, false);
                                        quavevan.add_cur_score("kill_combat");
                                    }
                                    else
                                    {
                                        quavevan.add_cur_score("hit_combat");
                                    }
                                    check_obstacles();
                                    _S.POOL.add_bang(transform.position, true, megabomb);
                                    check_megabomb();
                                    banged = 0.01f;
                                }
                            }
                        }
                    }
                    //train hit
                    mt05_train mt05 = _S.LVLS.current_mission.GetComponent<mt05_train>();
                    if (mt05)
                    {
                        bool hit_over = false;
                        int t_from = -1;
                        // When child 11 of the lead content is active, the lead part turns
                        // directed bombs aside, and t_from = 0 drops it from the loop below.
                        if (mt05.Train[0].GetComponent<mt05_base>().content.transform.GetChild(11).gameObject.active)
                        {
                            t_from = 0;
                            // Box centred 0.89 ahead of the lead part: 0.7 part_length in x and
                            // 0.5 in z. It applies to directed bombs only.
                            if (Mathf.Abs(mt05.Train[0].transform.position.x + 0.89f - transform.position.x) < mt05.part_length * 0.7f & Mathf.Abs(mt05.Train[0].transform.position.z - transform.position.z) < mt05.part_length * 0.5f & BOMBtype == _Btype.directed)
                            {
                                _S.AU.play_rnd(_S.AU.FX.ricochet);
                                hit_over = true;
                                // When the lead part is more than 1 behind _S.PL.Hero in x, the
                                // bomb becomes a 1 s to_point lob that lands 5 ahead and 2 above
                                // it, and the train's speed halves.
                                if (mt05.Train[0].transform.position.x+1 < _S.PL.Hero.transform.position.x)
                                {
                                    BOMBtype = _Btype.to_point;
                                    life = 1;
                                    droped_from = transform.position;
                                    direct = mt05.Train[0].transform.position + new Vector3(5, 2, 0);
                                    _S.POOL.add_hit_obstacle(transform.position);
                                    mt05.Train[0].GetComponent<mt05_base>().speed *= 0.5f;
                                }
                                else
                                {
                                    // Otherwise it bounces: z direction mirrored, life 0.3 so the
                                    // timeout sets it off shortly after.
                                    life = 0.3f;
                                    direct = new Vector3(direct.x, direct.y, -direct.z);
                                    // The factor 1000 saturates the clamp for any z gap past
                                    // 0.0018, so the bomb snaps 1.8 to the side it was on; a gap
                                    // of 0.3 gives 300, then 1.8.
                                    transform.position = new Vector3(transform.position.x, transform.position.y, mt05.Train[0].transform.position.z+Mathf.Clamp((transform.position.z - mt05.Train[0].transform.position.z)*1000,-1.8f, 1.8f));
                                    _S.POOL.add_hit_obstacle(transform.position);
                                }

                            }
                        }
                        // Walks from the last part down to t_from + 1, so index 0 is included only
                        // when it did not deflect.
                        if(!hit_over)
                            for (int t = mt05.Train.Length - 1; t > t_from; t--)
                            {
                                // Hit box of half part_length in x and z around each part not in
                                // excludes; the loop keeps going, and bang returns early on later
                                // hits.
                                if (Mathf.Abs(mt05.Train[t].transform.position.x - transform.position.x) < mt05.part_length * 0.5f & Mathf.Abs(mt05.Train[t].transform.position.z - transform.position.z) < mt05.part_length * 0.5f && !quavevan.GO_in_list(excludes, mt05.Train[t]))
                                {
                                    bang();
                                    GameObject part = mt05.Train[t].GetComponent<mt05_base>().content;
                                    // Instantiate adds "(Clone)" to names, so it is stripped
                                    // before matching. Each part's effect applies only while its
                                    // child 1 is active.
                                    if (part.name.Replace("(Clone)", string.Empty) == "part_cabin" && part.transform.GetChild(1).gameObject.active)
                                    {
                                        mt05.cur_life--;
                                        if (megabomb & mt05.cur_life>0) mt05.cur_life--;
                                        mt05.Train[0].GetComponent<mt05_base>().speed *= 0.5f;
                                        _S.POOL.add_bang(mt05.Train[0].transform.position + new Vector3(2, 1.5f, 1.5f), true, megabomb);
                                        check_megabomb();
                                        mt05.eyeshock = 1;
                                        if (mt05.cur_life < 1)
                                        {
                                            //complete
                                            _S.NUI.slomo_timer = 1;
                                            mt05.Train[0].GetComponent<mt05_base>().content.transform.GetChild(1).GetComponent<MeshRenderer>().enabled = false;
                                            mt05.eyes_off(true);
                                            _S.POOL.add_bang(mt05.Train[0].transform.position + new Vector3(2, 1.5f, -1.5f), true, megabomb);
                                            _S.POOL.add_skeleton_bones(mt05.Train[0].transform.position + new Vector3(2, 1.5f, 0f), 10);
                                            quavevan.add_cur_score("bang_train_cabin");
                                        }
                                        else
                                        {
                                            mt05.try_hit_timer = 0.8f;
                                            quavevan.add_cur_score("hit_train_cabin");
                                        }
                                    }
                                    if (part.name.Replace("(Clone)", string.Empty) == "part_gaz" && part.transform.GetChild(1).gameObject.active)
                                    {
                                        // The gas part gets to_bang = 0.5.
                                        part.GetComponent<mt05_gaz>().to_bang = 0.5f;
                                    }
                                    // Prison parts also need more than 3 children; child 1 is
                                    // hidden and the hostage at child 2 is set to jump from its
                                    // current position.
                                    if (part.name.Replace("(Clone)", string.Empty) == "part_prison" && part.transform.GetChild(1).gameObject.active && part.transform.childCount>3)
                                    {
                                        List<string> girl_messages = new List<string>();
                                        girl_messages.Add("kiwi_mt05_kill_girl");
                                        _S.NUI.call_plane_girl(girl_messages, NUI_menu._plane_girl_mode.online_short, NUI_kiwi._Atype.shock);
                                        part.transform.GetChild(1).gameObject.active = false;
                                        mt05_hostage hos = part.transform.GetChild(2).GetComponent<mt05_hostage>();
                                        hos.jump = 2.01f;
                                        hos.jump_from = part.transform.GetChild(2).position;
                                        _S.POOL.add_bang(part.transform.position + new Vector3(0, 1.5f, 0), true, megabomb);
                                        check_megabomb();
                                    }
                                    // Hides child 1 and adds four bangs at x and z ±1 around the
                                    // part.
                                    if (part.name.Replace("(Clone)", string.Empty) == "part_container" && part.transform.GetChild(1).gameObject.active)
                                    {
                                        quavevan.add_cur_score("bang_train_container");
                                        part.transform.GetChild(1).gameObject.active = false;
                                        check_megabomb();
                                        _S.POOL.add_bang(part.transform.position + new Vector3(-1, 1.5f, -1), true, megabomb);
                                        _S.POOL.add_bang(part.transform.position + new Vector3(1, 1.5f, -1), true, megabomb);
                                        _S.POOL.add_bang(part.transform.position + new Vector3(-1, 1.5f, 1), true, megabomb);
                                        _S.POOL.add_bang(part.transform.position + new Vector3(1, 1.5f, 1), true, megabomb);
                                    }
                                    // Adds a skull to _S.PL.cur_stat along with bang, bones and
                                    // score.
                                    if (part.name.Replace("(Clone)", string.Empty) == "part_tower" && part.transform.GetChild(1).gameObject.active)
                                    {
                                        part.transform.GetChild(1).gameObject.active = false;
                                        _S.PL.cur_stat.skulls++;
                                        check_megabomb();
                                        _S.POOL.add_bang(mt05.Train[t].transform.position + new Vector3(0, 2.5f, 0), true, megabomb);
                                        _S.POOL.add_skeleton_bones(mt05.Train[t].transform.position + new Vector3(0, 2.5f, 0), 10);
                                        quavevan.add_cur_score("bang_train_tower");
                                    }
                                }
                            }
                    }
                    mt09_general_skeleton mt09 = _S.LVLS.current_mission.GetComponent<mt09_general_skeleton>();
                    if (mt09)
                    {
                        // Tests both steps of _S.POOL.general. The loop does not stop after a hit,
                        // so step 1 can still hit in the same frame while lives remain.
                        for (int s = 0; s < 2; s++)
                            if (mt09.gen_cur_lifes > 0)
                            {

                                // Sphere test around the step's root: radius 0.99 for normal
                                // bombs, 1.98 for megabombs.
                                if ((_S.POOL.general.step[s].root.transform.position - transform.position).magnitude < hit_range * 0.66f)
                                {
                                    mt09.gen_cur_lifes--;
                                    if (megabomb & mt09.gen_cur_lifes > 0) mt09.gen_cur_lifes--;
                                    if (mt09.gen_cur_lifes > 0)
                                    {
                                        _S.AU.play(_S.AU.KING.laught);
                                    }
                                    else
                                    {
                                        _S.AU.play(_S.AU.KING.angry);
                                    }
                                    if (mt09.gen_cur_lifes < 1) _S.NUI.slomo_timer = 1;
                                    _S.POOL.general.pain = 1;
                                    quavevan.add_cur_score("hit_general");
                                    bang();
                                }
                                else
                                if (Mathf.Abs(_S.POOL.general.step[s].GO.transform.position.y + 0.5f - transform.position.y) < hit_range * 0.5f & Mathf.Abs(_S.POOL.general.step[s].GO.transform.position.z - transform.position.z) < hit_range * 0.46f & Mathf.Abs(_S.POOL.general.step[s].GO.transform.position.x + 0.36f - transform.position.x) < hit_range * 1.2f)
                                {
                                    mt09.gen_cur_lifes--;
                                    if (megabomb & mt09.gen_cur_lifes > 0) mt09.gen_cur_lifes--;
                                    if (mt09.gen_cur_lifes > 0)
                                    {
                                        _S.AU.play(_S.AU.KING.laught);
                                    }
                                    else
                                    {
                                        _S.AU.play(_S.AU.KING.angry);
                                    }
                                    if (mt09.gen_cur_lifes < 1) _S.NUI.slomo_timer = 1;
                                    _S.POOL.general.pain = 1;
                                    quavevan.add_cur_score("hit_general");
                                    bang();
                                }
                            }
                    }
                    
                    mt07_lava mt07 = _S.LVLS.current_mission.GetComponent<mt07_lava>();
                    if (mt07)
                    {
                        // Fires once the bomb is more than 2 units past the lava object toward
                        // lower x.
                        if (transform.position.x < _S.POOL.lava_mission_lavaGO.transform.position.x - 2)
                        {
                            mt07.hold_affect = 1;
                            foreach (Transform sphere in _S.POOL.lava_mission_lavaGO.transform)
                            {
                                // Pushes each sphere by -Clamp(10 - |dz|, 0, 10) * 0.2 * hit_range
                                // * 0.66. With hit_range 1.5: dz 0 gives -1.98, dz 5 gives -0.99,
                                // and dz 10 or more gives 0.
                                sphere.GetComponent<mt07_lavaGO>().hold_affect = -Mathf.Clamp(10-Mathf.Abs(transform.position.z - sphere.position.z),0,10) * 0.2f* hit_range * 0.66f;
                            }
                            quavevan.add_cur_score("bang_lava");
                            bang();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Radius version of the duel hit, called only from bang; bang's guard keeps it to one call per
    /// bomb. Wall crashing follows in bang, not here.
    /// </summary>
    void check_duel_opponent()
    {
        if (_S.LVLS.current_mission)
        {
            mt08_duel mt08 = _S.LVLS.current_mission.GetComponent<mt08_duel>();
            if (mt08)
            {
                if (mt08.opponent)
                {
                    if (!quavevan.GO_in_list(excludes, quavevan.bbike(mt08.opponent)))
                    {
                        // Uses the full hit_range as the radius: 1.5, or 3 for megabombs.
                        if ((mt08.opponent.transform.position - transform.position).magnitude < hit_range)
                        {
                            mt08.cur_life--;
                            _S.AU.play_rnd(_S.AU.SPECIAL.kill_skelet);
                            if (megabomb & mt08.cur_life > 0) mt08.cur_life--;
                            _S.POOL.add_minus_heart(mt08.opponent.transform.position);
                            mt08.opponent.GetComponent<biker>().burning = 1;
                            mt08.combat_hit_culldown = 1;
                            GameObject enemy = quavevan.bbike(mt08.opponent);
                            enemy.GetComponent<bike>().speed_UP = 1;
                            if (mt08.cur_life < 1)
                            {
                                _S.NUI.slomo_timer = 1;
                                _S.PC.prepare_shot("duel_hit_op");
                                enemy.GetComponent<bike>().god = false;
                                enemy.GetComponent<bike>().crash(new Vector3((enemy.transform.position.x - transform.position.x) * 0.1f, (enemy.transform.position.y - transform.position.y) * 0.25f, enemy.transform.position.z - transform.position.z).normalized * 2f + enemy.GetComponent<bike>().bike_velocity * 0.9f);
                                _S.PL.switch_biker_AI(enemy, false);
                                quavevan.add_cur_score("kill_combat");
                            }
                            else
                            {
                                quavevan.add_cur_score("hit_combat");
                            }
                            _S.POOL.add_bang(transform.position, true, megabomb);
                            check_megabomb();
                            banged = 0.01f;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Radius is hit_range * 2.33: about 3.5 for normal bombs and 7 for megabombs. Walls of
    /// _S.POOL.walls in range get their walls_crash enabled after the pooled crash call.
    /// </summary>
    void check_obstacles()
    {
        if (!check_obst)
        {
            check_obst = true;
            _S.POOL.crash_walls_point(transform.position, hit_range * 2.33f);
            foreach (Transform wall in _S.POOL.walls)
            {
                if ((transform.position - wall.position).magnitude < hit_range * 2.33f)
                {
                    wall.GetComponent<walls_crash>().enabled = true;
                }
            }
        }
    }



    /// <summary>
    /// No guard of its own, so a bomb that hits several things may show megabang and set the shake
    /// phase more than once.
    /// </summary>
    void check_megabomb()
    {
        if (megabomb) {
            megabang.active = true;
            _S.cam_root_s.shake.phase = 1;
        }
    }

    /// <summary>
    /// Order matters: the megabomb effect and the duel and wall checks run first, then the pooled
    /// explosion is spawned and given the same exclude list. banged is set last so the bomb starts
    /// its hide-and-disable countdown. A bomb that has already exploded does not explode again.
    /// </summary>
    public void bang()
    {
        if (banged > 0) return;
        check_megabomb();
        check_duel_opponent();
        check_obstacles();
        GameObject bang = _S.POOL.add_bang(transform.position, false,megabomb);
        // Same list object, not a copy, so the explosion skips what the bomb skipped.
        bang.GetComponent<bang>().excludes = excludes;
		banged = 0.01f;
    }
}
