using UnityEngine;
using Xunit;

public class RulesTests
{
	[Fact]
	public void ConquerLevelFollowsTheStarsKeptInPlayerPrefs()
	{
		string file = System.IO.Path.GetTempFileName();
		PlayerPrefs.File = file;
		Trophy.ResetTrophies();
		Assert.Equal(0, ConquerMode.GetLevel());
		Assert.Equal(Game.Type.ConquerNameCountry, ConquerMode.GetConquerMode(0));
		Assert.Equal(Continent.Americas, ConquerMode.GetConquerContinent(0));

		Trophy.GiveStar(Game.Type.ConquerNameCountry, Game.Difficulty.Beginner, Continent.Americas);
		Trophy.GiveStar(Game.Type.ConquerFindCountry, Game.Difficulty.Beginner, Continent.Americas);
		Trophy.GiveStar(Game.Type.ConquerNameCountry, Game.Difficulty.Beginner, Continent.Africa);

		// Read back from the file, as after a restart.
		PlayerPrefs.File = file;
		int level = ConquerMode.GetLevel();
		Assert.Equal(3, level);
		Assert.Equal(Game.Type.ConquerFindCountry, ConquerMode.GetConquerMode(level));
		Assert.Equal(Continent.Africa, ConquerMode.GetConquerContinent(level));
		Assert.Equal(Game.Difficulty.Beginner, ConquerMode.GetConquerDifficulty(level));
		Assert.Equal(Game.Difficulty.Intermediate, ConquerMode.GetConquerDifficulty(12));
		Assert.Equal(Continent.All, ConquerMode.GetConquerContinent(23));
		System.IO.File.Delete(file);
	}
}
