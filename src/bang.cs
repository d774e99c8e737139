using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A pooled explosion. One that hurts does so on its first frame: the hero by the obstacles' rule,
/// other bikes crash, god ones spared; creatures within its radius lose their lives; what is in
/// excludes is spared. It goes back to the pool after a second.
/// </summary>
public class bang : MonoBehaviour
{
	internal List<GameObject> excludes = new List<GameObject>();
	internal bool hurts;
	internal float radius = 1.5f, timer;

	private void Update()
	{
		if (hurts)
		{
			hurts = false;
			foreach (GameObject b_ in GameObject.FindGameObjectsWithTag("bike"))
			{
				bike b = b_.GetComponent<bike>();
				if (excludes.Contains(b_) || b.god || b.crashed() || (b_.transform.position - transform.position).magnitude >= radius) continue;
				if (b == _S.PL.Hero_bike) _S.PL.hit_hero();
				else b.crash(b.bike_velocity);
			}
			_S.POOL.crash_ene_point(transform.position, radius);
		}
		timer += Time.deltaTime;
		if (timer > 1) gameObject.active = false;
	}
}
