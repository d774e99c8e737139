/*
 * Places a tree with random turn and scale that swings when a bike runs into it and harms that
 * bike. swing decays from 1 to 0 over two seconds, and new hits are accepted once it drops below
 * 0.5. old_bike keeps the same bike from being hit twice in a row.
 */
using UnityEngine;

public class obst_tree : MonoBehaviour {
	public AnimationCurve AC;
	public Transform root;
	public Transform mesh;
	public Transform shadow;

	private float swing;
	private GameObject old_bike;
	private int hide_wall_timer;

	private float radius = 1.25f;
	
	void OnEnable() {
		// Yaw snaps to one of four quarter turns with up to 5 degrees of jitter. Radius follows
		// scale, so a scale of 1.1 gives 1.21.
		transform.eulerAngles = new Vector3(270,Random.Range(0,4)*90 + Random.Range(-5.0f,5.0f),0);
		float sc = Random.Range(0.85f,1.15f);
		transform.localScale = new Vector3(sc,sc,sc);
		radius = sc * 1.1f;
		shadow.transform.position = transform.position + new Vector3(0,0.075f,0);
		swing = 0;
		old_bike = null;
		hide_wall_timer = 2;
	}

	void Update() {
		if (hide_wall_timer > 0) {
			hide_wall_timer--;
			if (hide_wall_timer == 0) {
				_S.POOL.hide_walls_point(transform.position, 2);
			} 
        } 

		if (transform.position.x < _S.cam_root.transform.position.x - 15) {
			gameObject.active = false;
		} 

		if (swing < 0.5f) {
			GameObject[] b_s = GameObject.FindGameObjectsWithTag("bike");
			foreach(GameObject b_ in b_s) {
				bike b = b_.GetComponent<bike>();
				if (!b.crashed()) {
					if (old_bike != b_) {
						if (((b_.transform.position - transform.position).magnitude < radius)) {
							start_swing(b.cur_movement_angle);
							_S.AU.play_rnd(_S.AU.SPECIAL.hit_wood);
							old_bike = b_;
							_S.POOL.add_hit_obstacle(b_.transform.position + new Vector3(0,0.5f,0));
							if (_S.PL.HeroBikeT && _S.PL.HeroBikeT.gameObject == b_) {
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
							}
							else if (!b.god) {
								b.crash(b.bike_velocity);
							}
						} 
					} 
				} 
			} 
		} 
		if (swing > 0) {
			// Swing drops 0.5 per second, and AC maps the remaining swing to the root's yaw.
			swing = Mathf.Clamp01(swing - Time.deltaTime*0.5f);
			root.localEulerAngles = new Vector3(0,AC.Evaluate(swing),0);
		} 
	} 

	/// <summary>
	/// Turns the object to the bike's movement angle while mesh and shadow are unparented. They
	/// keep their world pose and only the swing axis aligns with the impact. Root is then reset and
	/// both are reattached.
	/// </summary>
	private void start_swing(float ang) {
		swing = 1;
		root.localEulerAngles = new Vector3();
		mesh.parent = null;
		shadow.parent = null;
		transform.eulerAngles = new Vector3(270,ang,0);
		root.localEulerAngles = new Vector3();
		mesh.parent = root;
		shadow.parent = transform;
	} 
} 
