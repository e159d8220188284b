using static Game;
using System;

// Basic information about a country. Can be constructed from strings
// loaded from file.
public class CountryInfo
{
	public CountryInfo (string name, Difficulty difficulty, string wikiString)
	{
		this.name = name;
		this.difficulty = difficulty;
		this.wikiString = wikiString;
	}
	
	public CountryInfo (string line)
	{
		// This expects "name,difficulty,wikiString". Fewer fields throws an index error, and a
		// non-numeric difficulty throws a FormatException. A comma inside a name would shift the
		// fields.
		string[] split = line.Split(new char[]{','});
		name = split[0];
		difficulty = (Difficulty)Convert.ToInt32(split[1]);
		wikiString = split[2];
	}
	
	public string name { get; private set; }
	public Difficulty difficulty { get; private set; }
	public string wikiString { get; private set; }
	
	// BitMask of continents this country is in.
	public int continentMask{get;set;}
}
