using UnityEngine;

/// <summary>
/// The tavern, at the start of the road, where a race starts from: the hero is taken there and
/// waits beside the rider he meets (opponent, who is part of the tavern); a press starts the next
/// mission.
/// </summary>
public class mt00_tavern : MonoBehaviour
{
	public GameObject opponent;

	private void Start()
	{
		_S.PL.HeroBikeT.position = new Vector3(0, _S.PL.HeroBikeT.position.y, 0);
		_S.LVLS.clear_levels();
		_S.PL.Hero_bike.movement_enable = false;
		_S.PL.Hero_bike.cur_movement_speed = 0;
		// The hero starts afresh here: a race's finish leaves him invulnerable (god).
		_S.PL.Hero_bike.god = false;
		_S.PL.controlable = false;
		// Here, not in goto_tavern: the race that calls it turns the camera to its finish later in that frame.
		_S.cam_root_s.look_at = my_camera._look_at.Hero;
		opponent.GetComponent<biker>().biker2bike();
	}

	private void Update()
	{
		if (!_S.PL.press) return;
		_S.LVLS.next_mission(false);
		// A race starts the hero itself after its countdown; any other mission rides on at once.
		bool race = _S.LVLS.current_mission.GetComponent<mt04_race>();
		_S.PL.Hero_bike.movement_enable = !race;
		_S.PL.controlable = !race;
	}
}
