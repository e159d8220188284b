/*
 * Writes earned and total stars for a game type to a label, and optionally to a sprite fill, each
 * time the object is enabled. Conquer types count levels through ConquerMode. Other types count
 * Trophy stars for one difficulty, or trophies when useDifficulty is off. The label text comes
 * either from a format string with placeholders or from prefix, infix and suffix pieces.
 */
using UnityEngine;
using FullInspector;

public class TrophyCounter : FullInspector.BaseBehavior
{
	[SerializeField]
	private bool useStringFormatting;

	[SerializeField, InspectorHideIf("useStringFormatting")] 
	private string prefixString;
	[SerializeField, InspectorHideIf("useStringFormatting")]
	private string infixString;
	[SerializeField, InspectorHideIf("useStringFormatting")]
	private string suffixString;
	[SerializeField, InspectorShowIf("useStringFormatting")]
	private string formatString;

	[SerializeField]
	private UISprite trophySprite;
	[SerializeField] 
	private UILabel label;

	[SerializeField] 
	private bool getTypeFromGame;
	[SerializeField, InspectorHideIf("getTypeFromGame")]  
	private Game.Type _gameType;
	[SerializeField] 
	private bool useDifficulty;
	[SerializeField, InspectorShowIf("useDifficulty")]
	private Game.Difficulty difficulty;

	private Game.Type gameType
	{
		get
		{
			// With the flag on, the live game type replaces the serialized one on every read.
			if(getTypeFromGame)
			{
				_gameType = Game.instance.GetGameType();
			}
			return _gameType;
		}
	}

    void OnEnable()
    {
		int numStars = GetNumStars();
		int numTotalStars = GetTotalStars();

		if(trophySprite != null)
		{
			// The fraction earned, for example 3 of 12 gives 0.25.
			trophySprite.fillAmount = (float)numStars / (float) numTotalStars;
		}
		if(useStringFormatting)
		{
			// %n becomes the earned count and %t the total, so "%n/%t" with 3 and 12 reads "3/12".
			label.text = formatString.Replace("%n", "" + numStars).Replace("%t", "" + numTotalStars);
		}
		else
		{
			label.text = prefixString + numStars + infixString + numTotalStars + suffixString;
		}
	}
	
	public int GetTotalStars()
	{
		if(gameType == Game.Type.ConquerFindCountry || gameType == Game.Type.ConquerNameCountry)
		{
			return ConquerMode.GetTotalLevels();
		}
		return useDifficulty ? Trophy.TotalStars(gameType, difficulty) : Trophy.TotalTrophies(gameType); 
	}

	public int GetNumStars()
	{
		if(gameType == Game.Type.ConquerFindCountry || gameType == Game.Type.ConquerNameCountry)
		{
			// The level index plus one, so level 0 counts as one reached.
			return ConquerMode.GetLevel() + 1;
		}
		return useDifficulty ? Trophy.NumStars(gameType, difficulty) :  Trophy.NumTrophies(gameType);
	}

}
