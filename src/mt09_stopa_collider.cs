/*
 * Each frame this tests the foot against the hero's bike using two boxes, and either costs the
 * hero a life and shoves the bike sideways or crashes it.
 */
using UnityEngine;

public class mt09_stopa_collider : MonoBehaviour {

	void Update () {
		// && binds tighter than ||, so the second box, for a kinematic bike with meshes on, is
		// tested even when the bike is crashed.
		if (!_S.PL.Hero_bike.crashed() && (Mathf.Abs(transform.position.y + 0.5f - _S.PL.HeroBikeT.position.y) < 1.75f & Mathf.Abs(transform.position.z - _S.PL.HeroBikeT.position.z) < 0.6f & Mathf.Abs(transform.position.x-0.2f - _S.PL.HeroBikeT.position.x)<0.6f) || (_S.PL.Hero_bike.MeshsOn && _S.PL.HeroBikeT.GetComponent<Rigidbody>().isKinematic && Mathf.Abs(transform.position.y - _S.PL.HeroBikeT.position.y) < 0.5f & Mathf.Abs(transform.position.z - _S.PL.HeroBikeT.position.z) < 0.7f & Mathf.Abs(transform.position.x+0.36f - _S.PL.HeroBikeT.position.x)<1.8f)) {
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

				_S.PL.Hero_bike.drift_hold = 0f;
				// side is +1 or -1 depending on which side of the foot the hero is in z.
				// movement_angle becomes -45 times side, and if that differs from the old angle by
				// over 45 degrees the speed drops to 45 percent.
				float side = Mathf.Clamp((_S.PL.HeroBikeT.position.z-transform.position.z)*10000f,-1f,1f);
				_S.PL.Hero_bike.drift_hold = 0f;
				if(Mathf.Abs(_S.PL.Hero_bike.movement_angle-side*(-45f))>45f) {
					_S.PL.Hero_bike.cur_movement_speed *= 0.45f;
					_S.PL.Hero_bike.cur_movement_angle = 0f;
				}
				_S.PL.Hero_bike.movement_angle = side*(-45f);
			}else{
				_S.PL.Hero_bike.crash(_S.PL.Hero_bike.bike_velocity);
			}
		}
	}
}
