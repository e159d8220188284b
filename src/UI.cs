/*
 * Connects gameplay to the sidebar. Opening or closing the bar also shifts the camera and plays
 * the world scale tween. Each game stage puts its own layout on the bar, and the back button is
 * routed by whichever layout is current. Start runs the intro sequence and forwards the bar's open
 * and close events to the sideBarOpened and sideBarClosed lists. MenuOpen counts four layouts as
 * menus.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI : FullInspector.BaseBehavior
{
	
	[SerializeField] 
	private SideBar sideBar;

	[SerializeField]
	private GameCamera gameCamera;
	[SerializeField]
	private TweenScale worldScale;
	[SerializeField]
	private Sequence introSequence;
	[SerializeField]
	private Sequence shortIntroSequence;
	[SerializeField]
	private ConfirmPanel confirmPanel;
	[SerializeField]
	private GameTypeLayout gameTypeLayout;
	[SerializeField]
	private DifficultySidebar difficultyLayout;
	[SerializeField]
	private SideBarLayout continentLayout;
	[SerializeField]
	private FindCountryLayout findCountryLayout;
	[SerializeField]
	private NameCountryLayout nameCountryLayout;
	[SerializeField]
	private QuestionCompleteLayout questionCompleteLayout;
	[SerializeField]
	private GameCompleteLayout gameCompleteLayout;
	[SerializeField]
	private ConquerCompleteLayout conquerCompleteLayout;
	[SerializeField]
	private UpgradeLayout upgradeLayout;

	
	[HideInInspector]
	public List<EventDelegate> sideBarClosed;
	[HideInInspector]
	public List<EventDelegate> sideBarOpened;

    void Start()
    {	
		Restart();
		// The lists are read when the event fires, so delegates added after Start are still
		// called.
		sideBar.onOpen = new EventDelegate(() => { EventDelegate.Execute(sideBarOpened); } );
		sideBar.onClose = new EventDelegate(() => { EventDelegate.Execute(sideBarClosed); } );
    }

	#region Intro Sequences

	public void Restart()
	{
		introSequence.Execute();
	}

	public void SoftRestart()
	{
		shortIntroSequence.Execute();
	}

	#endregion

    #region Public Sidebar Functions

    public void OpenSideBar()
    {        
        sideBar.Open();
		// The bar, camera and world scale move together. CloseSideBar reverses all three.
		gameCamera.ShiftRight();
		worldScale.PlayForward();
    }

    public void CloseSideBar()
    {        
        sideBar.Close();
		gameCamera.Center();
		worldScale.PlayReverse();
    }

    public void SetFindCountrySideBar(string countryName)
    {
        findCountryLayout.SetCountryLabel(countryName);
        sideBar.ChangeButtonSet(findCountryLayout);
    }

    public void SetNameCountrySideBar()
    {
        sideBar.ChangeButtonSet(nameCountryLayout);
    }
    #endregion

	public void OpenCountryConfirm(WPM.Country c)
	{
		// Both delegates capture the clicked country and hand it to Game on confirm or cancel.
		confirmPanel.OpenPanel(
			new EventDelegate(() => { Game.instance.CountryClicked(c); }), 
			new EventDelegate(() => { Game.instance.CountryCanceled(c); })
		);
	}

    public void ShowCompleteDialog(bool correct, CountryInfo countryToShow)
    {        
        questionCompleteLayout.Init(correct, countryToShow);
        sideBar.ChangeButtonSet(questionCompleteLayout);
    }

    public void ShowGameCompleteDialog(int correct, int totalQuestions)
    {
        gameCompleteLayout.SetData(correct, totalQuestions);
        sideBar.ChangeButtonSet(gameCompleteLayout);
    }

	public void ShowConquerCompleteDialog(int correct, int totalQuestions)
	{
		conquerCompleteLayout.SetData(correct, totalQuestions);
		sideBar.ChangeButtonSet(conquerCompleteLayout);
	}

	public void ConquerWorldPressed()
	{
		introSequence.MoveTo(10);
	}
	
	public bool MenuOpen()
	{
		return sideBar.currentLayout == gameTypeLayout ||
			sideBar.currentLayout == difficultyLayout ||
			sideBar.currentLayout == continentLayout ||
			sideBar.currentLayout == upgradeLayout;
	}
	
	public void BackPressed()
	{
		// Any open confirm panel is closed first, whatever the current layout.
		confirmPanel.Close();
		// The menu layouts step one level back: difficulty returns to game type, and continent
		// returns to difficulty.
		if(sideBar.currentLayout == difficultyLayout)
		{
			sideBar.ChangeButtonSet(gameTypeLayout);
			introSequence.MoveTo(5);
		}
		else if(sideBar.currentLayout == continentLayout)
		{
			sideBar.ChangeButtonSet(difficultyLayout);
			introSequence.MoveTo(7);
		}
		else if(sideBar.currentLayout == upgradeLayout)
		{
			// The upgrade layout returns to whatever layout was stored on it.
			upgradeLayout.BackPressed();
		}
        else if (sideBar.currentLayout == findCountryLayout || sideBar.currentLayout == nameCountryLayout || sideBar.currentLayout == questionCompleteLayout)
        {
			Game.Type type = Game.instance.GetGameType();
			// Conquer games resume world rotation, FindTheCountry and Default replay the short
			// intro, and other types only get the country color reset.
			if(type == Game.Type.ConquerFindCountry || type == Game.Type.ConquerNameCountry)
			{
				Game.instance.GetWorld().PassiveRotate();
				introSequence.MoveTo(3);
			}
			else if(type == Game.Type.FindTheCountry || type == Game.Type.Default)
			{
				SoftRestart();
			}

            Game.instance.ResetCountryColor();
        }
		else if(sideBar.currentLayout == conquerCompleteLayout)
		{
			Game.instance.ResetCountryColor();
			// After a finished conquest, the full intro replays.
			Restart();
		}
	}
}
