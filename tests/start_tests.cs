using UnityEngine;
using Xunit;

public class start_tests
{
	[Fact]
	public void load_screen_hands_over_to_the_main_scene_whose_managers_start_the_first_mission()
	{
		Host.reset();
		scenes.register("tavern", "race");
		Host.load_scene("load_screen");
		play.until(() => Host.scene == "main_game_scene", 3);
		Assert.Equal("main_game_scene", Host.scene);
		play.frames(3);
		Assert.True(_S.PL.Hero);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(_S.LVLS.current_mission.GetComponent<mt00_tavern>());
		Host.press();
		play.frames(2);
		Assert.True(_S.LVLS.current_mission.GetComponent<mt04_race>());
		Assert.True(_S.LVLS.last_mission.GetComponent<mt00_tavern>());
	}
}
