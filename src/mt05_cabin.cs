/*
 * Drives a train cabin's engine sound and surface animation. The motor loop fades with distance
 * from the camera and its pitch follows the cabin's x movement per frame. The engine texture
 * scrolls with time, the engine bobs, and the dirt texture scrolls with x.
 */
using UnityEngine;

public class mt05_cabin : MonoBehaviour
{
	private float old_X;
	private float speed = 1f;
	public GameObject covsh;
	public MeshRenderer covsh_dirt_mesh;
	public GameObject shields;
	public GameObject engine;
	public MeshRenderer engineMR;
	public GameObject skulls;
	public GameObject eye_l;
	public GameObject eye_r;
	public ParticleSystem[] fire;
	public ParticleSystem[] smoke;
	public AudioSource motor_loop;

	private void Start()
	{
		this.motor_loop.volume = 0f;
		this.covsh_dirt_mesh.material.SetColor("_TintColor", _S.LVLS.zone_theme[_S.LVLS.cur_zone_Ground_Mat].dirt_color);
	}

	private void Update()
	{
		if (_S.cam_root)
		{
			// Volume drops 0.05 per unit of x distance: 10 units gives 0.5, and 20 or more gives
			// silence.
			float volume_to = Mathf.Clamp01(1f - Mathf.Abs(transform.position.x - _S.cam_root.transform.position.x) * 0.05f);
			if (!_S.PL.enable_sound)
			{
				volume_to = 0f;
			}
			this.motor_loop.volume = volume_to;
			// Pitch follows the per-frame x step times 12, clamped to 0.85..1.15, eased, and
			// scaled by timeScale.
			this.speed = Mathf.Lerp(this.speed, Mathf.Clamp((transform.position.x - this.old_X) * 12f, 0.85f, 1.15f), Time.deltaTime);
			this.old_X = transform.position.x;
			this.motor_loop.pitch = this.speed * Time.timeScale;
		}
		this.engineMR.material.SetTextureOffset("_MainTex", new Vector2(0f, Mathf.Repeat(-Time.time, 1f)));
		this.engine.transform.localPosition = new Vector3(-0.65f, 1.644f + Mathf.Sin(Time.time * 30f) * 0.03f, 0f);
		this.covsh_dirt_mesh.material.SetTextureOffset("_MainTex", new Vector2(Mathf.Repeat(transform.position.x * 0.2f, 1f), this.covsh_dirt_mesh.material.GetTextureOffset("_MainTex").y));
	}
}
