/*
 * Scrolls the material's _offset by how far the camera moved in x since the last frame. The shift
 * is split by camera yaw, and the x part is scaled by the screen aspect relative to 16:9.
 */
using UnityEngine;

public class desert_scroll : MonoBehaviour {

	Material M;
	float OldCamPos;
	float cof;

	void Start () 
	{
		M = transform.GetComponent<MeshRenderer>().material;
		cof = (float)Screen.width / Screen.height;
	}
	
	void LateUpdate () 
	{
		float delt = (OldCamPos - _S.cam_root.transform.position.x) * 0.056f;
		Vector4 off = M.GetVector("_offset") + new Vector4((delt * Mathf.Sin(_S.cam_root.transform.eulerAngles.y * Mathf.Deg2Rad)) / (cof / 1.7777f), (delt * -Mathf.Cos(_S.cam_root.transform.eulerAngles.y * Mathf.Deg2Rad)),0,0);
		M.SetVector("_offset", off);

		OldCamPos = _S.cam_root.transform.position.x;
	}
}
