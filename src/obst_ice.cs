/*
 * Raises an ice block when the hero bike comes within 8 units on x, and once it is full height
 * shatters it into rigid-body pieces on bike contact. Update handles growth and contact, ice_crash
 * hands the pieces to physics, and LateUpdate copies each piece's transform to its reflection and
 * shrinks the pieces. crash is the shared timer: 0 while the block is intact, then counting up in
 * seconds until the object deactivates after 1.8.
 */
using UnityEngine;

public class obst_ice : MonoBehaviour {

	[System.Serializable]
	public class _prts{
		public GameObject GO;
		public Rigidbody RB;
		public Transform reflect;
		public Vector3 pos;
	}

	public Transform root;
	public _prts[] prts;
	public GameObject reflect;

	private float crash;
	private float grow;
	private float radius = 1.2f;

	private bool geted_pos;
	/// <summary>
	/// Stores each piece's local position only on the first call, so later enables put pieces back
	/// where they started rather than where physics left them.
	/// </summary>
	private void get_pos() {
		if (!geted_pos) {
			geted_pos = true;
			foreach(_prts p in prts) {
				p.pos = p.GO.transform.localPosition;
			}
		} 
	} 

	private void OnEnable() {
		get_pos();
		reflect.active = true;
		grow = 0;
		root.transform.localScale = new Vector3(1,0.4f,1);
		root.gameObject.active = false;
		transform.eulerAngles = new Vector3(0,Random.Range(0,360),0); // Random 

		crash = 0;
		foreach(_prts p in prts) {
			p.GO.active = true;
			p.reflect.gameObject.active = true;
			// Pieces stay kinematic until ice_crash, so physics does not move them while the block
			// is intact.
			p.RB.isKinematic = true;
			
			p.GO.transform.localPosition = p.pos;
			p.GO.transform.localEulerAngles = new Vector3(270,0,0);
			p.GO.transform.localScale = new Vector3(1,1,1);
			
			p.reflect.localPosition = p.GO.transform.localPosition + new Vector3(0,0.05f,0);
			p.reflect.localEulerAngles = p.GO.transform.localEulerAngles;
			p.reflect.localScale = p.GO.transform.localScale;
		}
	} 

	private void LateUpdate() {
		if (crash > 0) {
			crash += Time.deltaTime;
			foreach(_prts p in prts) {
				if (crash > 1) {
					// After one second the pieces shrink toward a floor of 0.2, so crash 1.5 gives
					// 0.5.
					float sc = 2-crash;
					sc = Mathf.Clamp(sc,0.2f,1);
					p.GO.transform.localScale = new Vector3(sc,sc,sc);
				} 
				// A piece that falls below y 0 is hidden together with its reflection.
				if(p.GO.transform.position.y > 0) {
					p.reflect.localPosition = p.GO.transform.localPosition;
					p.reflect.localEulerAngles = p.GO.transform.localEulerAngles;
					p.reflect.localScale = p.GO.transform.localScale;
					// After the piece's transform is copied, the reflection is shifted by the
					// camera's wiev_vec.
					p.reflect.position -= _S.cam_root_s.wiev_vec;
				} else {
					p.GO.active = false;
					p.reflect.gameObject.active = false;
				} 
			} 
			if (crash > 1.8f) {
				gameObject.active = false;
			} 
		} 
	}

	private void Update() {
		if (transform.position.x < _S.cam_root.transform.position.x - 15) {
			gameObject.active = false;
		} 
		if (crash == 0) {
			if ((_S.PL && _S.PL.HeroBikeT && _S.PL.HeroBikeT.position.x > transform.position.x -8) || grow > 0) {
				if (grow == 0) {
					_S.POOL.crash_walls_point(transform.position, 2);
					_S.AU.play_rnd(_S.AU.SPECIAL.ice_up);
					root.gameObject.active = true;
					// Growth starts at 0.4 and climbs five per second to 1, which takes about 0.12
					// s. Once grow is positive it continues whatever the hero does.
					grow = 0.4f;
				} 
				grow = Mathf.Clamp01(grow + Time.deltaTime*5);
				root.transform.localScale = new Vector3(1,grow,1);
			} 
			// Contact is tested only at full height, and the crash set by ice_crash ends these
			// checks on later frames.
			if (grow == 1) {
				GameObject[] b_s = GameObject.FindGameObjectsWithTag("bike");
				foreach(GameObject b_ in b_s) {
					bike b = b_.GetComponent<bike>();
					if (!b.crashed()) {
						if (((b_.transform.position - transform.position).magnitude < radius)) {
							ice_crash(b.bike_velocity);
							_S.POOL.add_hit_obstacle(b_.transform.position + new Vector3(0,0.5f,0));
							_S.POOL.add_hit_obstacle(transform.position + new Vector3(0,1.5f,0));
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
							} else if (!b.god) {
								b.crash(b.bike_velocity);
							}
							
						} 
					} 
				} 
			} 
		} 
	} 

	private void ice_crash(Vector3 veloc) {
		_S.AU.play_rnd(_S.AU.SPECIAL.hit_ice);
		crash = 0.01f;
		reflect.active = false;
		foreach(_prts p in prts) {
			p.RB.isKinematic = false;
			// Each piece gets a random fraction, 0 to 1, of the bike's velocity and no spin.
			p.RB.velocity = veloc*Random.Range(0.0f,1.0f);
			p.RB.angularVelocity = new Vector3 ();
		} 
	}	
} 
