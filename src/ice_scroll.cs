/*
 * Scrolls the main texture against the camera's x position, wrapping the offset into 0 to 1.
 */
using UnityEngine;

public class ice_scroll : MonoBehaviour {

	void Update()
	{
		float offset = Mathf.Repeat(_S.cam_root.transform.position.x * -0.01f,1);
		transform.GetComponent<MeshRenderer>().material.SetTextureOffset("_MainTex", new Vector2(offset,0));
	}
}
