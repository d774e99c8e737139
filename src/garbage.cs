/*
 * Animates a debris piece that always turns to face the camera yaw. Once life is lowered below 1,
 * it falls under gravity, bounces, spins its child, blinks out and destroys itself.
 */
using UnityEngine;

public class garbage : MonoBehaviour
{
	internal float life = 1f;

	internal Vector3 veloc;

	internal float ang;

	private void Update()
	{
		transform.eulerAngles = new Vector3(0f, _S.cam_root.transform.eulerAngles.y + 90f, 0f);
		// At the starting life of 1 the piece stays still, so motion needs life to be lowered
		// first.
		if (life < 1f)
		{
			life -= Time.deltaTime;
			transform.position += veloc * Time.deltaTime;
			veloc -= new Vector3(0f, 25f, 0f) * Time.deltaTime;
			transform.GetChild(0).localEulerAngles = new Vector3(30f, 0f, Mathf.Repeat(transform.GetChild(0).localEulerAngles.z + ang * Time.deltaTime, 360f));
			if (transform.position.y < 0f)
			{
				transform.position = new Vector3(transform.position.x, 0f, transform.position.z);
				// Each bounce keeps 80% of vertical speed and 40% of horizontal speed, and cuts
				// the spin to 60% with a random change of direction.
				veloc = new Vector3(veloc.x * 0.4f, -veloc.y * 0.8f, veloc.z * 0.4f);
				ang *= 0.6f;
				if (Random.Range(0, 2) == 0)
				{
					ang *= -1f;
				}
			}
			if (life < 0f)
			{
				Destroy(gameObject);
			}
			if (life < 0.5f)
			{
				// At life 0.1 the alpha is 0.5 times a flicker factor that is held between 0.25
				// and 1.
				transform.GetChild(0).GetComponent<MeshRenderer>().material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, Mathf.Clamp01(life * 5f) * Mathf.Clamp(Mathf.Sin(life * 25f) + 1f, 0.25f, 1f)));
			}
		}
	}
}
