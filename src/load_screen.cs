/*
 * Waits 5 frames, then fades out a white image over one second. Between 0.5 and 1.5 seconds it
 * slows timeScale to 0, then loads the main scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

public class load_screen : MonoBehaviour {

	float timer = 0;
	public Image white;
	int start = 5;

	void Awake()
	{
		Application.targetFrameRate = 60;
		Time.maximumDeltaTime = 0.05f;
	}

	void Update()
	{
		start--;
		if(start < 0)
		{
			// Unscaled time keeps the timer running after timeScale reaches 0.
			timer += Time.unscaledDeltaTime;
			white.color = new Color(1,1,1,Mathf.Clamp01(1 - (timer - 0.0f)));
			Time.timeScale = (1 - Mathf.Clamp01((timer - 0.5f)));
			if(timer > 1.5f)Application.LoadLevel( "main_game_scene" );
		}
	}
}
