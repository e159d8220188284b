/*
 * Converts continent names from data into integer bitmasks and works with those masks. It tests
 * and sets continent bits, lists the continents in a mask, and produces index, binary and display
 * strings. A mask equal to All is treated as a whole, so it matches and lists only as All.
 */
using static Game;
using System.Collections.Generic;
using System;

// Helper class for UI to conver the country.csv file into either
// 1: A number to use as a bitmask for continents.
// 2: Strings that we need to convert somehow.
public class ContinentHelper
{
	public static int GetMaskFromString(string continent)
	{
		// Trust some special cases
		if(continent.Equals("Oceania", StringComparison.InvariantCultureIgnoreCase)){
			return (int)Continent.Australia; 
		}
		else if(continent.Equals("North America", StringComparison.InvariantCultureIgnoreCase) ||
			continent.Equals("South America", StringComparison.InvariantCultureIgnoreCase) ){
			return (int)Continent.Americas;
		}
		else if(continent.Equals("Eurasia", StringComparison.InvariantCultureIgnoreCase)){
			return 18;
		}
		try
		{
			// Names are matched case-sensitively after spaces become underscores. An unknown name
			// throws and yields 0, while a numeric string parses but becomes None if that value is
			// not defined.
			Continent value = (Continent)Enum.Parse(
				typeof(Continent), continent.Replace(' ', '_'));
		    if(!Enum.IsDefined(typeof(Continent), value))
			{
				value = Continent.None;
			}
			return (int)value;
		}catch(ArgumentException){
			return 0;
		}
	}
	
	public static int GetContinentIndex(Continent c){
		switch(c)
		{
		    case Continent.All: return 0;
			case Continent.Africa : return 1;
			case Continent.Americas: return 2;
			case Continent.Asia: return 3;
			case Continent.Australia: return 4;
			case Continent.Europe: return 5;		
			default: return 0;
		}
	}
	
	public static bool IsContinentActive(int mask, int continent){
		// Zero overlaps no bits, so it counts as active only for the full mask.
		if(continent == 0
			&& mask == (int)Continent.All)
		{
			return true;
		}
		// The combined value All only matches a full mask, not a partial overlap.
		if(continent == (int)Continent.All){
			return mask == continent;
		}
		return (mask & continent) > 0;
	}
	
	public static Int32 SetContinentActive(Int32 prevMask, Continent c)
	{
		return prevMask | (int)c;
	}
	
	public static List<Continent> GetContinents(Int32 mask)
	{
		List<Continent> continents = new List<Continent>();
		if(mask == (int)Continent.All){
			continents.Add(Continent.All);
			return continents;
		}
		// All is skipped for any partial mask because it needs an exact match, and a zero value
		// never overlaps one.
		foreach(Continent c in Enum.GetValues(typeof(Continent))){
			if(IsContinentActive(mask, (int)c)){
				continents.Add(c);
			}
		}
		return continents;
	}
	
	public static string MaskToString(Int32 mask){
		// Pads to at least five digits, so 6 becomes 00110, while longer masks are not cut.
		return Convert.ToString(mask, 2).PadLeft(5, '0');
	}
	
	public static string ToString(Continent c)
	{
		if(c == Continent.Australia)
		{
			return "Oceania";
		}
		if(c == Continent.Americas)
		{
			return "The Americas";
		}
		if(c == Continent.All)
		{
			return "the World";
		}
		if(c == 0)
		{
			return "nowhere";
		}
		return c.ToString();
	}
}
