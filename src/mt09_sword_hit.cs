/*
 * A strike effect that runs for about six seconds each time it is enabled. OnEnable tints or hides
 * its children, sets nearby walls crashing, and hits or crashes the hero in its lane. Update
 * animates the blade halves and the wave children, and LateUpdate pins main_wave in world space.
 */
using UnityEngine;

public class mt09_sword_hit : MonoBehaviour {

	float realLife = 0f;
	public Transform main_wave;	
	public Vector3 main_wave_wpos;	
	float wave_t = 5f;	
	public bool dirt_color = true;

	void OnEnable () {		
		if(main_wave) {
			main_wave.localPosition = new Vector3(17.57f, -0.3f, 0f);
			// The world position is stored so that LateUpdate can hold main_wave still while its
			// parent moves.
			main_wave_wpos = main_wave.transform.position;
		}
		if(dirt_color) {
			for(int i=2; i<5; ++i) {
				transform.GetChild(i).GetComponent<ParticleSystem>().startColor = _S.LVLS.zone_theme[_S.LVLS.cur_zone_Ground_Mat].dirt_color;
			}
		} else {
			transform.GetChild(3).gameObject.active = _S.cam_root_s.camera_ang != 180f;
		}
		realLife = 0f;
		wave_t = 5f;

		realLife = 0.01f;
		foreach(Transform w in _S.POOL.walls) {
			if(w.gameObject.active && Mathf.Abs(w.gameObject.transform.position.z - transform.position.z) < 2.5f) {
				w.gameObject.GetComponent<walls_crash>().enabled = true;
			}
		}

		if(_S.PL.Hero) {
			if(Mathf.Abs(_S.PL.HeroBikeT.position.z - transform.position.z) < 1.25f && !_S.PL.Hero_bike.crashed() && !_S.PL.Hero_bike.god) {

				if(_S.PL.hero_lifes.Count > 0 || _S.PL.Hero_bike.god_culldown > 0) {
					if(_S.PL.Hero_bike.god_culldown <= 0) {
						_S.PL.destroy_life();
						_S.POOL.add_hit_obstacle(_S.PL.HeroBikeT.position + new Vector3(0.2f, 0.5f, 0f));
					}

	       			if(_S.PL.Hero_bike.god_culldown>0) {
						_S.PL.Hero_bike.god_culldown = Mathf.Clamp(_S.PL.Hero_bike.god_culldown,0.3f,1f);
					} else {
						_S.PL.Hero_bike.god_culldown = 1f;
					}

					// side is the sign of -z, so the hero is moved one unit from the strike
					// towards z = 0; for example, a strike at z = 2 puts the hero at z = 1.
					float side = Mathf.Clamp(-transform.position.z*10000f,-1f,1f);
					_S.PL.HeroBikeT.position = new Vector3(_S.PL.HeroBikeT.position.x, _S.PL.HeroBikeT.position.y, transform.position.z + side);
					_S.PL.Hero_bike.drift_hold = 0f;
					_S.PL.Hero_bike.cur_movement_angle = side*(-25f);
					_S.PL.Hero_bike.movement_angle = side*45;
					_S.PL.Hero_bike.auto_drift = true;
				}else{
					// Without a spare life, the crash impulse adds 3.5 upward and 3.5 in z away
					// from the strike.
					Vector3 crashDir = new Vector3(0, 3.5f, 3.5f);
					if(_S.PL.Hero.transform.position.z < transform.position.z) {
						crashDir = new Vector3(0, 3.5f, -3.5f);
					}

					_S.PL.Hero_bike.crash(_S.PL.Hero_bike.bike_velocity + crashDir);
					_S.POOL.add_hit_obstacle(_S.PL.HeroBikeT.position + new Vector3(0.2f, 0.5f, 0f));
				}
			}
		}
	}

	void Update() {
		// realLife grows by 5 per second, so t reaches 1 after 0.2 seconds and the object
		// deactivates after about 6 seconds, when realLife passes 30.
		realLife += Time.deltaTime * 5f;

		float t = Mathf.Clamp01(realLife);

			for(int i=0; i<2; ++i) {
				float sw=t;
				if(i==0) {
					sw=-t;
				}
				transform.GetChild(i).localPosition = new Vector3(17.5f, 0, sw*4f);			
				// Blade height stays at 0.5 until t = 0.9 and shrinks to 0 at t = 1, while the two
				// halves move apart to z = ±4.
				transform.GetChild(i).localScale = new Vector3(28.5f, Mathf.Clamp(5f-t*5f, 0f, 0.5f), 1f);
			}

			if(!dirt_color) {
 				// wave_t counts down from 5 by one per second. The tint fades in the last second,
 				// and the texture offset slides from -0.35 to -1.5 as wave_t falls to 3.85.
 				wave_t = Mathf.Clamp(wave_t-Time.deltaTime,0f,6f);
				transform.GetChild(2).localScale = new Vector3(35,t*(1+Mathf.Sin(Time.time*2)*0.25f)*10f*Mathf.Clamp01(wave_t*0.8f),1);
				transform.GetChild(3).GetComponent<MeshRenderer>().material.SetColor("_TintColor",new Color(0.098f,0.262f,0.301f,Mathf.Clamp01(wave_t)*0.25f));
				transform.GetChild(4).GetComponent<MeshRenderer>().material.SetTextureOffset("_MainTex",new Vector2(0f,Mathf.Clamp(wave_t-5.35f,-1.5f,0f)));			
			}
		if(realLife > 30f) {
			realLife = 0f;
 			wave_t = 5f;
			this.gameObject.active = false;
		}
	}

	void LateUpdate() {		
		if(main_wave) {
			main_wave.position = main_wave_wpos;
		}
	}
}
