/*
 * On each enable it shows the splash, tints the particles with the current zone's dirt colour and
 * calls crash_walls_point at its position flattened to y 0 with 4. It then disables itself after
 * one second, so it can be enabled again.
 */
using UnityEngine;

public class mt09_foot_hit : MonoBehaviour {

	float timer = 0;
	public GameObject splash;
	public ParticleSystem PS1;
	public ParticleSystem PS2;

	void OnEnable() {
		if (this.splash)
			this.splash.active = true;

		if (_S.LVLS) {
			this.PS1.startColor = _S.LVLS.zone_theme[_S.LVLS.cur_zone_Ground_Mat].dirt_color;

			if (this.PS2)
				this.PS2.startColor = _S.LVLS.zone_theme[_S.LVLS.cur_zone_Ground_Mat].dirt_color;
		}

		this.timer = 0;
		
		Vector3 hit_pos = new Vector3(transform.position.x,0,transform.position.z);
        _S.POOL.crash_walls_point(hit_pos,4);
	}
	
	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime;
		if(timer>1) {
			timer = 0;
			gameObject.active = false;
		}
	}
}
