/*
 * Stacks an ordered list of buttons vertically in rows of BUTTON_HEIGHT, each button spanning
 * GetSize rows. On enable, every button is placed in the left column, and its tween target is set
 * to the same row in the right column, so showing a button slides it sideways. entry, exit and
 * buttonDelay tell SideBar in which order and with what stagger to animate the buttons.
 */
using UnityEngine;
using System.Collections.Generic;

public class SideBarLayout : FullInspector.BaseBehavior 
{

    public List<SideBarButton> buttons;
	private static float BUTTON_HEIGHT = 90.41f;
	private static float BUTTON_WIDTH = 500f;

	private enum Column
	{
		Left = -1,
		Right = 0
	}

	public enum Direction
	{
		Forward,
		Reverse
	}

	public Direction entry { get; private set; }
	public Direction exit { get; private set; }
	public float buttonDelay { get; private set; }

	public bool showBackButton;

	[SerializeField]
	protected string title;

	protected virtual void OnEnable()
	{
		Reposition(Column.Left);
		for(int i = 0; i < buttons.Count; i++)
		{
			buttons[i].Init(GetPosition(GetButtonOffset(i), Column.Right));
		}
	}

	[ContextMenu("Move to Left Column")]
	public void MoveToLeft()
	{
		Reposition(Column.Left);
	}

	[ContextMenu("Move to Right Column")]
	public void MoveToRight()
	{
		Reposition(Column.Right);
	}

	private void Reposition(Column col)
	{
		int pos = 0;
		for(int i = 0; i < buttons.Count; i++)
		{
			// Centers a multi-row button on its span: start row plus size/2 minus 0.5. A first
			// button of size 2 sits at row 0.5, and a following size-1 button at row 2.
			buttons[i].transform.localPosition = GetPosition(pos + buttons[i].GetSize()/2f - 0.5f, col);
			pos += buttons[i].GetSize();
		}
	}

	public virtual void SetTitle(TitleScroller scroller)
	{
		scroller.SetText(title);
	}

	private float GetButtonOffset(int index)
	{
		int total = 0;
		for(int i = 0; i < index; i++)
		{
			total += buttons[i].GetSize();
		}
		// Same centering rule as Reposition, with the start row rebuilt by summing the sizes
		// before index.
		return total + buttons[index].GetSize() / 2f - .5f;
	}

	private Vector3 GetPosition(float row, Column col)
	{
		// The column's enum value times the width gives x: Left is -500 and Right is 0. Rows run
		// downward, so y is negative.
		return new Vector3((int) col * BUTTON_WIDTH, -row * BUTTON_HEIGHT, 0);
	}
}
