/*
 * Each frame this aims the leg at the foot root and bends its child and the knee as two equal
 * segments, each half the starting distance.
 */
using UnityEngine;

public class mt09_leg_ik : MonoBehaviour {

	/*** ANIMATIONS ***/	
	
	public GameObject leg;
	public GameObject knee;
	public GameObject stopa_root;
	
	private float a;
	
	void Start () {
		a = (leg.transform.position - stopa_root.transform.position).magnitude * 0.5f;
	}
	
	void LateUpdate () {

		// IK
		float c = (leg.transform.position - stopa_root.transform.position).magnitude;
	    // By the law of cosines, cos B = c/(2a), so fully stretched at c = 2a gives 0 degrees and
	    // c = a gives 60.
	    float B = Mathf.Acos(Mathf.Clamp01(c*c / (2f * c * a))) * Mathf.Rad2Deg;
		
		// calculate rotation
		leg.transform.rotation = Quaternion.LookRotation(stopa_root.transform.position - leg.transform.position, new Vector3(1,0,0));
		leg.transform.GetChild(0).localEulerAngles = new Vector3(-B, 0, 0);
	    knee.transform.localEulerAngles = new Vector3(90f-(180f - B * 2f), 0, 0);
	}
}
