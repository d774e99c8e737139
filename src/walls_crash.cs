/*
 * Animates a wall breaking. crash_this, or a crash value of 1, turns on the particle child, tints
 * it, disables the collider and pins the reflection child's position. Update then flattens the
 * wall as crash falls at three per second, and below -2 it deactivates the wall and resets crash
 * to 1.
 */
using UnityEngine;

public class walls_crash : MonoBehaviour {
	private MeshRenderer MR;
	private ParticleSystem PS;
	private MeshCollider MC;
	internal float crash = 1;
	private Vector3 refl_pos;

	void Start() {
		if (!PS) {
			PS = transform.GetChild(0).GetComponent<ParticleSystem>();
			MC = GetComponent<MeshCollider>();
		} 
	}

	private void OnEnable() {
		// The sound plays only while the shared wall_crash_cull_down is zero, and this sets it to
		// 1.
		if (_S.AU && _S.AU.wall_crash_cull_down == 0) {
			if(_S.PL.Hero_bike.speed_UP > 0 && _S.PL.Hero_bike.culldown_color.r > 3 && _S.LVLS && _S.LVLS.current_mission && _S.LVLS.current_mission.GetComponent<mt06_bonus>()){
				_S.AU.play_speed(_S.AU.FX.wall_flame,1+_S.LVLS.current_mission.GetComponent<mt06_bonus>().cur_wall*0.1f);
			}
			else {
				_S.AU.play_rnd(_S.AU.FX.wall_crash);
			}
			_S.AU.wall_crash_cull_down = 1;
		}
	}

	public void crash_this(float CR) {
		if (!PS) {
			PS = transform.GetChild(0).GetComponent<ParticleSystem>();
			MC = GetComponent<MeshCollider>();
		}

		crash = CR;
		transform.GetChild(0).gameObject.active = true;
		if (_S.LVLS.fire_walls_float < 0.25f) {
			// When fire_walls_float is below 0.25 the particles take the wall material's tint;
			// otherwise they use a fixed orange.
			PS.startColor = _S.LVLS.walls_material.GetColor("_TintColor");
		} else {
			PS.startColor = new Color(1,0.3f,0);
		}
		MC.enabled = false;
		refl_pos = transform.GetChild(1).position;
	} 

	private void Update() {
		if (crash == 1) {
			transform.GetChild(0).gameObject.active = true;
			PS.startColor = _S.LVLS.walls_material.GetColor("_TintColor");
			MC.enabled = false;
			refl_pos = transform.GetChild(1).position;
		}
		transform.localScale = new Vector3(5,quavevan.Sinerp(0.01f,1,crash)*5.25f,5);
		transform.GetChild(1).position = refl_pos;
		crash = crash - Time.deltaTime*3;
		if (crash < 0) {
			
			transform.localScale = new Vector3(0.01f,0.01f,0.01f);
		} 
		// Below 0 the wall sits at near-zero scale, and falling from 1 to -2 takes one second.
		if (crash < -2) {
			crash = 1;
			gameObject.active = false;
		} 
	} 
} 
