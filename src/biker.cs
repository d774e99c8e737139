using System;
using UnityEngine;

/// <summary>A rider: it sits on its bike and rides it.</summary>
public class biker : MonoBehaviour
{
	public enum _biker_do { stay, ride_bike }

	[Serializable]
	public class _special_transport
	{
		public GameObject ground, water, air;
	}

	public GameObject bike;
	public MeshRenderer MeshR;
	public float b_scale = 1;
	public bool enable_gun;
	public Transform shadow;
	/// <summary>The rider's own transports, taken before the items' ones.</summary>
	public _special_transport special_transport = new _special_transport();
	internal float burning;
	internal _biker_do biker_do;

	/// <summary>Seats the biker on its bike and rides it.</summary>
	public void biker2bike()
	{
		transform.parent = bike.transform;
		transform.localPosition = new Vector3(0, 0.5f, 0);
		transform.localRotation = Quaternion.identity;
		biker_do = _biker_do.ride_bike;
	}
}
