using UnityEngine;

/// <summary>The crowd at the race's finish; glad once the hero has won.</summary>
public class mt_tribune : MonoBehaviour
{
	internal bool supporters_glad;
}
