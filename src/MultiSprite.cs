/*
 * Keeps a list of sprites showing the same image: the setters write every sprite in the list, and
 * the name getter reads the first one, giving null when the list is empty.
 */
using UnityEngine;
using System.Collections.Generic;
using FullInspector;

public class MultiSprite : BaseBehavior
{
	#region Fields
	public List<UISprite> sprites;
	#endregion Fields
	#region Properties
	public string spriteName {
		get
		{
			if (sprites.Count > 0)
			{
				return sprites[0].spriteName;
			}
			return null;
		}
		set
		{
			SetSprite(value);
		}
	}

	#endregion Properties
	#region Methods

	public void SetSprite(string spriteName)
	{
		foreach (UISprite sprite in sprites)
		{
			sprite.spriteName = spriteName;
		}
	}

	public void SetSprite(UISprite sprite)
	{
		foreach (UISprite s in sprites)
		{
			// Copies only the name, so each sprite keeps its own atlas.
			s.spriteName = sprite.spriteName;
		}
	}

	public void SetAtlas(UIAtlas atlas)
	{
		foreach (UISprite s in sprites)
		{
			s.atlas = atlas;
		}
	}
	#endregion Methods
}
