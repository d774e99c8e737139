using System;
using UnityEngine;

/// <summary>
/// The game's sounds, in groups, played through the manager's sources; silent when the player has
/// the sound off.
/// </summary>
public class audio : MonoBehaviour
{
	[Serializable]
	public class _BIKE
	{
		public AudioClip plane_takeoff, start;
		/// <summary>One a transport type.</summary>
		public AudioClip[] drift_loop;
	}

	[Serializable]
	public class _FX
	{
		public AudioClip[] lava_hole, ricochet, throwing, wall_crash;
		public AudioClip wall_flame;
	}

	[Serializable]
	public class _KING
	{
		public AudioClip angry, laught;
	}

	[Serializable]
	public class _LAVA
	{
		public AudioClip start, end;
	}

	[Serializable]
	public class _MUSIC
	{
		public AudioClip[] all_music;
	}

	[Serializable]
	public class _PLANE
	{
		public AudioClip ene_hit, ene_shot;
	}

	[Serializable]
	public class _RACE
	{
		public AudioClip crowd_glad, crowd_sad;
	}

	[Serializable]
	public class _SPECIAL
	{
		public AudioClip[] fish, forgitive_gladness, hit_ice, hit_wood, ice_up, kill_skelet, kill_skelet_combo, sand_backet, sand_castle;
		public AudioClip take_airbox;
	}

	public _BIKE BIKE = new _BIKE();
	public _FX FX = new _FX();
	public _KING KING = new _KING();
	public _LAVA LAVA = new _LAVA();
	public _MUSIC MUSIC = new _MUSIC();
	public _PLANE PLANE = new _PLANE();
	public _RACE RACE = new _RACE();
	public _SPECIAL SPECIAL = new _SPECIAL();
	public AudioSource fx_source, music_source, drift_source;
	/// <summary>Shared by the walls so that several breaking at once play one sound; runs down to 0.</summary>
	internal float wall_crash_cull_down;

	private void Awake()
	{
		_S.AU = this;
	}

	private void Update()
	{
		wall_crash_cull_down = Mathf.Max(0, wall_crash_cull_down - Time.deltaTime * 10);
	}

	public void play(AudioClip clip, float volume = 1, float pitch = 1)
	{
		if (!_S.PL.enable_sound) return;
		fx_source.pitch = pitch;
		fx_source.PlayOneShot(clip, volume);
	}

	public void play_rnd(params AudioClip[] clips)
	{
		play(clips[UnityEngine.Random.Range(0, clips.Length)]);
	}

	public void play_speed(AudioClip clip, float speed)
	{
		play(clip, 1, speed);
	}

	public void play_volume_speed(AudioClip clip, float volume, float speed)
	{
		play(clip, volume, speed);
	}

	public void play_music(AudioClip clip, bool loop)
	{
		music_source.clip = clip;
		music_source.loop = loop;
		if (_S.PL.enable_sound) music_source.Play();
	}

	public void kill_skeleton()
	{
		play_rnd(SPECIAL.kill_skelet);
	}

	/// <summary>Plays the drift loop of the hero's transport type.</summary>
	public void switch_drift_loop()
	{
		drift_source.clip = BIKE.drift_loop[(int)_S.PL.Hero_bike.Ttype];
		drift_source.loop = true;
		if (_S.PL.enable_sound) drift_source.Play();
	}
}
