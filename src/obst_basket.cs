/*
 * Runs a roadside obstacle: a bike that comes within radius knocks the basket flying along its
 * heading, and a landing inside the water border raises a sand tower that crashes the next bike to
 * touch it. hit is the shared timeline: 0 while waiting, 0 to 1 for the basket's flight and 1 to 2
 * while the tower grows. break_tower above 0 times the collapse. OnEnable resets every part, so
 * each activation starts in the waiting state.
 */
using UnityEngine;

public class obst_basket : MonoBehaviour {
	public AnimationCurve basket_y;
	public AnimationCurve tower_sc_X;
	public AnimationCurve tower_sc_Y;
	public Transform basket;
	public Transform sand_tower;
	public Transform crash;

	public float break_tower;
	private float hit;
	private float zangle;
	private float xturn;
	private float yturn;
	private int hide_wall_timer;

	private float radius = 1.0f;
	private Vector3 B_velos = new Vector3();

	private void OnEnable() {
		// Update decrements this once per frame, so hide_walls_point runs on the second Update
		// after enabling.
		hide_wall_timer = 2;
		basket.gameObject.active = true;
		basket.localPosition = new Vector3(0,0,0.316f);
		xturn = Random.Range(0,300);
		yturn = Random.Range(0,300);
		zangle = Random.Range(0,360);
		basket.localEulerAngles = new Vector3(0,0,zangle);
		sand_tower.gameObject.active = false;
		hit = 0;

		break_tower = 0;
		crash.gameObject.active = false;
	}

	private void Update() {
		if (hide_wall_timer > 0) {
			hide_wall_timer--;
			if (hide_wall_timer == 0) {
				_S.POOL.hide_walls_point(transform.position, 2);
			} 
        } 

		if (hit == 0) {
			// The obstacle switches off once it is more than 15 units behind the camera root on x.
			if (transform.position.x < _S.cam_root.transform.position.x - 15) {
				gameObject.active = false;
			} 
			GameObject[] b_s = GameObject.FindGameObjectsWithTag("bike");
			foreach(GameObject b_ in b_s) {
				bike b = b_.GetComponent<bike>();
				if (!b.crashed()) {
					if (((b_.transform.position - transform.position).magnitude < radius)) {
						_S.AU.play_rnd(_S.AU.SPECIAL.sand_backet);
						_S.POOL.add_hit_obstacle(transform.position + new Vector3(0,0.5f,0));
						// The bike's movement angle plus 90 degrees becomes the flight direction
						// in hit_basket.
						hit_basket(b.cur_movement_angle + 90);
					} 
				} 
			} 
		} else {
			if (hit < 1) {
				// Horizontal position integrates B_velos, height is read straight from basket_y at
				// hit, and the spin grows with hit times the random turn rates.
				basket.position = new Vector3(basket.position.x + B_velos.x*Time.deltaTime,basket_y.Evaluate(hit),basket.position.z + B_velos.z*Time.deltaTime);
				basket.localEulerAngles = new Vector3(Mathf.Repeat(hit*xturn,360), Mathf.Repeat(hit*yturn,360) ,zangle);
				// At two per second the flight from 0.01 to 1 lasts about half a second.
				hit += Time.deltaTime*2;
			}
			// The tower grows while hit is between 1 and 2, at four per second, so for about a
			// quarter of a second.
			if (hit > 1 & hit < 2 & break_tower == 0) {
				if (!sand_tower.gameObject.active) {
					_S.POOL.add_hit_obstacle(basket.position);
					// A tower rises only when the landing z is within water_border_new of 0.5; any
					// other landing deactivates the obstacle.
					if (Mathf.Abs(basket.position.z - 0.5f ) < _S.LVLS.water_border_new) {
						_S.AU.play_rnd(_S.AU.SPECIAL.sand_castle);
						_S.POOL.crash_walls_point(basket.position, 2);
						_S.POOL.crash_ene_point(basket.position, 2);
						sand_tower.gameObject.active = true;
						sand_tower.position = basket.position - new Vector3(0,0.3f,0);
						sand_tower.localEulerAngles = new Vector3(Random.Range(-10.0f,10.0f),Random.Range(-10.0f,10.0f),Random.Range(0,360));
						// The basket is moved 50 units down instead of being deactivated.
						basket.position = basket.position - new Vector3(0,50,0);
						quavevan.add_cur_score("sand_tower");
					} else {
						gameObject.active = false;
					}

				} 
				// tower_sc_X sets both X and Y scale and tower_sc_Y sets Z, sampled at hit minus
				// 1, which is growth progress from 0 to 1.
				sand_tower.localScale = new Vector3(tower_sc_X.Evaluate(hit-1),tower_sc_X.Evaluate(hit-1),tower_sc_Y.Evaluate(hit-1));
				hit += Time.deltaTime*4;
			} 
			// Tower contact is tested once the tower stands; break_tower being 0 limits
			// it to one collapse.
			if (hit > 1 & break_tower == 0) {
				if (sand_tower.position.x < _S.cam_root.transform.position.x - 15) {
					gameObject.active = false;
				} 
				GameObject[] b_s = GameObject.FindGameObjectsWithTag("bike");
				foreach(GameObject b_ in b_s) {
					bike b = b_.GetComponent<bike>();
					if (!b.crashed()) {
						if (((b_.transform.position - sand_tower.position).magnitude < radius*1.5f)) {
							if (_S.PL.HeroBikeT && _S.PL.HeroBikeT.gameObject == b_) {
								// With lives left or a running god_culldown the hero survives: a
								// life is lost only when there is no cooldown, and the cooldown is
								// then set to 1 or clamped into 0.3..1. With neither, the hero
								// bike crashes.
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
							_S.POOL.add_hit_obstacle(sand_tower.position + new Vector3(0,0.5f,0));
							crash.position = new Vector3(sand_tower.position.x,0.6f,sand_tower.position.z);
							// A small positive value starts the collapse timer and stops further
							// contact tests.
							break_tower = 0.01f;
							crash.gameObject.active = true;
						} 
					} 
				} 
			} 
			if (break_tower > 0) {
				break_tower += Time.deltaTime;
				if (break_tower >= 1) {
					gameObject.active = false;
				} 
				// The tower shrinks to zero by break_tower 0.5, so at 0.3 the scale is 0.4, and
				// the obstacle deactivates at 1.
				float sc = Mathf.Clamp01(1-break_tower*2);
				sand_tower.localScale = new Vector3(sc,sc,sc);
			} 
		} 
	} 

	private void hit_basket(float ang) {
		hit = 0.01f;
		// Gives a speed of 15 in the xz plane, with sine on x and cosine on z, so an angle of 0
		// moves along +z and 90 moves along +x. Setting hit to 0.01 leaves the waiting state.
		B_velos = new Vector3(Mathf.Sin(ang*Mathf.Deg2Rad),0,Mathf.Cos(ang*Mathf.Deg2Rad))*15;
	} 
} 
