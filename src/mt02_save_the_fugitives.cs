using UnityEngine;

/// <summary>The fugitives mission: counts the villagers saved from their skeletons.</summary>
public class mt02_save_the_fugitives : MonoBehaviour
{
	internal int saved;
}
