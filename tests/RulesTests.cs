/*
 * Checks the game's rules against scratch PlayerPrefs files: which Conquer level, mode, continent
 * and difficulty follow from the stars stored, how continent names and bit masks convert, and how
 * Trophy packs stars into per-type masks and counts them. Each test that stores stars first points
 * PlayerPrefs.File at a new temporary file and deletes it at the end, so each works from its own
 * file.
 */
using UnityEngine;
using Xunit;

public class RulesTests
{
	[Fact]
	public void ConquerLevelFollowsTheStarsKeptInPlayerPrefs()
	{
		string file = System.IO.Path.GetTempFileName();
		PlayerPrefs.File = file;
		// Clearing the stars puts the player at level 0, whose step is naming the countries of the
		// Americas.
		Trophy.ResetTrophies();
		Assert.Equal(0, ConquerMode.GetLevel());
		Assert.Equal(Game.Type.ConquerNameCountry, ConquerMode.GetConquerMode(0));
		Assert.Equal(Continent.Americas, ConquerMode.GetConquerContinent(0));

		// Three stars cover levels 0, 1 and 2, so the next level is 3; the steps alternate naming
		// and finding on one continent before moving to the next.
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
		// Further on, level 12 has moved to Intermediate and level 23 to the whole world.
		Assert.Equal(Game.Difficulty.Intermediate, ConquerMode.GetConquerDifficulty(12));
		Assert.Equal(Continent.All, ConquerMode.GetConquerContinent(23));
		System.IO.File.Delete(file);
	}
}

public class TrophyAndContinentTests
{
	[Fact]
	public void ContinentHelperMapsTheGlobesNamesAndMasks()
	{
		// Name lookups ignore case and can combine continents, as Eurasia gives 18 for Europe 16
		// plus Asia 2; a number or an unknown name gives 0.
		Assert.Equal(8, ContinentHelper.GetMaskFromString("Oceania"));
		Assert.Equal(4, ContinentHelper.GetMaskFromString("north america"));
		Assert.Equal(18, ContinentHelper.GetMaskFromString("Eurasia"));
		Assert.Equal(1, ContinentHelper.GetMaskFromString("Africa"));
		Assert.Equal(0, ContinentHelper.GetMaskFromString("99"));
		Assert.Equal(0, ContinentHelper.GetMaskFromString("Atlantis"));

		Assert.True(ContinentHelper.IsContinentActive(31, 0));
		Assert.False(ContinentHelper.IsContinentActive(30, 0));
		Assert.False(ContinentHelper.IsContinentActive(16, 31));
		Assert.True(ContinentHelper.IsContinentActive(16, 18));
		// A mask of 31 collapses to All; otherwise each set bit yields its continent, so 6 gives
		// Asia then Americas.
		Assert.Equal(new[] { Continent.All }, ContinentHelper.GetContinents(31));
		Assert.Equal(new[] { Continent.Asia, Continent.Americas }, ContinentHelper.GetContinents(6));
		Assert.Equal(20, ContinentHelper.SetContinentActive(4, Continent.Europe));
		// Five bits are written with the highest first, so 5 reads 00101.
		Assert.Equal("00101", ContinentHelper.MaskToString(5));
		Assert.Equal("Oceania", ContinentHelper.ToString(Continent.Australia));
		Assert.Equal("the World", ContinentHelper.ToString(Continent.All));
		Assert.Equal(4, ContinentHelper.GetContinentIndex(Continent.Australia));
	}

	[Fact]
	public void TrophyKeepsOneBitAStarAndCountsTrophies()
	{
		string file = System.IO.Path.GetTempFileName();
		PlayerPrefs.File = file;
		// 16 reads as Europe and 31 as All, while 18, with two bits set, gives None.
		Assert.Equal(Continent.Europe, Trophy.GetStars(16));
		Assert.Equal(Continent.All, Trophy.GetStars(31));
		Assert.Equal(Continent.None, Trophy.GetStars(18));
		Assert.Equal(18, Trophy.TotalStars(Game.Type.FindTheCountry));

		Trophy.GiveStar(Game.Type.FindTheCountry, Game.Difficulty.Intermediate, Continent.Asia);
		// A star for None sets no bit, so the mask holds only the Intermediate Asia star, at bit
		// 9.
		Trophy.GiveStar(Game.Type.FindTheCountry, Game.Difficulty.Intermediate, Continent.None);
		Assert.Equal(1 << 9, Trophy.GetMask(Game.Type.FindTheCountry));
		Assert.True(Trophy.HasStar(Game.Type.FindTheCountry, Game.Difficulty.Intermediate, Continent.Asia));
		Assert.False(Trophy.HasStar(Game.Type.NameTheCountry, Game.Difficulty.Intermediate, Continent.Asia));
		Assert.Equal(0, Trophy.GetMask(Game.Type.Default));

		// Adding the rest, All included, fills the six stars of Intermediate and earns its trophy,
		// though HasTrophy without a difficulty stays false.
		foreach (Continent c in new[] { Continent.Africa, Continent.Americas, Continent.Australia, Continent.Europe, Continent.All })
		{
			Trophy.GiveStar(Game.Type.FindTheCountry, Game.Difficulty.Intermediate, c);
		}
		Assert.Equal(6, Trophy.NumStars(Game.Type.FindTheCountry));
		Assert.True(Trophy.HasTrophy(Game.Type.FindTheCountry, Game.Difficulty.Intermediate));
		Assert.Equal(1, Trophy.NumTrophies(Game.Type.FindTheCountry));
		Assert.False(Trophy.HasTrophy(Game.Type.FindTheCountry));
		Assert.Equal(6, Trophy.SumMask(Trophy.GetMask(Game.Type.FindTheCountry)));
		Assert.Equal(36, ConquerMode.GetTotalLevels());

		Trophy.ResetTrophies();
		Assert.Equal(0, Trophy.NumStars(Game.Type.FindTheCountry));
		System.IO.File.Delete(file);
	}
}
