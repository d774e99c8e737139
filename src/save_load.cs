/*
 * Awake registers the component as _S.SL and replaces each help flag, the score level and both
 * start flags with its saved value, keeping the current value for any key never saved; each of the
 * three save methods writes one group of these keys and then calls PlayerPrefs.Save.
 */
using UnityEngine;

/// <summary>
/// Saves the player's hints, score level and start flags, and reads back what was saved when the
/// scene wakes (after the player and levels managers).
/// </summary>
public class save_load : MonoBehaviour
{
	private void Awake()
	{
		_S.SL = this;
		player._help help = _S.PL.help;
		help.first_ice_drift = read("help_first_ice_drift", help.first_ice_drift);
		help.main_game = read("help_main_game", help.main_game);
		help.mt08_warning = read("help_mt08_warning", help.mt08_warning);
		help.mt09_first_start = read("help_mt09_first_start", help.mt09_first_start);
		_S.PL.score_lvl = PlayerPrefs.GetInt("score_lvl", _S.PL.score_lvl);
		_S.LVLS.start_from_race = read("start_from_race", _S.LVLS.start_from_race);
		_S.LVLS.start_from_new_npc = read("start_from_new_npc", _S.LVLS.start_from_new_npc);
	}

	private static bool read(string key, bool value)
	{
		// Bools are stored as 0 or 1. Any stored value other than 1 reads as false, and a missing
		// key gives back the value passed in.
		return PlayerPrefs.GetInt(key, value ? 1 : 0) == 1;
	}

	private static void write(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}

	public void save_help()
	{
		player._help help = _S.PL.help;
		write("help_first_ice_drift", help.first_ice_drift);
		write("help_main_game", help.main_game);
		write("help_mt08_warning", help.mt08_warning);
		write("help_mt09_first_start", help.mt09_first_start);
		PlayerPrefs.Save();
	}

	public void save_score_lvl()
	{
		PlayerPrefs.SetInt("score_lvl", _S.PL.score_lvl);
		PlayerPrefs.Save();
	}

	public void save_start_from()
	{
		write("start_from_race", _S.LVLS.start_from_race);
		write("start_from_new_npc", _S.LVLS.start_from_new_npc);
		PlayerPrefs.Save();
	}
}
