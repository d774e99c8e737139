/*
 * Opens a lava hole once it lies less than 3 units ahead of the hero bike on x, then for one
 * second grows the hole and harms bikes within radius. old_b holds the last bike hit, so that bike
 * is skipped until another one is hit.
 */
using UnityEngine;

public class obst_hell : MonoBehaviour {

	public Transform root;
	public GameObject lava;

	private float emit_timer;
	private GameObject old_b;

	private float radius = 1.1f;

	private void OnEnable() {

		transform.eulerAngles = new Vector3(0,Random.Range(0,360),0); // Random 
		lava.active = false;
		root.localScale = new Vector3(0.5f,0.5f,0.5f);
		emit_timer = 0;
		old_b = null;
	} 

	private void Update() {
		if (_S.PL && _S.PL.HeroBikeT) {
			// The lava.active check keeps the sound and wall crash to a single trigger.
			if (transform.position.x < _S.PL.HeroBikeT.position.x + 3 & !lava.active) {
				_S.AU.play_rnd(_S.AU.FX.lava_hole);
				_S.POOL.crash_walls_point(transform.position, 2);
				lava.active = true;
			} 
		} 

		if (lava.active & emit_timer < 1) {
			emit_timer += Time.deltaTime;
			// Scale rises from 0.5 to 1 within the first sixth of a second, so at 0.1 s it is 0.8.
			float sc = Mathf.Clamp01(0.5f + emit_timer*3);
			root.localScale = new Vector3(sc,sc,sc);
			GameObject[] b_s = GameObject.FindGameObjectsWithTag("bike");
			foreach(GameObject b_ in b_s) {
				bike b = b_.GetComponent<bike>();
				if (!b.crashed()) {
					if (old_b != b_) {
						if (((b_.transform.position - transform.position).magnitude < radius)) {
							old_b = b_;
							_S.POOL.add_hit_obstacle(b_.transform.position + new Vector3(0,0.5f,0));
							if (_S.PL.HeroBikeT && _S.PL.HeroBikeT.gameObject == b_) {
								// Sets burning on both the hero's bike and biker before the usual
								// life or crash handling.
								_S.PL.Hero_bike.burning = 1;
								_S.PL.Hero_biker.burning = 1;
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
		if (transform.position.x < _S.cam_root.transform.position.x - 15) {
			gameObject.active = false;
		} 
	} 
} 
