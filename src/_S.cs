using UnityEngine;

/// <summary>
/// The main scene's managers, for every script to reach; each manager puts itself here in its Awake.
/// </summary>
public static class _S
{
	public static levels LVLS;
	public static player PL;
	public static NUI_menu NUI;
	public static audio AU;
	public static pool POOL;
	public static items IC;
	public static save_load SL;
	public static photo_camera PC;
	public static zone_lables ZL;
	public static analytics ANAL;
	public static ads ADS;
	public static GameObject cam_root;
	public static my_camera cam_root_s;
}
