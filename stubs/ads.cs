// Stand-in for the ad service: a rewarded ad is never ready, unless a test's own call makes one ready.
using UnityEngine;

public class ads : MonoBehaviour
{
	internal bool rewarded_ready;

	private void Awake()
	{
		_S.ADS = this;
	}

	public bool RewardedIsReady()
	{
		return rewarded_ready;
	}
}
