/*
 * Decays sw to 0 over a second, wobbling the first child and the mirrored reflect by up to 30
 * degrees times sw, and keeps the object yawed 90 degrees from the camera root.
 */
using UnityEngine;

public class swing : MonoBehaviour {
	internal float sw;
	public GameObject reflect;

	void Update() {
		sw = Mathf.Clamp01(sw - Time.deltaTime*1);
		transform.GetChild(0).localEulerAngles = new Vector3(30,0,Mathf.Sin(sw*2*360*Mathf.Deg2Rad)*30*sw);
		if (reflect) {
			reflect.transform.localEulerAngles = new Vector3(30,0,-Mathf.Sin(sw*2*360*Mathf.Deg2Rad)*30*sw);
		} 
		transform.eulerAngles = new Vector3(0,_S.cam_root.transform.eulerAngles.y + 90,0);
	} 
} 
