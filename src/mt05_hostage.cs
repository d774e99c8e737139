using UnityEngine;

/// <summary>
/// The hostage in the prison car. The bomb that breaks the prison sets jump, which carries her
/// out from jump_from to the side of the track as it runs down.
/// </summary>
public class mt05_hostage : MonoBehaviour
{
	internal float jump;
	internal Vector3 jump_from;

	private void Update()
	{
		if (jump <= 0) return;
		if (transform.parent) transform.parent = null;
		jump = Mathf.Max(0, jump - Time.deltaTime);
		float t = 1 - jump / 2.01f;
		transform.position = jump_from + new Vector3(-t, Mathf.Sin(t * Mathf.PI) * 1.5f, 2 * t);
	}
}
