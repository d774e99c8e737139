using UnityEngine;

public class border_starter : MonoBehaviour
{
	public Transform shadow;

	public border_starter()
	{
	}

	private void OnEnable()
	{
		if ((bool)_S.LVLS)
		{
			// Sits on top of the parent, 0.02 below its scaled height.
			base.transform.position = base.transform.parent.position + new Vector3(0f, base.transform.parent.localScale.y - 0.02f);
			// Adds a margin inversely proportional to world scale so the border stays a fixed thin
			// amount wider.
			float num = 1f + 0.015f * (1f / base.transform.lossyScale.x);
			base.transform.localScale = new Vector3(num, num, 1f);
			shadow.localScale = new Vector3(num * 8f, num * 8f, 1f);
			shadow.position = new Vector3(base.transform.position.x, 0.05f, base.transform.position.z);
			((Renderer)((Component)this).GetComponent<MeshRenderer>()).material.SetColor("_Color", _S.LVLS.zone_theme[_S.LVLS.cur_zone_Ground_Mat].road.GetColor("_TintColor") * 1.15f);
		}
	}
}
