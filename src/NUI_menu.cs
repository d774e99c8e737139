using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's interface: Kiwi's messages, the elements, the menu, pause and slow motion. It sets
/// the time scale every frame: 0 in pause, slowed while slomo_timer runs down, else 1.
/// </summary>
public class NUI_menu : MonoBehaviour
{
	public enum _plane_girl_mode { online_message, online_hold, online_short, online_midle }

	[Serializable]
	public class _elements
	{
		public List<NUI_elements> dead = new List<NUI_elements>();
		public List<NUI_elements> ene_lifes = new List<NUI_elements>();
		public List<NUI_elements> indicators = new List<NUI_elements>();
		public List<NUI_elements> race_restart4ad = new List<NUI_elements>();
		public List<NUI_elements> take_crown = new List<NUI_elements>();
	}

	public _elements elements = new _elements();
	public NUI_kiwi kiwi;
	public GameObject menu;
	internal bool pause;
	internal float slomo_timer;
	private List<string> phrases = new List<string>();
	private float phrase_timer, phrase_time;

	private void Awake()
	{
		_S.NUI = this;
	}

	private void Update()
	{
		slomo_timer = Mathf.Max(0, slomo_timer - Time.unscaledDeltaTime);
		Time.timeScale = pause ? 0 : slomo_timer > 0 ? 0.3f : 1;
		phrase_timer -= Time.unscaledDeltaTime;
		if (phrase_timer > 0) return;
		kiwi.text.text = string.Empty;
		if (phrases.Count == 0) return;
		kiwi.text.text = phrases[0];
		Debug.Log("Kiwi: " + phrases[0]);
		phrases.RemoveAt(0);
		phrase_timer = phrase_time;
	}

	/// <summary>
	/// Kiwi, the plane girl, says the phrases one after another; the mode sets how long each stays.
	/// Her text shows each phrase's key (the localisation table is not in this part).
	/// </summary>
	public void call_plane_girl(List<string> phrases_keys, _plane_girl_mode mode, NUI_kiwi._Atype face)
	{
		phrases.AddRange(phrases_keys);
		phrase_time = mode == _plane_girl_mode.online_short ? 1.5f : mode == _plane_girl_mode.online_midle ? 2.5f : mode == _plane_girl_mode.online_message ? 3.5f : 5f;
		kiwi.face = face;
	}

	public void call_plane_girl_str(string key, _plane_girl_mode mode, NUI_kiwi._Atype face)
	{
		call_plane_girl(new List<string> { key }, mode, face);
	}

	public void close_elements(List<NUI_elements> list)
	{
		foreach (NUI_elements element in list) element.status = false;
	}

	public void elements_close_all()
	{
		close_elements(elements.dead);
		close_elements(elements.ene_lifes);
		close_elements(elements.indicators);
		close_elements(elements.race_restart4ad);
		close_elements(elements.take_crown);
	}

	/// <summary>Closes the menu for the game.</summary>
	public void open_game()
	{
		menu.active = false;
	}

	public void auto_open_menu()
	{
		menu.active = true;
	}
}
