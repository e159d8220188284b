/*
 * Stores earned stars as one bit mask per game type in PlayerPrefs, with one bit for each
 * difficulty and continent, and works out counts and trophies from those bits. GiveStar reads the
 * mask, sets one bit and saves. HasStar and the counting methods only read. GetStars also turns a
 * continent selection mask into a single continent, All or None.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class Trophy {

	private const string FIND_COUNTRY_TROPHIES = "find_country_trophies";
	private const string NAME_COUNTRY_TROPHIES = "name_country_trophies";
    private const string CONQUER_FIND_TROPHIES = "conquer_find_trophies";
    private const string CONQUER_NAME_TROPHIES = "conquer_name_trophies";

	
	/// <summary>
	/// A mask with one bit set gives that continent. A mask with every continent bit set, counted
	/// as the enum size minus two, gives All. Anything else, zero included, gives None. For
	/// example, mask 4 gives the continent with value 4.
	/// </summary>
	public static Continent GetStars(int mask ) {

        List<Continent> continents = GetContinentsFromMask(mask);

        if (continents.Count == 1)
            return continents[0];

        if (continents.Count == Enum.GetValues(typeof(Continent)).Length - 2)
            return Continent.All;

        return Continent.None;
    }

    public static bool HasStar(Game.Type type, Game.Difficulty diff, Continent continent)
    {
        // None never holds a star.
        if (continent == Continent.None)
            return false;

        int mask = GetMask(type);

        return TrophySet(mask, diff, continent);
    }

    public static bool HasTrophy(Game.Type type)
    {
        // The mask must equal exactly the low TotalStars bits, e.g. with 3 stars it must be 0b111.
        int allSet = (1 << TotalStars(type)) - 1;
        
        return GetMask(type) == allSet;
    }

    public static int NumStars(Game.Type type)
    {
        int mask = GetMask(type);

        int count = 0;

        
        // Counts the set bits among the first TotalStars positions.
        for( int i = 0; i < TotalStars(type); i++)
        {
            count += (mask & (1 << i)) > 0 ? 1 : 0;
        }
                    

        return count;
    }

    public static int TotalStars(Game.Type type)
    {
        return Enum.GetValues(typeof(Game.Difficulty)).Length * (Enum.GetValues(typeof(Continent)).Length - 1);
    }

    public static bool HasTrophy(Game.Type type, Game.Difficulty difficulty)
    {
        return NumStars(type, difficulty) == TotalStars(type, difficulty);
    }

    public static int NumStars(Game.Type type, Game.Difficulty difficulty)
    {
        int mask = GetMask(type);

        int count = 0;

        // Checks this difficulty's bit for each continent except None.
        foreach( Continent continent in Enum.GetValues(typeof(Continent)) ){
            if(continent == Continent.None)
                continue;
            count += (mask & (1 << GetMaskIndex(difficulty, continent))) > 0 ? 1 : 0;
        }




        return count;
    }

    public static int TotalStars(Game.Type type, Game.Difficulty difficulty)
    {
        return Enum.GetValues(typeof(Continent)).Length - 1;
    }

    public static int SumMask(int mask)
    {
        int count = 0;
        // Counts set bits by shifting right until the value stops changing, which is at 0, or at
        // -1 for a negative value under arithmetic shift. For example, 11 steps through 5, 2, 1
        // and 0 and counts 3.
        while(mask != (mask >> 1))
        {
            count += (mask & 1);
            mask = mask >> 1;
        }

        return count;
    }

    public static int GetMask(Game.Type type)
    {
        
        switch (type)
        {
            case Game.Type.FindTheCountry:
                return PlayerPrefs.GetInt(FIND_COUNTRY_TROPHIES, 0);


            case Game.Type.NameTheCountry:
                return PlayerPrefs.GetInt(NAME_COUNTRY_TROPHIES, 0);
            case Game.Type.ConquerFindCountry:
                return PlayerPrefs.GetInt(CONQUER_FIND_TROPHIES, 0);
            case Game.Type.ConquerNameCountry:
                return PlayerPrefs.GetInt(CONQUER_NAME_TROPHIES, 0);
        }
        // A type with no case has no stored mask and reads as zero.
        return 0;
    }

    private static void SetMask(Game.Type type, int mask)
    {
        switch (type)
        {
            case Game.Type.FindTheCountry:
                PlayerPrefs.SetInt(FIND_COUNTRY_TROPHIES, mask);
                
                break;

            case Game.Type.NameTheCountry:
                PlayerPrefs.SetInt(NAME_COUNTRY_TROPHIES, mask);
                
                break;
            case Game.Type.ConquerFindCountry:
                PlayerPrefs.SetInt(CONQUER_FIND_TROPHIES, mask);
                
                break;
            case Game.Type.ConquerNameCountry:
                PlayerPrefs.SetInt(CONQUER_NAME_TROPHIES, mask);
                
                break;
        }
        // Save runs even when the type matched no case.
        PlayerPrefs.Save();
    }

    public static void GiveStar(Game.Type type, Game.Difficulty diff, Continent continent) {

        if (continent == Continent.None)
            return;

        // This is a read-modify-write, so giving a star that is already held leaves the mask
        // unchanged.
        SetMask(type, AddTrophy(GetMask(type), diff, continent));
    }

    public static int NumTrophies(Game.Type type)
    {
        int count = 0;

        foreach(Game.Difficulty difficulty in Enum.GetValues(typeof(Game.Difficulty)))
        {
            // A difficulty counts as a trophy when every continent star in it is held.
            count += HasTrophy(type, difficulty) ? 1 : 0;
        }

        return count;
    }

    public static int TotalTrophies(Game.Type type)
    {
        return Enum.GetValues(typeof(Game.Difficulty)).Length;
    }

    public static int TotalTrophies()
    {
        // Multiplies the number of type names by the number of difficulty names, whatever has been
        // earned.
        return Enum.GetNames(typeof(Game.Type)).Length * Enum.GetNames(typeof(Game.Difficulty)).Length;
    }

    public static List<Continent> GetContinentsFromMask(int continentMask)
    {
        List<Continent> outContinents = new List<Continent>();

        if (continentMask == 0)
            return outContinents;

        // Bit i maps to the continent whose value is 1<<i, for i below the enum size minus one.
        for ( int i = 0; i < Enum.GetValues(typeof(Continent)).Length - 1; i++)
        {
            if ((1 << i & continentMask) > 0)
            {
                outContinents.Add((Continent)(1<<i));
            }
        }


        return outContinents;
    }



    private static int AddTrophy(int mask, Game.Difficulty diff, Continent continent)
    {
        return mask | (1 << GetMaskIndex(diff, continent) );
    }

    private static bool TrophySet( int trophyMask, Game.Difficulty diff, Continent continent)
    {
        return (trophyMask & (1 << GetMaskIndex(diff, continent ))) > 0;
    }

    private static int GetMaskIndex(Game.Difficulty diff, Continent continent)
    {
        // Each difficulty takes a block of six bits, with the difficulty's value taken to start at
        // 1. For example, difficulty value 2 and continent index 3 give bit 9.
        return (((int)diff - 1) * 6) + ContinentHelper.GetContinentIndex(continent);
    }

    public static void ResetTrophies()
    {
		// Once the keys are deleted, GetMask falls back to 0 for each of the four types.
		PlayerPrefs.DeleteKey( NAME_COUNTRY_TROPHIES );
		PlayerPrefs.DeleteKey( FIND_COUNTRY_TROPHIES );
        PlayerPrefs.DeleteKey(CONQUER_NAME_TROPHIES);
        PlayerPrefs.DeleteKey(CONQUER_FIND_TROPHIES);
        PlayerPrefs.Save();
    }
}
