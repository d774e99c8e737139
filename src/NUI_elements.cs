using UnityEngine;

/// <summary>
/// An interface element: shown while status is on, else hiding; phase is how far it is shown, and
/// a hidden element turns itself off. A press gives it a short pulse.
/// </summary>
public class NUI_elements : MonoBehaviour
{
	internal bool status;
	internal float phase;
	private float pressed;

	public void press_this()
	{
		pressed = 1;
	}

	private void Update()
	{
		phase = Mathf.MoveTowards(phase, status ? 1 : 0, Time.unscaledDeltaTime * 4);
		pressed = Mathf.Max(0, pressed - Time.unscaledDeltaTime * 4);
		transform.localScale = Vector3.one * phase * (1 + pressed * 0.2f);
		if (!status && phase == 0) gameObject.active = false;
	}
}
