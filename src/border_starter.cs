/*
 * When enabled with a level manager present, this places the object at the parent's position
 * raised by the parent's y scale less 0.02, and sizes it just above 1. It centres a shadow eight
 * times wider at ground height and tints it 15% brighter than the zone's road colour.
 */
using UnityEngine;

public class border_starter : MonoBehaviour
{
	public Transform shadow;

	private void OnEnable()
	{
		if (_S.LVLS)
		{
			transform.position = transform.parent.position + new Vector3(0f, transform.parent.localScale.y - 0.02f);
			// A world x scale of 0.5 gives 1 + 0.015 × 2 = 1.03.
			float margin = 1f + 0.015f * (1f / transform.lossyScale.x);
			transform.localScale = new Vector3(margin, margin, 1f);
			shadow.localScale = new Vector3(margin * 8f, margin * 8f, 1f);
			shadow.position = new Vector3(transform.position.x, 0.05f, transform.position.z);
			GetComponent<MeshRenderer>().material.SetColor("_Color", _S.LVLS.zone_theme[_S.LVLS.cur_zone_Ground_Mat].road.GetColor("_TintColor") * 1.15f);
		}
	}
}
