using System;
using UnityEngine;

/// <summary>
/// The camera rig (cam_root): it stands on the hero, or on look_at_pos, turned to the mission's
/// angle, and shakes while shake.phase runs down.
/// </summary>
public class my_camera : MonoBehaviour
{
	public enum _look_at { Hero, Pos }

	[Serializable]
	public class _shake
	{
		public float phase;
	}

	internal float camera_ang;
	internal _look_at look_at;
	internal Vector3 look_at_pos;
	internal _shake shake = new _shake();
	/// <summary>The way the camera looks, a tenth of a unit long.</summary>
	internal Vector3 wiev_vec;
	private float cur_ang;

	private void Awake()
	{
		_S.cam_root = gameObject;
		_S.cam_root_s = this;
	}

	/// <summary>Turns the rig to the angle: smooth eases there, else at once.</summary>
	public void cam_2_angle(float angle, bool smooth = true)
	{
		camera_ang = angle;
		if (!smooth) cur_ang = angle;
	}

	private void LateUpdate()
	{
		cur_ang = Mathf.Lerp(cur_ang, camera_ang, Time.deltaTime * 3);
		shake.phase = Mathf.Max(0, shake.phase - Time.deltaTime * 2);
		Vector3 target = look_at_pos;
		if (look_at == _look_at.Hero) target = _S.PL.HeroBikeT.position;
		transform.position = new Vector3(target.x, 0, target.z);
		if (shake.phase > 0) transform.position += new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), 0) * shake.phase * 0.3f;
		transform.eulerAngles = new Vector3(0, cur_ang, 0);
		wiev_vec = Quaternion.Euler(0, cur_ang, 0) * new Vector3(0, 0, 0.1f);
	}
}
