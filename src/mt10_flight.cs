using UnityEngine;

/// <summary>The flight mission: boss_crash starts once the enemy plane has lost all its engines.</summary>
public class mt10_flight : MonoBehaviour
{
	internal float boss_crash;
}
