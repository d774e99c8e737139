/*
 * Spawns a replacement vehicle at this object's position and moves the hero onto it as the hero
 * rides past. reset_angar destroys any unused spawned vehicle and instantiates a new one of the
 * requested type, using the hero's special transport if set and the default transport otherwise.
 * While decor is false, Update pulls the hero's bike sideways onto this object's z lane. When the
 * hero passes this object's x, switch_transport runs once, copying the old bike's speed and
 * movement state to the new vehicle and destroying the old one. Flags and a chain of socks sway
 * every frame, and the object disables itself once the hero is more than 20 units past.
 */
using UnityEngine;

public class angar : MonoBehaviour {

	public GameObject[] flags;
	public GameObject newBike;
	public Transform Arrow;
	public Transform reflect;
	public bool rnd_place = false;
	/// <summary>
	/// Ordered sock segments; Socks[0] leads the motion and each later one follows the one before
	/// it, so the array needs at least one element.
	/// </summary>
	public _Socks[] Socks;
	internal bool decor = false;
	private bool switched = false;
	private bool send_air_shop = false;

	public float wind_angle = 225;

	[System.Serializable]
	public class _Socks
	{
		public GameObject go;
		internal Vector3 ang = new Vector3();
	}

	void OnEnable()
	{
		// The arrow is shown only when the y rotation is over 90 degrees. It starts at local x 4
		// and Update eases it toward x 8.
		if(transform.eulerAngles.y > 90)
		{
			Arrow.gameObject.active = true;
			Arrow.localPosition = new Vector3(4,0.21f,0);
		}else
		{
			Arrow.gameObject.active = false;
		}
	}


	public void reset_angar(bike._Ttype bike_type)
	{
		decor = false;
		// Destroys a spawned vehicle that was never ridden, so repeated resets do not leave extra
		// vehicles in the scene.
		if(newBike)Destroy(newBike);
		switched = false;
		GameObject bike_res = null;
		if(bike_type == bike._Ttype.ground)
		{
			if(_S.PL.Hero_biker && _S.PL.Hero_biker.special_transport.ground)bike_res = _S.PL.Hero_biker.special_transport.ground;
			else bike_res = _S.IC.transport.bike;
		}

		if(bike_type == bike._Ttype.water)
		{
			if(_S.PL.Hero_biker && _S.PL.Hero_biker.special_transport.water)bike_res = _S.PL.Hero_biker.special_transport.water;
			else bike_res = _S.IC.transport.boat;
		}
		if(bike_type == bike._Ttype.air)
		{
			if(_S.PL.Hero_biker && _S.PL.Hero_biker.special_transport.air)bike_res = _S.PL.Hero_biker.special_transport.air;
			else bike_res = _S.IC.transport.plane;
		}
		Vector3 start_pos = transform.position;
		newBike = (GameObject)Instantiate( bike_res, start_pos, Quaternion.identity );
		// Final scale is bikers_scale times the hero's b_scale on every axis.
		if(_S.PL.Hero_biker)newBike.transform.localScale = new Vector3(_S.PL.bikers_scale,_S.PL.bikers_scale,_S.PL.bikers_scale) * _S.PL.Hero_biker.b_scale;

	}

	void Update()
	{
		if(_S.PL.HeroBikeT.position.x > transform.position.x + 20)
		{
			gameObject.active = false;
		}else
		{
			if(Arrow.gameObject.active)Arrow.localPosition = Vector3.Lerp(Arrow.localPosition, new Vector3(8,0.21f,0),Time.deltaTime * 3);
		}
		control_flags();

		if(!decor)
		{
			
			if(_S.PL.Hero && _S.PL.Hero_biker.bike)
			{
				GameObject BIKE = _S.PL.Hero_biker.bike;
				float offset = Mathf.Abs(transform.position.x - BIKE.transform.position.x);
				// off is 1 within 1 unit of x distance and falls to 0 at 11 units or more. For
				// example, an offset of 5 gives 5 * 0.1 - 0.1 = 0.4, so off = 0.6.
				float off = (1 - Mathf.Clamp01(offset * 0.1f - 0.1f));
				if(Mathf.Abs(transform.position.z - BIKE.transform.position.z) < 1.5f)
				{
					// Drift and god mode start within 3 units (off above 0.7), or within 5 units
					// (off above 0.5) while the bike is still before this object's x.
					if(off > 0.7f || (off > 0.5f && transform.position.x > BIKE.transform.position.x))
					{
						_S.PL.Hero_bike.auto_drift = true;
						_S.PL.Hero_bike.god = true;
					}
					BIKE.transform.position = Vector3.Lerp(BIKE.transform.position, new Vector3(BIKE.transform.position.x, BIKE.transform.position.y, transform.position.z), Time.deltaTime * anji.Hermite(0,5,off));
					// Within 1.5 units of distance (off above 0.8), the movement angle is eased to
					// 0 so the bike enters straight.
					if(off > 0.8f)_S.PL.Hero_bike.cur_movement_angle = Mathf.Lerp(_S.PL.Hero_bike.cur_movement_angle, 0, Time.deltaTime * 15);
				}
			}
			
			if(_S.PL.HeroBikeT)
			{
				// hold_trail is set to 3 while the hero's x is between this x minus 7.5 and this x
				// plus 2.
				if(_S.PL.HeroBikeT.position.x + 7.5f > transform.position.x)
				{
					if(_S.PL.HeroBikeT.position.x - 2f < transform.position.x)
					{
						_S.PL.Hero_bike.hold_trail = 3;
					}
				}
			}

			// switched keeps the swap to one call per reset.
			if(!switched && _S.PL.HeroBikeT)
			{
				
				if(_S.PL.HeroBikeT.position.x > transform.position.x)
				{
					switch_transport();
				}
			}
		}
	}

	void switch_transport()
	{
		// first_ice_drift is saved, so the ice warning is shown only once across sessions.
		if(!_S.PL.help.first_ice_drift && _S.LVLS.cur_zone_type == levels.zones_types.ice)
		{
			_S.NUI.call_plane_girl_str("kiwi_ice_drift_danger", NUI_menu._plane_girl_mode.online_message, NUI_kiwi._Atype.ooy);
			_S.NUI.slomo_timer = 2;
			_S.PL.help.first_ice_drift = true;
			_S.SL.save_help();
		}

		if(!_S.PL.help.main_game)
		{
			_S.NUI.call_plane_girl_str("kiwi_mt10_help_start", NUI_menu._plane_girl_mode.online_hold, NUI_kiwi._Atype.smile);
			_S.NUI.slomo_timer = 1;
		}


		switched = true;
		bool auto_drift = true;

		// Keeps the old bike so its state can be copied after the hero is moved to newBike.
		GameObject BIKE = _S.PL.Hero_biker.bike;
		_S.PL.Hero_biker.bike = newBike;
		_S.PL.Hero_biker.biker2bike();
		_S.PL.update_hero_scripts();

		if(_S.PL.Hero_bike.Ttype == bike._Ttype.air)
		{
			_S.AU.play( _S.AU.BIKE.plane_takeoff );
			_S.PL.Hero_biker.shadow.gameObject.active = false;
		}else
		{
			_S.AU.play( _S.AU.BIKE.start );
			_S.PL.Hero_biker.shadow.gameObject.active = true;
		}

		// From here Hero_bike is the new vehicle, and b is the old one whose values it takes.
		_S.PL.Hero_biker.MeshR.material.SetColor("_TintColor",Color.white);
		bike b = BIKE.GetComponent<bike> ();
		_S.PL.Hero_bike.auto_drift = auto_drift;
		if(auto_drift)_S.PL.Hero_bike.cur_movement_angle = 0;
		_S.PL.Hero_bike.movement_enable = true;
		_S.PL.Hero_bike.movement_enable = b.movement_enable;
		_S.PL.Hero_bike.god = true;
		_S.PL.Hero_bike.cur_movement_speed = b.cur_movement_speed;
		Destroy(BIKE);
		// Clearing newBike stops a later reset_angar from destroying the vehicle the hero now
		// rides.
		newBike = null;

		_S.PL.set_AI(_S.PL.Hero,false);
		_S.AU.switch_drift_loop();
	}

	void control_flags()
	{
		foreach(GameObject F in flags)
		{
			// Each flag sways up to 10 degrees around wind_angle + 90. The phase is offset by the
			// flag's x, so flags do not move together.
			F.transform.localEulerAngles = new Vector3(90,0,wind_angle + 90 + Mathf.Sin(Time.time * 12.5f + F.transform.position.x) * 10);
		}
		Socks[0].ang = new Vector3((Mathf.Sin(Time.time * 7.5f) + Mathf.Sin(Time.time * 5.75f) - 0.25f) * 1.5f + Mathf.Sin(Time.time * 7.5f) + Mathf.Sin(Time.time * 5.5f * 1.5f),Mathf.Sin(Time.time * 7.5f + 1.15f) * 5 + Mathf.Sin(Time.time * 5.5f + 1.25f) * 2,0);
		Socks[0].go.transform.eulerAngles = Socks[0].ang + new Vector3(90,0,0);
		for(int i = 1; i < Socks.Length; i++)
		{
			// Each segment eases toward three times the previous segment's angle, so the sway
			// grows and lags down the chain.
			Socks[i].ang = Vector3.Lerp(Socks[i].ang , Socks[i - 1].ang * 3,Time.deltaTime * 5);
			Socks[i].go.transform.eulerAngles = Socks[i].ang  + new Vector3(90,0,0);
		}
	}
}
