/*
 * Holds the transport prefabs as _S.IC, set in Awake so player's Start can spawn the hero's bike.
 */
using System;
using UnityEngine;

/// <summary>The transports that riders take.</summary>
public class items : MonoBehaviour
{
	[Serializable]
	public class _transport
	{
		public GameObject bike, boat, plane;
	}

	public _transport transport = new _transport();

	private void Awake()
	{
		_S.IC = this;
	}
}
