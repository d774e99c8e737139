/*
 * Bobs the object down on the positive half of a sine wave and squashes it on the negative half,
 * repeating about every 1.14 seconds.
 */
using UnityEngine;

public class finger : MonoBehaviour {

	void Start () 
	{
	
	}
	
	void Update () 
	{
		float speed = 5.5f;
		float pos = Mathf.Sin(Time.time * speed) * 15;
		transform.localPosition = new Vector3(0,-Mathf.Clamp(pos,0,100),0);
		float force = Mathf.Clamp(pos,-100,0);
		transform.localScale = new Vector3((1 - force * 0.0125f),(1 + force * 0.0125f),1) * 0.85f;
	}
}
