/*
 * Turns one running level number into the conquer settings for that level. The game type
 * alternates every level, and the continent advances every two levels through a fixed order.
 * Difficulty rises after each full cycle of twelve combinations.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using static Game;

public static class ConquerMode
{
	static readonly List<Continent> ConquerContinentOrder = new List<Continent>(){
		Continent.Americas,
		Continent.Africa,
		Continent.Australia,
		Continent.Europe,
		Continent.Asia,
		Continent.All
	};
	
	// Alterneate between choosing country by name and finding country on map.
	static readonly List<Game.Type> gameModes = new List<Game.Type>(){
		Game.Type.ConquerNameCountry, Game.Type.ConquerFindCountry
	};
	
	public static Continent GetConquerContinent(int level)
	{
		// Example: level 17 gives 17 % 12 = 5, then 5 / 2 = 2, which is Australia.
		return ConquerContinentOrder[
			(level % GetNumberConquerLevels()) / (gameModes.Count)];
	}
	
	static int GetNumberConquerLevels()
	{
		return gameModes.Count * ConquerContinentOrder.Count;
	}
	
	public static int GetTotalLevels(){
		return GetNumberConquerLevels() * Enum.GetValues(typeof(Difficulty)).Length;
	}
	
	public static Difficulty GetConquerDifficulty(int level)
	{		
		// Levels 0 to 11 give difficulty value 1, levels 12 to 23 give 2, and so on.
		return (Difficulty)(level / (GetNumberConquerLevels()) + 1);
	}
	public static Game.Type GetConquerMode(int level)
	{
		return gameModes[level % gameModes.Count];
	}
	
	public static int GetLevel(){
		return Trophy.SumMask(Trophy.GetMask(Game.Type.ConquerFindCountry)) +
			Trophy.SumMask(Trophy.GetMask(Game.Type.ConquerNameCountry));
	}
}
