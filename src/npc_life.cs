using UnityEngine;

/// <summary>The life of a creature on the road: the hero's bike riding into it ends it.</summary>
public class npc_life : MonoBehaviour
{
	public float life = 1;
	/// <summary>The velocity of what killed it.</summary>
	internal Vector3 death_vel;

	private void Update()
	{
		if (life <= 0 || _S.PL.Hero_bike.crashed()) return;
		Vector3 d = transform.position - _S.PL.HeroBikeT.position;
		if (new Vector2(d.x, d.z).magnitude < 0.8f)
		{
			life = 0;
			death_vel = _S.PL.Hero_bike.bike_velocity;
		}
	}
}
