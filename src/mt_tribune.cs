using UnityEngine;

/// <summary>The crowd at the race's finish; glad once the hero has won, until it is set up for the next race.</summary>
public class mt_tribune : MonoBehaviour
{
	internal bool supporters_glad;

	private void OnEnable()
	{
		supporters_glad = false;
	}
}
