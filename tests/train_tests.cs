using System.Linq;
using UnityEngine;
using Xunit;

public class train_tests
{
	static mt05_train train()
	{
		return _S.LVLS.current_mission.GetComponent<mt05_train>();
	}

	static GameObject content(int car)
	{
		return train().Train[car].GetComponent<mt05_base>().content;
	}

	static bool intact(int car)
	{
		return content(car).transform.GetChild(1).gameObject.active;
	}

	[Fact]
	public void the_riding_hero_overtakes_the_train_breaks_its_cars_and_the_cabin_and_the_mission_ends()
	{
		play.start("train");
		Assert.True(play.until(() => play.log.Contains("mission ended: train"), 30));
		foreach (string line in new[] { "score train_gaz_switch_off +100", "score bang_train_tower +150", "score bang_train_container +150",
			"Kiwi: kiwi_mt05_kill_girl", "score hit_train_cabin +200", "score bang_train_cabin +1000" })
			Assert.Contains(line, play.log);
		Assert.Equal(2, play.log.Count(l => l == "score bang_train_gaz +200"));
		Assert.Equal(3, _S.PL.hero_lifes.Count);

		// The next train: its cars trail the car ahead; riding into one costs a life and pushes the
		// hero aside, out of its reach.
		play.frames(3);
		GameObject[] cars = train().Train;
		for (int i = 1; i < cars.Length; i++) Assert.Equal(cars[i - 1].transform.position.x - 3.5f, cars[i].transform.position.x, 3);
		Vector3 car = cars[2].transform.position;
		play.place_hero(car.x + 0.5f, car.z - 1.7f);
		play.frames(1);
		Assert.Equal(2, _S.PL.hero_lifes.Count);
		Assert.True(_S.PL.HeroBikeT.position.z < train().lane - 1.8f);
	}

	/// <summary>A fresh train whose car 4 (the second gas car) trails the first one (car 3) by gap.</summary>
	static void begin(float gap)
	{
		play.start("train");
		train().Train[4].GetComponent<mt05_base>().part_length = gap;
		play.frames(2);
		Assert.Equal("part_gaz(Clone)", content(3).name);
		content(3).GetComponent<mt05_gaz>().to_bang = 0.999f;
	}

	[Fact]
	public void a_gas_car_blowing_up_sets_off_only_intact_gas_cars_within_5_and_breaks_towers_there()
	{
		// 3.5 apart: the second gas car is set off, and a second later blows up the tower beside it
		// but not the first gas car again; the container (not gas) and the tower 7 away are spared
		// by the first.
		begin(3.5f);
		play.frames(1);
		Assert.True(content(4).GetComponent<mt05_gaz>().to_bang > 0);
		Assert.True(intact(2) && intact(5));
		play.seconds(1.1f);
		Assert.False(intact(3) || intact(4) || intact(5));
		Assert.True(intact(2));
		play.seconds(2);
		Assert.Equal(2, play.log.Count(l => l == "score bang_train_gaz +200"));
		Assert.Contains("score bang_train_tower +150", play.log);

		// 6 apart: out of reach, the second gas car stays.
		begin(6);
		play.seconds(2);
		Assert.Equal(0, content(4).GetComponent<mt05_gaz>().to_bang);
		Assert.True(intact(4));
		Assert.Single(play.log, l => l == "score bang_train_gaz +200");
	}

	/// <summary>A bomb thrown back from beside the hero (placed x ahead of the lead) onto the lead's bounce shield.</summary>
	static void throw_at_cabin(float x, bool megabomb)
	{
		Transform lead = train().Train[0].transform;
		play.place_hero(lead.position.x + x, 0);
		bomb B = _S.POOL.add_bomb(lead.position + new Vector3(1, 1, -1), megabomb).GetComponent<bomb>();
		B.direct = Quaternion.Euler(0, 210, 0) * Vector3.right;
		B.droped_from = B.transform.position;
		B.excludes.Add(_S.PL.HeroBikeT.gameObject);
		B.droped = true;
		play.seconds(1.5f);
	}

	[Fact]
	public void the_cabin_shield_turns_bombs_from_behind_it_away_and_lobs_those_from_ahead_onto_the_cabin_a_megabomb_counting_twice()
	{
		play.start("train");
		throw_at_cabin(-6, false);
		Assert.Equal(3, train().cur_life);
		Assert.Contains(_S.AU.fx_source.played, c => c.name.StartsWith("ricochet"));

		throw_at_cabin(4, true);
		Assert.Equal(1, train().cur_life);
		Assert.Contains("score hit_train_cabin +200", play.log);
		Assert.True(content(0).GetComponent<mt05_cabin>().eye_l.active);

		throw_at_cabin(4, false);
		Assert.Equal(0, train().cur_life);
		Assert.Contains("score bang_train_cabin +1000", play.log);
		Assert.False(content(0).GetComponent<mt05_cabin>().eye_l.active);
		Assert.True(play.until(() => play.log.Contains("mission ended: train"), 4));
	}
}
