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
			// With plane_land at 0.9 the mix is about 0.41, below 0.5, so the child is shown and
			// the mesh hidden.
			float num = Mathf.Clamp01(Mathf.Pow(BK.plane_land, 5f)) * 0.7f;
			if (num < 0.5f)
			{
				((Component)((Component)this).transform.GetChild(0)).gameObject.active = true;
				((Renderer)((Component)((Component)this).transform).GetComponent<MeshRenderer>()).enabled = false;
			}
			else
			{
				((Component)((Component)this).transform.GetChild(0)).gameObject.active = false;
				((Renderer)((Component)((Component)this).transform).GetComponent<MeshRenderer>()).enabled = true;
			}
			// Spin slows as num rises; the factor stays between 0 and 0.9.
			angle -= (0.9f - Mathf.Clamp(Mathf.Pow(num + 0.05f, 3f), 0f, 0.9f)) * Time.deltaTime * 1500f;
			angle = Mathf.Repeat(angle, 360f);
			base.transform.localEulerAngles = new Vector3(0f, 0f, angle);
		}
	}
}
