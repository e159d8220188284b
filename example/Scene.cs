// The scene, as the editor's scene file would hold it: the game's objects, their components and the
// values set on them in the inspector, and the resources the code loads by path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using WPM;

/// <summary>
/// Builds in code the objects, components and member values the game's scripts expect, and
/// registers the resources they load by path with Engine. Build creates an instance and runs
/// BuildScene, which makes objects through Obj, which records parentless ones in roots for Host's
/// search, and components through Add and Set, which write members by name through reflection
/// whatever their access. Order matters: objects are created in the order the code lists them, and
/// references between layouts are set only once all of them exist. The public fields hand Host the
/// pieces it taps, inspects and prints.
/// </summary>
public class Scene
{
	public Game game;
	public World world;
	public WorldMapGlobe globe;
	public Camera camera;
	public UI ui;
	public SideBar sideBar;
	public TitleScroller title;
	public TweenPosition backTween;
	public GameObject uiRoot;
	public GameObject confirmPanel;
	public GameObject confirmTouch;
	/// <summary>
	/// Parentless objects in creation order; Host walks these to find every object, so anything
	/// missing from the list cannot be tapped or shown.
	/// </summary>
	public readonly List<GameObject> roots = new List<GameObject>();

	/// <summary>
	/// Colour of an unearned continent star.
	/// </summary>
	private static readonly Color grey = new Color(0.6f, 0.6f, 0.6f);
	/// <summary>
	/// A straight 0 to 1 curve shared by the tweens, tickers and progress bars.
	/// </summary>
	private static readonly AnimationCurve linear = AnimationCurve.Linear(0, 0, 1, 1);

	/// <summary>Builds the scene; call it inside Engine.LoadScene.</summary>
	public static Scene Build()
	{
		Scene s = new Scene();
		s.BuildScene();
		return s;
	}

	#region Building helpers

	/// <summary>
	/// A child takes its parent's layer at creation, so a layer set on the parent later does not
	/// reach it. SetActive runs last, after the parent is set.
	/// </summary>
	private GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent.transform;
			go.layer = parent.layer;
		}
		else
		{
			roots.Add(go);
		}
		go.SetActive(active);
		return go;
	}

	/// <summary>Adds a component and sets its serialized members from values' properties.</summary>
	private static T Add<T>(GameObject go, object values = null) where T : Component
	{
		// values may be any object, usually anonymous; each of its public properties is copied to
		// the member of the same name, and an unknown name throws ArgumentException.
		T c = go.AddComponent<T>();
		if (values != null)
		{
			Set(c, values);
		}
		return c;
	}

	private static void Set(object target, object values)
	{
		foreach (PropertyInfo p in values.GetType().GetProperties())
		{
			Set(target, p.Name, p.GetValue(values));
		}
	}

	/// <summary>Sets a serialized member, as the inspector does, whatever its access.</summary>
	public static void Set(object target, string member, object value)
	{
		// DeclaredOnly plus walking BaseType reaches private members of base classes, which a
		// lookup on the derived type alone would miss; the most derived declaring type wins.
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for (Type t = target.GetType(); t != null; t = t.BaseType)
		{
			// At each level a field is tried before a property.
			FieldInfo f = t.GetField(member, flags);
			if (f != null)
			{
				f.SetValue(target, value);
				return;
			}
			PropertyInfo p = t.GetProperty(member, flags);
			// A property without any setter is skipped and the search goes on to the base type.
			if (p != null && p.GetSetMethod(true) != null)
			{
				p.SetValue(target, value);
				return;
			}
		}
		throw new ArgumentException(target.GetType().Name + " has no member " + member);
	}

	/// <summary>A tween that waits to be played, as tweens in a scene do.</summary>
	public static T Tween<T>(GameObject go, float duration, object values = null) where T : UITweener
	{
		T tween = Add<T>(go, values);
		// Set after values, so the duration argument overrides any duration in values.
		tween.duration = duration;
		// Disabled so the tween does not play until something enables it.
		tween.enabled = false;
		return tween;
	}

	private static UILabel Label(GameObject parent, string name, string text)
	{
		// Unlike Obj, this neither adds to roots nor copies the parent's layer; labels are found
		// by walking their parents.
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return Add<UILabel>(go, new { text = text });
	}

	private static UISprite Sprite(GameObject parent, string name, string spriteName, bool active = true)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.SetActive(active);
		return Add<UISprite>(go, new { spriteName = spriteName });
	}

	private static List<EventDelegate> Calls(params EventDelegate.Callback[] callbacks)
	{
		// Wraps each callback in an EventDelegate, for a Sequence step's actions.
		return callbacks.Select(c => new EventDelegate(c)).ToList();
	}

	/// <summary>
	/// A side bar button: the button component, then what setters come before its UIButton, then
	/// the UIButton, ScaleOnClick, its tween and its label.
	/// </summary>
	private T Button<T>(GameObject parent, string name, string text, EventDelegate.Callback onClick = null, Action<GameObject> setters = null, bool clickable = true) where T : SideBarButton
	{
		GameObject go = Obj(name, parent);
		// Every side bar button starts at size 1.
		T button = Add<T>(go, new { size = 1 });
		if (setters != null)
		{
			// setters run before the UIButton is added, so a setter component precedes it on the
			// object.
			setters(go);
		}
		// Non-clickable buttons get no UIButton, so Host's first two tap passes skip them and only
		// a plain name match finds them.
		if (clickable)
		{
			UIButton uiButton = Add<UIButton>(go);
			if (onClick != null)
			{
				EventDelegate.Add(uiButton.onClick, onClick);
			}
		}
		Add<ScaleOnClick>(go);
		Tween<TweenPosition>(go, 0.3f);
		if (text != null)
		{
			// A null text leaves the button without this "Label" child; callers that need a label
			// then add their own.
			Label(go, "Label", text);
		}
		return button;
	}

	private SideBarButton Button(GameObject parent, string name, string text, EventDelegate.Callback onClick = null, Action<GameObject> setters = null, bool clickable = true)
	{
		return Button<SideBarButton>(parent, name, text, onClick, setters, clickable);
	}

	private static void Layout(SideBarLayout layout, string title, bool back, params SideBarButton[] buttons)
	{
		// Every layout shares the 0.05 button delay; buttons are appended in the order given.
		Set(layout, new { title = title, showBackButton = back, buttonDelay = 0.05f });
		layout.buttons.AddRange(buttons);
	}

	private TitleScroller Scroller(GameObject parent, string name, string text)
	{
		// Two labels, the second empty; Host's Text reports only the scroller's current one.
		GameObject go = Obj(name, parent);
		UILabel a = Label(go, name + " A", text);
		UILabel b = Label(go, name + " B", "");
		return Add<TitleScroller>(go, new { label1 = a, label2 = b, length = 400f, tweenDuration = 0.3f, tweenCurve = linear, direction = TitleScroller.ScrollDirection.Left });
	}

	private NumberTicker Ticker(GameObject parent, string suffix)
	{
		GameObject go = Obj("Value", parent);
		// The ticker's label starts at "0" on an object named "Value".
		Add<UILabel>(go, new { text = "0" });
		return Add<NumberTicker>(go, new { suffix = suffix, decimalPlaces = 0, curve = linear });
	}

	private ProgressBar Progress(GameObject parent)
	{
		GameObject go = Obj("Progress", parent);
		UISprite fill = Sprite(go, "Fill", null);
		UILabel value = Label(go, "Percent", "");
		// The bar slides 40 down and grows from zero height to full, both over 0.3 seconds once
		// enabled.
		TweenPosition pos = Tween<TweenPosition>(go, 0.3f, new { from = Vector3.zero, to = new Vector3(0, -40, 0) });
		TweenScale scale = Tween<TweenScale>(go, 0.3f, new { from = new Vector3(1, 0, 1), to = Vector3.one });
		// valueMultiplier 100 with the suffix makes the label read as a percentage conquered.
		return Add<ProgressBar>(go, new { foreground = fill, valueLabel = value, valueMultiplier = 100, decimalPlaces = 0, valueSuffix = "% conquered", posTween = pos, scaleTween = scale, valueChangeAnimation = linear });
	}

	#endregion

	private void BuildScene()
	{
		// Registered before any object is made, so code that loads these paths finds them.
		Engine.AddResource("World/octa_texture", new Material("octa_texture"));
		Engine.AddResource("World/duo_texture", new Material("duo_texture"));

		// The camera and the globe come first, so their Start has run when the intro asks for them.
		GameObject cameraObject = Obj("Main Camera");
		cameraObject.tag = "MainCamera";
		// The camera sits 2.2 in front of the globe on z, which Host's facing test measures
		// against.
		cameraObject.transform.localPosition = new Vector3(0, 0, -2.2f);
		camera = Add<Camera>(cameraObject);
		GameCamera gameCamera = Add<GameCamera>(cameraObject, new { curve = linear, duration = 0.5f, offset = 0.06f });

		GameObject globeObject = Obj("Globe");
		// The globe alone is put on layer 8.
		globeObject.layer = 8;
		// Zoom runs from -3 to -1.2, and rotation is limited to 60 degrees.
		world = Add<World>(globeObject, new
		{
			manualRotationSpeed = 10f, autoRotationDuration = 1.5f, zoomSpeed = 5f, maxAngle = 60f,
			minZoom = -3f, maxZoom = -1.2f, zoomNormalizingFactor = 100f, testingCountry = "France"
		});
		globe = Add<WorldMapGlobe>(globeObject);
		Add<WorldMapCalculator>(globeObject);
		Add<Renderer>(globeObject);
		Add<SphereCollider>(globeObject, new { radius = 0.5f });
		// Shrinks the globe from full size to 0.9 over 0.5 seconds; UI receives it as worldScale.
		TweenScale worldScale = Tween<TweenScale>(globeObject, 0.5f, new { from = Vector3.one, to = new Vector3(0.9f, 0.9f, 0.9f) });

		GameObject gameObject = Obj("Game");
		gameObject.tag = "GameController";
		game = Add<Game>(gameObject);
		GoogleAnalyticsV3 analytics = Add<GoogleAnalyticsV3>(gameObject);
		Add<StoreController>(gameObject);

		uiRoot = Obj("UI Root");
		Add<UIRoot>(uiRoot);
		GameObject uiObject = Obj("UI", uiRoot);
		ui = Add<UI>(uiObject);

		// The side bar: its panel, title and back button; the layouts are its children.
		GameObject sideBarObject = Obj("SideBar", uiRoot);
		sideBar = Add<SideBar>(sideBarObject);
		// Slides the side bar from x -700 to x -200 over 0.4 seconds.
		TweenPosition panelTween = Tween<TweenPosition>(sideBarObject, 0.4f, new { from = new Vector3(-700, 0, 0), to = new Vector3(-200, 0, 0) });
		title = Scroller(sideBarObject, "Title", "");
		GameObject back = Obj("Back", sideBarObject);
		EventDelegate.Add(Add<UIButton>(back).onClick, ui.BackPressed);
		// Slides the back button from x -100 to 0 at y 60; Host treats it as shown only past
		// halfway.
		backTween = Tween<TweenPosition>(back, 0.3f, new { from = new Vector3(-100, 60, 0), to = new Vector3(0, 60, 0) });
		Label(back, "Label", "Back");
		Set(sideBar, new { panelTween = panelTween, title = title, backButtonTween = backTween });

		// The score button, shared by the round layouts.
		GameObject scoreObject = Obj("Score", sideBarObject, false);
		ScoreLabel scoreLabel = Add<ScoreLabel>(scoreObject);
		// Built by hand rather than through Button: a SharedSideBarButton with its ScoreLabel, a
		// ScaleOnClick and a tween, but no UIButton and no "Label" child.
		SharedSideBarButton score = Add<SharedSideBarButton>(scoreObject, new { size = 1, score = scoreLabel });
		Add<ScaleOnClick>(scoreObject);
		Tween<TweenPosition>(scoreObject, 0.3f);
		// The anonymous object's values are evaluated in order, so the child labels, score
		// scroller and top border are created under the score object in that order.
		Set(scoreLabel, new
		{
			scoreLabel = Label(scoreObject, "Score Label", "Score"),
			scoreScroller = Scroller(scoreObject, "Score Value", "0"),
			dummyText = Label(scoreObject, "Score Text", "0"),
			attemptsLabel = Label(scoreObject, "Attempts", ""),
			topBorder = Obj("Top Border", scoreObject)
		});

		// Game type.
		GameObject typeObject = Obj("GameTypeLayout", sideBarObject, false);
		GameTypeLayout typeLayout = Add<GameTypeLayout>(typeObject);
		SideBarButton nameButton = TypeButton(typeObject, "Name the Country", Game.Type.NameTheCountry);
		SideBarButton findButton = TypeButton(typeObject, "Find the Country", Game.Type.FindTheCountry);
		// Unlike the other type buttons, this one has ConquerPressed as its click handler and gets
		// a lock sprite and progress bar instead of a trophy counter.
		SideBarButton conquerButton = Button(typeObject, "Conquer the World", "Conquer the World", typeLayout.ConquerPressed,
			go => Add<GameTypeSetter>(go, new { type = Game.Type.ConquerNameCountry }));
		UISprite conquerLock = Sprite(conquerButton.gameObject, "Locked", "locked");
		ProgressBar typeProgress = Progress(conquerButton.gameObject);
		SideBarButton quitButton = Button(typeObject, "Quit", "Quit", game.ExitGame);
		Layout(typeLayout, "Choose a Game", false, nameButton, findButton, conquerButton, quitButton);

		// Difficulty.
		GameObject difficultyObject = Obj("DifficultyLayout", sideBarObject, false);
		DifficultySidebar difficultyLayout = Add<DifficultySidebar>(difficultyObject);
		// Only Advanced gets a click handler and a lock sprite.
		SideBarButton beginner = DifficultyButton(difficultyObject, Game.Difficulty.Beginner, null);
		SideBarButton intermediate = DifficultyButton(difficultyObject, Game.Difficulty.Intermediate, null);
		SideBarButton advanced = DifficultyButton(difficultyObject, Game.Difficulty.Advanced, difficultyLayout.AdvancedPressed);
		UISprite advancedLock = Sprite(advanced.gameObject, "Locked", "locked");
		Layout(difficultyLayout, "Choose a Difficulty", true, beginner, intermediate, advanced);

		// Continent.
		GameObject continentObject = Obj("ContinentLayout", sideBarObject, false);
		SideBarLayout continentLayout = Add<SideBarLayout>(continentObject);
		// "Oceania" maps to Continent.Australia and "The World" to Continent.All; the names are
		// also what tap matches.
		SideBarButton[] continents = new[]
		{
			ContinentButton(continentObject, "Africa", Continent.Africa),
			ContinentButton(continentObject, "The Americas", Continent.Americas),
			ContinentButton(continentObject, "Asia", Continent.Asia),
			ContinentButton(continentObject, "Oceania", Continent.Australia),
			ContinentButton(continentObject, "Europe", Continent.Europe),
			ContinentButton(continentObject, "The World", Continent.All)
		};
		Layout(continentLayout, "Choose a Continent", true, continents);

		// Find the Country.
		GameObject findObject = Obj("FindCountryLayout", sideBarObject, false);
		FindCountryLayout findLayout = Add<FindCountryLayout>(findObject);
		// A non-clickable button with empty text; the layout gets its label, found even while the
		// layout is inactive.
		SideBarButton findLabel = Button(findObject, "Country", "", clickable: false);
		Set(findLayout, new { countryLabel = findLabel.GetComponentInChildren<UILabel>(true) });
		Layout(findLayout, "Find the Country", true, score, findLabel);

		// Name the Country.
		GameObject nameObject = Obj("NameCountryLayout", sideBarObject, false);
		NameCountryLayout nameLayout = Add<NameCountryLayout>(nameObject, new { scoreLabel = scoreLabel });
		// The four choice buttons start with empty text.
		Layout(nameLayout, "Name the Country", true, score,
			Button(nameObject, "Choice 1", ""), Button(nameObject, "Choice 2", ""),
			Button(nameObject, "Choice 3", ""), Button(nameObject, "Choice 4", ""));

		// One question's result.
		GameObject questionObject = Obj("QuestionCompleteLayout", sideBarObject, false);
		QuestionCompleteLayout questionLayout = Add<QuestionCompleteLayout>(questionObject);
		SideBarButton result = Button(questionObject, "Result", "", clickable: false);
		GameObject resultIcon = Obj("Result Icon", result.gameObject);
		MultiSprite resultSprite = Add<MultiSprite>(resultIcon);
		// The result icon's single sprite is registered with the MultiSprite.
		resultSprite.sprites.Add(Add<UISprite>(resultIcon));
		Tween<TweenScale>(resultIcon, 0.3f, new { from = Vector3.zero, to = Vector3.one });
		SideBarButton countryName = Button(questionObject, "Country", "", clickable: false);
		SideBarButton next = Button(questionObject, "Next", "Next", game.ProgressGame);
		SideBarButton info = Button(questionObject, "Info", "Info", questionLayout.InfoButtonPressed);
		// The result label, country label, result sprite names and particle effect are set here;
		// autoMove is off, so the layout does not move on by itself.
		Set(questionLayout, new
		{
			correctLabel = result.GetComponentInChildren<UILabel>(true), countryLabel = countryName.GetComponentInChildren<UILabel>(true),
			successSprite = resultSprite, correctSpriteName = "correct", incorrectSpriteName = "incorrect",
			particleEffect = Add<ParticleSystem>(resultIcon), autoMove = false, autoMoveDelay = 3
		});
		Layout(questionLayout, "", true, score, result, countryName, info, next);

		// The round's result.
		GameObject completeObject = Obj("GameCompleteLayout", sideBarObject, false);
		GameCompleteLayout completeLayout = Add<GameCompleteLayout>(completeObject);
		SideBarButton marks = Button(completeObject, "Marks", "Marks", clickable: false);
		// The star has no text, so Button adds no label; its unlock label is added below, and the
		// button starts inactive.
		StarSideBarButton star = Button<StarSideBarButton>(completeObject, "Star", null, clickable: false);
		star.gameObject.SetActive(false);
		GameObject starIcon = Obj("Star Icon", star.gameObject);
		Add<UISprite>(starIcon, new { spriteName = "star_full" });
		Set(star, new
		{
			starTween = Tween<TweenScale>(starIcon, 0.5f, new { from = Vector3.zero, to = Vector3.one }),
			starParticle = Add<ParticleSystem>(starIcon),
			starUnlockLabel = Label(star.gameObject, "Label", "")
		});
		SideBarButton percentage = Button(completeObject, "Percentage", "Percentage", clickable: false);
		// The ticker sits under the Marks button, which keeps its own "Marks" label beside it.
		NumberTicker completeMarks = Ticker(marks.gameObject, "");
		Set(completeLayout, new
		{
			starButton = star, markLabel = completeMarks,
			resultLabelTween = Tween<TweenScale>(completeMarks.gameObject, 0.3f, new { from = new Vector3(1.2f, 1.2f, 1), to = Vector3.one }),
			percentageLabel = Ticker(percentage.gameObject, "%")
		});
		// Play Again calls game.StartGame and Menu calls ui.SoftRestart, while the conquer
		// layout's Menu calls ui.Restart.
		Layout(completeLayout, "Round Complete", false, marks, percentage,
			Button(completeObject, "Play Again", "Play Again", game.StartGame), Button(completeObject, "Menu", "Menu", ui.SoftRestart));

		// A conquer level's result.
		GameObject conquerObject = Obj("ConquerCompleteLayout", sideBarObject, false);
		ConquerCompleteLayout conquerLayout = Add<ConquerCompleteLayout>(conquerObject);
		SideBarButton pass = Button(conquerObject, "Level", "", clickable: false);
		SideBarButton conquerMarks = Button(conquerObject, "Marks", "Marks", clickable: false);
		SideBarButton conquerPercentage = Button(conquerObject, "Percentage", "Percentage", clickable: false);
		// Has no label; its content is the progress bar added below.
		SideBarButton progressButton = Button(conquerObject, "Progress", null, clickable: false);
		SideBarButton continueButton = Button(conquerObject, "Continue", "Continue", conquerLayout.ContinuePressed);
		NumberTicker levelMarks = Ticker(conquerMarks.gameObject, "");
		Set(conquerLayout, new
		{
			markLabel = levelMarks,
			resultLabelTween = Tween<TweenScale>(levelMarks.gameObject, 0.3f, new { from = new Vector3(1.2f, 1.2f, 1), to = Vector3.one }),
			percentageLabel = Ticker(conquerPercentage.gameObject, "%"),
			progressBar = Progress(progressButton.gameObject),
			nextButtonLabel = continueButton.GetComponentInChildren<UILabel>(true),
			passLabel = pass.GetComponentInChildren<UILabel>(true),
			lockedSprite = Sprite(continueButton.gameObject, "Locked", "locked", false).gameObject
		});
		Layout(conquerLayout, "Conquer the World", false, pass, conquerMarks, conquerPercentage, progressButton, continueButton,
			Button(conquerObject, "Menu", "Menu", ui.Restart));

		// The Pro upgrade.
		GameObject upgradeObject = Obj("UpgradeLayout", sideBarObject, false);
		UpgradeLayout upgradeLayout = Add<UpgradeLayout>(upgradeObject);
		SideBarButton price = Button(upgradeObject, "Price", "", clickable: false);
		// No label from Button; its text comes from the scroller and dummy text set below.
		SideBarButton purchase = Button(upgradeObject, "Purchase", null, upgradeLayout.PurchasePressed);
		Set(upgradeLayout, new
		{
			priceLabel = price.GetComponentInChildren<UILabel>(true), scroller = Scroller(purchase.gameObject, "Purchase Title", ""),
			sideBar = sideBar, dummyText = Label(purchase.gameObject, "Purchase Text", "")
		});
		Layout(upgradeLayout, "Upgrade to Pro", true, price, purchase);

		// Set here because the upgrade layout is built after the layouts that point to it.
		Set(typeLayout, new { upgradeLayout = upgradeLayout, sideBar = sideBar, ui = ui, lockedSprite = conquerLock.gameObject, progressBar = typeProgress });
		Set(difficultyLayout, new { lockedIcon = advancedLock.gameObject, upgradeLayout = upgradeLayout, sideBar = sideBar });
		Set(conquerLayout, new { upgradeLayout = upgradeLayout, sideBar = sideBar });

		// The confirm panel, with a catcher for touches outside it.
		confirmPanel = Obj("ConfirmPanel", uiRoot, false);
		ConfirmPanel confirm = Add<ConfirmPanel>(confirmPanel);
		confirmTouch = Obj("ConfirmTouch", confirmPanel);
		Add<ConfirmTouch>(confirmTouch, new { confirm = confirm });
		GameObject ok = Obj("OK", confirmPanel);
		EventDelegate.Add(Add<UIButton>(ok).onClick, confirm.OkPressed);
		Label(ok, "Label", "OK");
		GameObject cancel = Obj("Cancel", confirmPanel);
		EventDelegate.Add(Add<UIButton>(cancel).onClick, confirm.CancelPressed);
		Label(cancel, "Label", "Cancel");

		// The intro, with the step numbers UI moves to, and the short intro.
		GameObject introObject = Obj("Intro Sequence", gameObject);
		Sequence intro = Add<Sequence>(introObject);
		// Only Name and Find are watched here, not Conquer; on the difficulty step Advanced is
		// watched through AdvancedPressedSubsequence instead.
		Sequence.Subsequence waitType = Add<ButtonPressedSubsequence>(Obj("Wait for Game Type", introObject), new { buttons = Buttons(nameButton, findButton) });
		Sequence.Subsequence waitDifficulty = Add<ButtonPressedSubsequence>(Obj("Wait for Difficulty", introObject), new { buttons = Buttons(beginner, intermediate) });
		Sequence.Subsequence waitAdvanced = Add<AdvancedPressedSubsequence>(Obj("Wait for Advanced", introObject), new { sidebar = difficultyLayout });
		Sequence.Subsequence waitContinent = Add<ButtonPressedSubsequence>(Obj("Wait for Continent", introObject), new { buttons = Buttons(continents) });
		intro.steps = new List<Sequence.Step>
		{
			Step(Calls(world.PassiveRotate)),
			Step(Calls(ui.OpenSideBar)),
			Step(Calls()),
			Step(Calls(() => sideBar.ChangeButtonSet(typeLayout))),
			Step(Calls()),
			Step(Calls(), waitType),
			Step(Calls(() => sideBar.ChangeButtonSet(difficultyLayout))),
			Step(Calls(), waitDifficulty, waitAdvanced),
			Step(Calls(() => sideBar.ChangeButtonSet(continentLayout))),
			Step(Calls(), waitContinent),
			Step(Calls(game.StartGame))
		};
		Sequence shortIntro = Add<Sequence>(Obj("Short Intro Sequence", gameObject));
		shortIntro.steps = new List<Sequence.Step>
		{
			Step(Calls(world.PassiveRotate)),
			Step(Calls(ui.OpenSideBar)),
			Step(Calls(() => intro.MoveTo(3)))
		};

		// infoFile wraps the embedded country.csv. The highlight curve rises from 0 to 1 by the
		// halfway point, then holds.
		Set(game, new
		{
			googleAnalytics = analytics, infoFile = new TextAsset(ReadInfoFile()) { name = "country.csv" }, rotator = world, ui = ui,
			highlightColor = new Color(1f, 0.8f, 0f), incorrectColor = new Color(0.9f, 0.2f, 0.2f), highlightCorrect = true,
			highlightCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 1)), highlightDuration = 5f
		});
		// UI gets the side bar, camera, globe scale tween, both intros, the confirm panel and
		// every layout.
		Set(ui, new
		{
			sideBar = sideBar, gameCamera = gameCamera, worldScale = worldScale, introSequence = intro, shortIntroSequence = shortIntro,
			confirmPanel = confirm, gameTypeLayout = typeLayout, difficultyLayout = difficultyLayout, continentLayout = continentLayout,
			findCountryLayout = findLayout, nameCountryLayout = nameLayout, questionCompleteLayout = questionLayout,
			gameCompleteLayout = completeLayout, conquerCompleteLayout = conquerLayout, upgradeLayout = upgradeLayout
		});

		// The blackout panel's prefab, which the store copies under the UI root.
		GameObject blackout = Obj("BlackoutPanel");
		Add<UIWidget>(blackout, new { color = new Color(0, 0, 0, 0) });
		// The blocking collider starts disabled, and the alpha tween fades to 0.8 black.
		Collider blocker = Add<Collider>(blackout);
		blocker.enabled = false;
		Add<BlackoutPanel>(blackout, new { alphaTween = Tween<TweenAlpha>(blackout, 0.3f, new { from = 0f, to = 0.8f }), collider = blocker });
		roots.Remove(blackout);
		Engine.AddResource("Prefabs/UI/BlackoutPanel", blackout);
	}

	private SideBarButton TypeButton(GameObject parent, string name, Game.Type type)
	{
		// The button's name and text are the same, so tap matches it either way.
		SideBarButton button = Button(parent, name, name, null, go => Add<GameTypeSetter>(go, new { type = type }));
		GameObject counter = Obj("Trophies", button.gameObject);
		// Each type button counts trophies for its own game type through _gameType.
		Add<TrophyCounter>(counter, new
		{
			useStringFormatting = true, formatString = "%n/%t trophies", _gameType = type,
			trophySprite = Add<UISprite>(counter), label = Add<UILabel>(counter)
		});
		return button;
	}

	private SideBarButton DifficultyButton(GameObject parent, Game.Difficulty difficulty, EventDelegate.Callback onClick)
	{
		// Name and text both come from the enum, such as "Beginner".
		return Button(parent, difficulty.ToString(), difficulty.ToString(), onClick, go => Add<DifficultySetter>(go, new { difficulty = difficulty }));
	}

	private SideBarButton ContinentButton(GameObject parent, string name, Continent continent)
	{
		SideBarButton button = Button(parent, name, name, null, go => Add<ContinentSetter>(go, new { continent = continent }));
		GameObject star = Obj("Star", button.gameObject);
		// Shows a full gold star or an empty grey one, taking game type and difficulty from the
		// game.
		Add<StarToggle>(star, new
		{
			sprite = Add<UISprite>(star), unacquiredSpriteName = "star_empty", acquiredSpriteName = "star_full",
			unacquiredColor = grey, acquiredColor = new Color(1f, 0.8f, 0f), getTypeFromGame = true, getDifficultyFromGame = true, continent = continent
		});
		return button;
	}

	private static List<UIButton> Buttons(params SideBarButton[] buttons)
	{
		// Every button passed here is clickable, so each has a UIButton.
		return buttons.Select(b => b.GetComponent<UIButton>()).ToList();
	}

	private static Sequence.Step Step(List<EventDelegate> actions, params Sequence.Subsequence[] subsequences)
	{
		return new Sequence.Step { actions = actions, subsequences = subsequences.ToList() };
	}

	private static string ReadInfoFile()
	{
		// Reads country.csv from the resources embedded in Game's assembly; if it is absent,
		// GetManifestResourceStream returns null and the StreamReader constructor throws.
		using (StreamReader reader = new StreamReader(typeof(Game).Assembly.GetManifestResourceStream("country.csv")))
		{
			return reader.ReadToEnd();
		}
	}
}
