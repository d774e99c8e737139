using System;
using UnityEngine;

/// <summary>
/// The general that the general's mission spawns. It walks after the hero on its two legs, one step
/// at a time; each landing step enables that foot's hit, and after steps2attak steps it strikes
/// with the sword when the mission gives it one. Once the mission's lives for it are gone its eyes
/// come off and, two seconds on, the mission ends.
/// </summary>
public class mt09_general : MonoBehaviour
{
	[Serializable]
	public class _step
	{
		/// <summary>The foot (root) and the leg (GO); foot_hit is the foot's stamp.</summary>
		public GameObject root, GO, foot_hit;
	}

	public _step[] step;
	public GameObject sword_hit;
	public mt09_eyes[] eyes;
	public float step_time = 0.4f, max_stride = 8;
	internal mt09_general_skeleton _GS;
	internal float pain;
	internal int steps2attak = 1;
	private Vector3[] feet = new Vector3[2];
	private Vector3 step_from, step_to;
	private int cur_step, steps;
	private float phase, end_timer;

	public void restart_general()
	{
		pain = 0;
		steps = 0;
		phase = 0;
		cur_step = 0;
		end_timer = 0;
		sword_hit.active = false;
		for (int i = 0; i < 2; i++)
		{
			feet[i] = transform.position + new Vector3(0, 0, i == 0 ? -0.6f : 0.6f);
			step[i].foot_hit.active = false;
		}
		next_step();
	}

	/// <summary>
	/// The moving foot lands at the hero's side 1.5 behind where he is, at most max_stride past the
	/// other: the general walks after him, and its feet reach him only when he slows down.
	/// </summary>
	private void next_step()
	{
		Vector3 hero = _S.PL.HeroBikeT.position;
		step_from = feet[cur_step];
		float x = Mathf.Clamp(hero.x - 1.5f, feet[1 - cur_step].x, feet[1 - cur_step].x + max_stride);
		step_to = new Vector3(x, 0, hero.z + (cur_step == 0 ? -0.6f : 0.6f));
	}

	private void Update()
	{
		pain = Mathf.Max(0, pain - Time.deltaTime);
		if (_GS.gen_cur_lifes < 1)
		{
			if (end_timer == 0) foreach (mt09_eyes eye in eyes) eye.transform.parent = null;
			end_timer += Time.deltaTime;
			if (end_timer > 2)
			{
				gameObject.active = false;
				_S.LVLS.next_mission(false);
			}
			return;
		}
		phase += Time.deltaTime / step_time;
		feet[cur_step] = Vector3.Lerp(step_from, step_to, phase) + new Vector3(0, Mathf.Sin(Mathf.Clamp01(phase) * Mathf.PI) * 1.5f, 0);
		transform.position = new Vector3((feet[0].x + feet[1].x) * 0.5f, 0, (feet[0].z + feet[1].z) * 0.5f);
		for (int i = 0; i < 2; i++) step[i].root.transform.position = feet[i];
		if (phase < 1) return;
		step[cur_step].foot_hit.active = false;
		step[cur_step].foot_hit.active = true;
		steps++;
		if (steps >= steps2attak && _GS.using_sword)
		{
			steps = 0;
			sword_hit.active = false;
			sword_hit.active = true;
		}
		cur_step = 1 - cur_step;
		phase = 0;
		next_step();
	}
}
