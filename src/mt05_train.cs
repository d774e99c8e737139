using UnityEngine;

/// <summary>
/// The train mission. It builds the train beside the hero: a lead car holding the cabin, then a
/// car for each of parts, each following the car ahead. The hero overtakes it and the lead keeps
/// pace just behind him in its lane; a gas valve rises while the hero rides by it. Once the cabin's
/// lives are gone the mission moves on.
/// </summary>
public class mt05_train : MonoBehaviour
{
	public GameObject car;
	public GameObject cabin;
	public GameObject[] parts;
	public GameObject[] GR_land;
	public int max_life = 3;
	/// <summary>The lead's z: beside the road, just out of reach of the hero riding from edge to edge.</summary>
	public float lane = 5.2f;
	internal GameObject[] Train;
	internal float part_length = 3.5f;
	internal int cur_life;
	internal float eyeshock, try_hit_timer;
	/// <summary>The car beside the hero.</summary>
	internal GameObject cur_train_prt;
	private float end_timer = 2;

	private void Start()
	{
		if (!_S.LVLS.last_mission) _S.LVLS.clear_levels();
		cur_life = max_life;
		Train = new GameObject[parts.Length + 1];
		Transform ahead = null;
		for (int i = 0; i < Train.Length; i++)
		{
			Vector3 pos = new Vector3(_S.PL.HeroBikeT.position.x + 12 - i * part_length, 0, lane);
			GameObject c = (GameObject)Instantiate(car, pos, Quaternion.identity);
			GameObject content = (GameObject)Instantiate(i == 0 ? cabin : parts[i - 1], pos, Quaternion.identity);
			content.transform.parent = c.transform;
			c.transform.parent = transform;
			mt05_base part = c.GetComponent<mt05_base>();
			part.content = content;
			part.Tparent = ahead;
			part.z_coord = lane;
			part.part_length = part_length;
			ahead = c.transform;
			Train[i] = c;
		}
	}

	/// <summary>The cabin's eyes go off, or on again.</summary>
	public void eyes_off(bool off)
	{
		mt05_cabin cab = Train[0].GetComponent<mt05_base>().content.GetComponent<mt05_cabin>();
		cab.eye_l.active = !off;
		cab.eye_r.active = !off;
	}

	private void Update()
	{
		eyeshock = Mathf.Max(0, eyeshock - Time.deltaTime);
		try_hit_timer = Mathf.Max(0, try_hit_timer - Time.deltaTime);
		Transform hero = _S.PL.HeroBikeT;
		// The lead chases the hero: it closes in to 3 behind him (where a bomb thrown back bounces off
		// its shield onto the cabin) and keeps that pace; its engine dead, it stops.
		Train[0].GetComponent<mt05_base>().speed_need = cur_life < 1 ? 0 : Mathf.Clamp(5 + hero.position.x - 3 - Train[0].transform.position.x, 4, 12);
		float nearest = float.MaxValue;
		foreach (GameObject c in Train)
		{
			float d = Mathf.Abs(c.transform.position.x - hero.position.x);
			if (d < nearest)
			{
				nearest = d;
				cur_train_prt = c;
			}
			mt05_gaz gaz = c.GetComponent<mt05_base>().content.GetComponent<mt05_gaz>();
			if (gaz && gaz.switch_off < 1 && (gaz.transform.GetChild(1).GetChild(5).position - hero.position).magnitude < 2.5f)
				gaz.switch_off = Mathf.Clamp01(gaz.switch_off + Time.deltaTime * 6);
		}
		if (_S.LVLS.ground_build_x - _S.LVLS.ground_update_offset < _S.cam_root.transform.position.x & _S.LVLS.Load_List.Count == 0)
			_S.LVLS.Load_List.Add(GR_land[Random.Range(0, GR_land.Length)]);
	}

	/// <summary>
	/// The next mission starts after every Update of the frame, so that its Start (which builds a
	/// new train) comes before a bomb in flight looks at it.
	/// </summary>
	private void LateUpdate()
	{
		if (cur_life > 0) return;
		end_timer -= Time.deltaTime;
		if (end_timer < 0) _S.LVLS.next_mission(false);
	}
}
