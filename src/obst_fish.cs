/*
 * Plays a fish that swims toward this point once the hero bike is within 15 units on x, then leaps
 * out and crashes bikes it touches. phase is the shared timeline: from 0 to 1 the fish swims at a
 * rate scaled by level speed, and from 1 to 2 it jumps in real seconds before the object
 * deactivates. Once phase is positive, the animation keeps running wherever the hero is.
 */
using UnityEngine;

public class obst_fish : MonoBehaviour {
	public Transform shadow;
	
	public Transform fish_jump_root;
	public Transform fish_jump;
	public Transform fish_jump_jaw;
	public AnimationCurve fish_jump_pos;
	public AnimationCurve fish_jump_ang;
	public AnimationCurve fish_jump_jaw_ang;
	
	public AnimationCurve fish_swim_pos;
	public Transform fish_swim;
	public Transform fish_swim_tail;
	
	private bool hit;
	private float phase;
	private float spin_power = 1;
	private float radius = 1.0f;

	private void OnEnable() {
		phase = 0;
		fish_swim.gameObject.active = false;
		fish_jump.gameObject.active = false;
		fish_jump.localEulerAngles = new Vector3(0,270+Random.Range(-80.0f,80.0f),180);
		spin_power = Random.Range(2.0f,5.0f);
		hit = false;
		shadow.localScale = new Vector3();
	} 

	private void Update() {
		// && binds tighter than ||, so this reads as (hero present and near) or phase > 0.
		if (_S.PL && _S.PL.HeroBikeT && _S.PL.HeroBikeT.position.x > transform.position.x -15 || phase > 0) {
			if (phase < 1) {
				float old_time = phase;
				// At a level speed of 7 the swim lasts 1/0.6, about 1.7 seconds, and faster levels
				// shorten it.
				phase += Time.deltaTime*0.6f*(_S.LVLS.cur_lvl_speed/7.0f);
				fish_swim.gameObject.active = true;
				// The x offset comes from fish_swim_pos and the z offset from a sine that reaches
				// 0 at phase 1, so the fish weaves in onto the spot.
				fish_swim.position = transform.position - new Vector3(fish_swim_pos.Evaluate(phase),0,Mathf.Sin(phase*5-5));
				fish_swim_tail.localEulerAngles = new Vector3(0,0,Mathf.Sin(phase*30)*40);
				fish_swim.localEulerAngles = new Vector3(0,Mathf.Sin(phase*5)*-15,Mathf.Clamp01(1-fish_swim_pos.Evaluate(phase)*0.4f)*80);
				// The old and new phase must bracket 0.975, so the splash and wall crash fire on a
				// single frame.
				if (phase >= 0.975f & old_time <= 0.975f) {
					_S.POOL.add_splash(new Vector3(transform.position.x,-0.25f,transform.position.z));
					_S.POOL.crash_walls_point(transform.position, 2);
				} 
			} else {
				// A bike can be hit only once per jump and only until phase 1.8, with distance
				// measured in xz from the jump root.
				if (!hit & phase <= 1.8f) {
					GameObject[] b_s = GameObject.FindGameObjectsWithTag("bike");
					foreach(GameObject b_ in b_s) {
						bike b = b_.GetComponent<bike>();
						if (!b.crashed()) {
							if (new Vector2(b_.transform.position.x - fish_jump_root.position.x, b_.transform.position.z - fish_jump_root.position.z).magnitude < radius) {
								hit = true;
								_S.POOL.add_hit_obstacle(b_.transform.position + new Vector3(0,0.5f,0));
								if (_S.PL.HeroBikeT && _S.PL.HeroBikeT.gameObject == b_) {
										// Uses the same life and god_culldown handling as
										// obst_basket.
										if (_S.PL.hero_lifes.Count > 0 || _S.PL.Hero_bike.god_culldown > 0) {
											if (_S.PL.Hero_bike.god_culldown <= 0) {
												_S.PL.destroy_life();
												_S.POOL.add_hit_obstacle(_S.PL.HeroBikeT.position + new Vector3(0.2f,0.5f,0));
											}
											if (_S.PL.Hero_bike.god_culldown > 0) {
												_S.PL.Hero_bike.god_culldown = Mathf.Clamp(_S.PL.Hero_bike.god_culldown,0.3f,1);
											} else {
												_S.PL.Hero_bike.god_culldown = 1;
											}
										} else {
											_S.PL.Hero_bike.crash(_S.PL.Hero_bike.bike_velocity);
										} 
								} else if (!b.god) {
									b.crash(b.bike_velocity);
								}
							} 
						} 
					} 
				} 

				float old_time = phase;
				phase += Time.deltaTime;
				if (phase >= 1.2f & old_time <= 1.2f) {
					_S.AU.play_rnd(_S.AU.SPECIAL.fish);
				} 

				if (!fish_jump.gameObject.active) {
					fish_swim.gameObject.active = false;
					fish_jump.gameObject.active = true;
				}
				// The jump curves are sampled at phase minus 1, which runs from 0 to 1 over the
				// jump, while the root moves forward one unit in x.
				fish_jump_root.position = transform.position + new Vector3(phase-1,fish_jump_pos.Evaluate(phase-1)*0.75f,0);
				fish_jump_root.localEulerAngles = new Vector3(0,0,fish_jump_ang.Evaluate(phase-1));
				fish_jump_jaw.localEulerAngles = new Vector3(fish_jump_jaw_ang.Evaluate(phase-1),0,0);
				if (phase >= 1.9f & old_time <= 1.9f) {
					_S.POOL.add_splash(new Vector3(fish_jump_root.position.x,-0.25f,fish_jump_root.position.z));
				} 
				if (phase > 2) {
					gameObject.active = false;
				} 
				// The shadow grows with jump height, clamped to 0..1 and tripled, and stays on the
				// ground under the fish.
				float sc = Mathf.Clamp01(fish_jump_pos.Evaluate(phase-1));
				shadow.localScale = new Vector3(sc,sc,sc)*3;
				shadow.transform.position = new Vector3(fish_jump_root.transform.position.x,0,fish_jump_root.transform.position.z);
			} 
		} 
	}
} 
