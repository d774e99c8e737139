using UnityEngine;

/// <summary>Keeps the name of the moment for the share picture.</summary>
public class photo_camera : MonoBehaviour
{
	internal string shot_name;

	private void Awake()
	{
		_S.PC = this;
	}

	public void prepare_shot(string name)
	{
		shot_name = name;
	}
}
