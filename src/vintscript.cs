/*
 * While the bike's meshes are on, this spins the object about z and swaps between the child and
 * this mesh as plane_land rises.
 */
using UnityEngine;

public class vintscript : MonoBehaviour
{
	private float angle;

	public bike BK;

	private void Start()
	{
	}

	private void Update()
	{
		if (BK.MeshsOn)
		{
			// mix tops out at 0.7. The mesh replaces the child once plane_land exceeds about
			// 0.935.
			float mix = Mathf.Clamp01(Mathf.Pow(BK.plane_land, 5f)) * 0.7f;
			if (mix < 0.5f)
			{
				transform.GetChild(0).gameObject.active = true;
				GetComponent<MeshRenderer>().enabled = false;
			}
			else
			{
				transform.GetChild(0).gameObject.active = false;
				GetComponent<MeshRenderer>().enabled = true;
			}
			// Spin slows as the mix rises; the factor stays between 0 and 0.9.
			angle -= (0.9f - Mathf.Clamp(Mathf.Pow(mix + 0.05f, 3f), 0f, 0.9f)) * Time.deltaTime * 1500f;
			angle = Mathf.Repeat(angle, 360f);
			transform.localEulerAngles = new Vector3(0f, 0f, angle);
		}
	}
}
