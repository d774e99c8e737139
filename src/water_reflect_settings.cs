/*
 * Sets the reflection camera's aspect to the screen's aspect at start.
 */
using UnityEngine;

public class water_reflect_settings : MonoBehaviour {

	public Camera cam;
	public float aspect = 0.5f;

	void Start()
	{
		aspect = (float)Screen.width / Screen.height;
		cam.aspect = aspect;
	}
}
