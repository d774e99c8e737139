// Stand-in for the analytics service: it records the events that the game reports.
using System.Collections.Generic;
using UnityEngine;

public class analytics : MonoBehaviour
{
	internal List<string> events = new List<string>();

	private void Awake()
	{
		_S.ANAL = this;
	}

	public void fin_race(string result)
	{
		events.Add("fin_race " + result);
		Debug.Log("analytics fin_race " + result);
	}
}
