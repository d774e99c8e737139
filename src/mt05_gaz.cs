/*
 * Animates a gas part of the train: a switch that is knocked off, and a blast countdown that can
 * spread to nearby cars. Both switch_off and to_bang are set from outside. While switch_off stays
 * below 1 it falls back to 0 and poses the switch; at 1 or more the switch pops off once and flies
 * away. A non-zero to_bang rises to 1, lighting four stages. At 1 it triggers gas and tower parts
 * within 5 units, explodes, and disables this component.
 */
using System;
using UnityEngine;

public class mt05_gaz : MonoBehaviour
{
	internal float to_bang;
	private float life = 1f;
	internal float switch_off;
	private Vector3 veloc;
	private Vector3 ang_veloc;

	private void Start()
	{
		// The switch flies up at 8 to 10 units per second and spins up to 180 degrees per second
		// on each axis.
		this.veloc = new Vector3(0f, UnityEngine.Random.Range(8f, 10f), 0f);
		this.ang_veloc = new Vector3(UnityEngine.Random.Range(-180, 180), UnityEngine.Random.Range(-180, 180), UnityEngine.Random.Range(-180, 180));
	}

	private void Update()
	{
		if (this.switch_off < 1f)
		{
			this.switch_off = Mathf.Clamp01(this.switch_off - Time.deltaTime * 3f);
			transform.GetChild(1).GetChild(5).GetChild(0).localEulerAngles = new Vector3(0f, 0f, (this.switch_off - 0.5f) * 500f);
			transform.GetChild(1).GetChild(5).GetChild(0).localPosition = new Vector3(0f, 0f, this.switch_off * 0.65f);
		}
		else
		{
			// life is still 1 only on the first frame after the switch breaks, so sound, hit
			// effect and score fire once.
			if (this.life == 1f)
			{
				_S.AU.play_rnd(_S.AU.SPECIAL.take_airbox);
				_S.POOL.add_hit_obstacle(transform.GetChild(1).GetChild(5).GetChild(0).position);
				anji.add_cur_score("train_gaz_switch_off");
			}
			// life runs out in about 0.57 seconds. The switch falls under 25 units/s² of gravity
			// and shrinks to nothing during the last 0.2 of life.
			this.life = Mathf.Clamp01(this.life - Time.deltaTime * 1.75f);
			if (this.life > 0f)
			{
				transform.GetChild(1).GetChild(5).GetChild(0).position += this.veloc * Time.deltaTime;
				transform.GetChild(1).GetChild(5).GetChild(0).localEulerAngles += this.ang_veloc * Time.deltaTime;
				this.veloc -= new Vector3(0f, 25f, 0f) * Time.deltaTime;
				transform.GetChild(1).GetChild(5).GetChild(0).localScale = new Vector3(Mathf.Clamp01(this.life * 5f), Mathf.Clamp01(this.life * 5f), Mathf.Clamp01(this.life * 5f));
			}
		}
		if (this.to_bang > 0f)
		{
			// It rises 0.5 per second, so a part triggered at 0.5 explodes one second later, with
			// its first two stages already lit.
			this.to_bang = Mathf.Clamp01(this.to_bang + Time.deltaTime * 0.5f);
			if (this.to_bang > 0.1f)
			{
				transform.GetChild(1).GetChild(1).gameObject.active = true;
			}
			if (this.to_bang > 0.3f)
			{
				transform.GetChild(1).GetChild(2).gameObject.active = true;
			}
			if (this.to_bang > 0.6f)
			{
				transform.GetChild(1).GetChild(3).gameObject.active = true;
			}
			if (this.to_bang > 0.8f)
			{
				transform.GetChild(1).GetChild(4).gameObject.active = true;
			}
			// Clamp01 makes the value exactly 1, so this equality does hold.
			if (this.to_bang == 1f)
			{
				mt05_train mt05 = _S.LVLS.current_mission.GetComponent<mt05_train>();
				if (mt05)
				{
					foreach (GameObject o in mt05.Train)
					{
						if (o.transform != transform.parent)
						{
							if (Mathf.Abs(transform.position.x - o.transform.position.x) < 5f)
							{
								GameObject content = o.GetComponent<mt05_base>().content;
								// The "(Clone)" suffix Unity gives to instantiated objects is
								// stripped so the prefab name can be compared. Only intact gas
								// parts that are not already counting down are triggered.
								if (content.name.Replace("(Clone)", string.Empty) == "part_gaz" && content.GetComponent<mt05_gaz>().to_bang == 0f && content.transform.GetChild(1).gameObject.active)
								{
									content.GetComponent<mt05_gaz>().to_bang = 0.5f;
								}
								if (content.name.Replace("(Clone)", string.Empty) == "part_tower" && content.transform.GetChild(1).gameObject.active)
								{
									anji.add_cur_score("bang_train_tower");
									content.transform.GetChild(1).gameObject.active = false;
									_S.POOL.add_bang(content.transform.position + new Vector3(0f, 2.5f, 0f), false, false);
									_S.POOL.add_skeleton_bones(content.transform.position + new Vector3(0f, 2.5f, 0f), 10);
								}
							}
						}
					}
				}
				anji.add_cur_score("bang_train_gaz");
				_S.POOL.add_bang(transform.position + new Vector3(-1f, 1.5f, -1f), true, false);
				_S.POOL.add_bang(transform.position + new Vector3(1f, 1.5f, -1f), true, false);
				_S.POOL.add_bang(transform.position + new Vector3(-1f, 1.5f, 1f), true, false);
				_S.POOL.add_bang(transform.position + new Vector3(1f, 1.5f, 1f), true, false);
				transform.GetChild(1).gameObject.active = false;
				// Disabling the component stops Update, so the blast happens only once.
				enabled = false;
			}
		}
	}
}
