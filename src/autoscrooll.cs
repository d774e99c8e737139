/*
 * Scrolls the main texture sideways over time on this object's skinned or plain mesh renderer,
 * keeping the vertical offset read at start.
 */
using UnityEngine;

public class autoscrooll : MonoBehaviour {
	public bool unscaled;
	private SkinnedMeshRenderer SMR;
	private MeshRenderer MR;
	private float y;
	public float speed = 1;

	void Start () {
		if (transform.GetComponent<SkinnedMeshRenderer>()) {
			SMR = transform.GetComponent<SkinnedMeshRenderer>();
			y = SMR.material.GetTextureOffset("_MainTex").y;
		} 
		if (transform.GetComponent<MeshRenderer>()) {
			MR = transform.GetComponent<MeshRenderer>();
			y = MR.material.GetTextureOffset("_MainTex").y;
		} 
	}
	void Update () {
		float t = unscaled ? Time.unscaledTime : Time.time;
		if (SMR) {
			// Repeat wraps the x offset into 0..1, so with speed 1 at t = 2.3 it is 0.3.
			SMR.material.SetTextureOffset("_MainTex", new Vector2(Mathf.Repeat(t*speed,1),y));
		} 
		if (MR) {
			MR.material.SetTextureOffset("_MainTex", new Vector2(Mathf.Repeat(t*speed,1),y));
		} 
	}
}
