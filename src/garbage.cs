using UnityEngine;

public class garbage : MonoBehaviour
{
	internal float life = 1f;

	internal Vector3 veloc = default(Vector3);

	internal float ang;

	private void Update()
	{
		((Component)this).transform.eulerAngles = new Vector3(0f, _S.cam_root.transform.eulerAngles.y + 90f, 0f);
		// Debris lies still until life is set below 1, which starts the flight.
		if (life < 1f)
		{
			life -= Time.deltaTime;
			((Component)this).transform.position += veloc * Time.deltaTime;
			veloc -= new Vector3(0f, 25f, 0f) * Time.deltaTime;
			((Component)this).transform.GetChild(0).localEulerAngles = new Vector3(30f, 0f, Mathf.Repeat(((Component)this).transform.GetChild(0).localEulerAngles.z + ang * Time.deltaTime, 360f));
			if (((Component)this).transform.position.y < 0f)
			{
				((Component)this).transform.position = new Vector3(((Component)this).transform.position.x, 0f, ((Component)this).transform.position.z);
				// Bounce keeps 80% of vertical speed and 40% of horizontal speed.
				veloc = new Vector3(veloc.x * 0.4f, (0f - veloc.y) * 0.8f, veloc.z * 0.4f);
				ang *= 0.6f;
				if (Random.Range(0, 2) == 0)
				{
					ang *= -1f;
				}
			}
			if (life < 0f)
			{
				Object.Destroy((Object)((Component)this).gameObject);
			}
			// During the last half second it fades out while flickering via the sine term.
			if (life < 0.5f)
			{
				((Renderer)((Component)((Component)this).transform.GetChild(0)).GetComponent<MeshRenderer>()).material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, Mathf.Clamp01(life * 5f) * Mathf.Clamp(Mathf.Sin(life * 25f) + 1f, 0.25f, 1f)));
			}
		}
	}
}
