using UnityEngine;

/// <summary>
/// A transport (bike, boat or plane) that its biker rides along +x. It turns by its movement angle
/// (positive turns toward -z) and turns back at the road's edge; a boost (speed_UP) runs down.
/// </summary>
public class bike : MonoBehaviour
{
	public enum _Ttype { ground, water, air }

	public _Ttype Ttype;
	public bool movement_enable;
	public bool MeshsOn = true;
	public float plane_land;
	internal float cur_movement_speed, movement_angle, cur_movement_angle;
	internal float speed_UP, cur_speed_UP, god_culldown, drift_hold, hold_trail, burning;
	internal bool god, auto_drift;
	internal Color culldown_color = Color.white;
	/// <summary>What the bike moved in the last frame, per second.</summary>
	internal Vector3 bike_velocity;
	internal GameObject cur_speed_up_fire;
	private bool is_crashed;
	private const float road_half_width = 3;

	/// <summary>The bike stops and its body flies off with the velocity; hit_effect shows the hit there.</summary>
	public void crash(Vector3 velocity, bool hit_effect = true)
	{
		is_crashed = true;
		cur_movement_speed = 0;
		Rigidbody RB = GetComponent<Rigidbody>();
		RB.isKinematic = false;
		RB.velocity = velocity;
		// Its rider no longer rides it (the duel's rival stops throwing bombs).
		foreach (Transform t in transform)
		{
			biker rider = t.GetComponent<biker>();
			if (rider) rider.biker_do = biker._biker_do.stay;
		}
		if (hit_effect) _S.POOL.add_hit_obstacle(transform.position + new Vector3(0, 0.5f, 0));
		Debug.Log((this == _S.PL.Hero_bike ? "hero" : name.Replace("(Clone)", string.Empty)) + " crashed");
	}

	public bool crashed()
	{
		return is_crashed;
	}

	private void Update()
	{
		god_culldown = Mathf.Max(0, god_culldown - Time.deltaTime);
		burning = Mathf.Max(0, burning - Time.deltaTime);
		speed_UP = Mathf.MoveTowards(speed_UP, 0, Time.deltaTime * 0.5f);
		cur_speed_UP = Mathf.Lerp(cur_speed_UP, Mathf.Clamp(speed_UP, -1, 1), Time.deltaTime * 5);
		Vector3 old_pos = transform.position;
		if (!is_crashed)
		{
			// With its movement off the bike brakes: it rolls on as its speed falls toward 0.
			cur_movement_speed = Mathf.Lerp(cur_movement_speed, movement_enable ? _S.LVLS.cur_lvl_speed * (1 + cur_speed_UP * 0.5f) : 0, Time.deltaTime * 2);
			float off = transform.position.z - anji.way_V3_by_X(transform.position.x).z;
			if ((off > road_half_width && movement_angle < 0) || (off < -road_half_width && movement_angle > 0)) movement_angle = -movement_angle;
			cur_movement_angle = Mathf.Lerp(cur_movement_angle, movement_angle, Time.deltaTime * 5);
			transform.eulerAngles = new Vector3(0, cur_movement_angle, 0);
			transform.position += Quaternion.Euler(0, cur_movement_angle, 0) * Vector3.right * cur_movement_speed * Time.deltaTime;
		}
		if (Time.deltaTime > 0) bike_velocity = (transform.position - old_pos) / Time.deltaTime;
		if (this == _S.PL.Hero_bike)
		{
			// During a boost the hero's bike shows the speed-up fire and its colour goes overbright.
			bool boost = speed_UP > 0 && !is_crashed;
			_S.POOL.fire_speedUP.gameObject.active = boost;
			if (boost) _S.POOL.fire_speedUP.position = transform.position;
			cur_speed_up_fire = boost ? _S.POOL.fire_speedUP.gameObject : null;
			culldown_color = boost ? new Color(4, 2, 1) : Color.white;
		}
	}
}
