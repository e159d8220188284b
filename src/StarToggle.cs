/*
 * Shows a star sprite in its acquired or unacquired name and color, depending on whether Trophy
 * records a star for a game type, difficulty and continent. It refreshes on enable or when
 * ResetToggle is called.
 */
using UnityEngine;
using FullInspector;

public class StarToggle : FullInspector.BaseBehavior
{
	[SerializeField]
	private UISprite sprite;

	[SerializeField]
	private string unacquiredSpriteName;
	[SerializeField]
	private string acquiredSpriteName;
	[SerializeField]
	private Color unacquiredColor;
	[SerializeField]
	private Color acquiredColor;
	
	[SerializeField]
	private bool getTypeFromGame;
	[SerializeField]
	private bool getDifficultyFromGame;
	[SerializeField, InspectorHideIf("getTypeFromGame")]
	private Game.Type gameType;
	[SerializeField, InspectorHideIf("getDifficultyFromGame")]
	private Game.Difficulty difficulty;
	[SerializeField]
	private Continent continent;

	void OnEnable()
	{
		ResetToggle();
	}
	
	public void ResetToggle()
	{
		if(HasStar())
		{
			sprite.spriteName = acquiredSpriteName;
			sprite.color = acquiredColor;
		}
		else
		{
			sprite.spriteName = unacquiredSpriteName;
			sprite.color = unacquiredColor;
		}
	}

	public bool HasStar()
	{
		// When a flag is set, the current game's value overwrites the serialized field on every
		// call. The inspector value is used only when the flag is off.
		if(getTypeFromGame)
		{
			gameType = Game.instance.GetGameType();
		}
		if(getDifficultyFromGame)
		{
			difficulty = Game.instance.GetDifficulty();
		}
		return Trophy.HasStar(gameType, difficulty, continent);
	}
	
	public Continent GetContinent()
	{
		return continent;
	}
}
