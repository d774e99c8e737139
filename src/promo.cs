/*
 * Shows a promo screen of layered images that zoom in from larger scales and shift with device
 * tilt for a parallax effect. The button opens a store link and then the menu.
 */
using UnityEngine;

public class promo : MonoBehaviour {

	public Transform img1, img_mid, img2, img_top;
	public NUI_elements BTN;
	private bool off;

	void Start()
	{
		promo_reset();
	}

	public string ios_link = "itms-apps://itunes.apple.com/app/id0000000000";
	public string android_link = "market://details?id=com.example.game";

	public void open_link()
	{
		Application.OpenURL(android_link);
		BTN.press_this();
		_S.NUI.auto_open_menu();
	}

	void OnEnable()
	{
		promo_reset();
		// The tilt when the screen opens becomes the neutral position.
		offset = Input.acceleration;
	}

	private void promo_reset()
	{
		img1.transform.localPosition = Vector3.zero;
		img_mid.transform.localPosition = Vector3.zero;
		img2.transform.localPosition = Vector3.zero;
		img_top.transform.localPosition = Vector3.zero;
		img1.transform.localScale = new Vector3(1.6f,1.6f,1.6f);
		img_mid.transform.localScale = new Vector3(1.9f,1.9f,1.9f);
		img2.transform.localScale = new Vector3(2.0f,2.0f,2.0f);
		img_top.transform.localScale = new Vector3(2.2f,2.2f,2.2f);
	}

	private Vector3 offset = new Vector3();

	void Update()
	{
		img1.transform.localScale = Vector3.Lerp(img1.transform.localScale, new Vector3(1.2f,1.2f,1.2f), Time.deltaTime * 3.5f);
		img_mid.transform.localScale = Vector3.Lerp(img_mid.transform.localScale, new Vector3(1,1,1), Time.deltaTime * 3.5f);
		img2.transform.localScale = Vector3.Lerp(img2.transform.localScale, new Vector3(1,1,1), Time.deltaTime * 3.5f);
		img_top.transform.localScale = Vector3.Lerp(img_top.transform.localScale, new Vector3(1,1,1), Time.deltaTime * 3.5f);

		Vector3 dir = Input.acceleration - offset;
		float limit = 0.2f;
		dir = new Vector3(Mathf.Clamp(dir.x,-limit,limit),Mathf.Clamp(dir.y,-limit,limit),0);
		// The reference follows the tilt so the difference never exceeds 0.2. For example, with
		// offset 0 and acceleration x 0.5, dir becomes 0.2, offset moves to 0.3, and the target x
		// is -60.
		offset = Input.acceleration - dir;
		dir *= -300;

		// img2 is not moved, and img_top shifts opposite to the others at a quarter of img1's
		// distance.
		img1.transform.localPosition = Vector3.Lerp(img1.transform.localPosition, dir, Time.deltaTime * 3.5f);
		img_mid.transform.localPosition = Vector3.Lerp(img_mid.transform.localPosition, dir * 0.5f, Time.deltaTime * 3.5f);
		img_top.transform.localPosition = Vector3.Lerp(img_top.transform.localPosition, dir * -0.25f, Time.deltaTime * 3.5f);
	}
}
