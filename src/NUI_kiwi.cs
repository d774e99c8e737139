using UnityEngine;
using UnityEngine.UI;

/// <summary>Kiwi, the plane girl: her face and her text.</summary>
public class NUI_kiwi : MonoBehaviour
{
	public enum _Atype { ooy, smile, simple, shock, passion }

	public Text text;
	internal _Atype face;
}
