/*
 * Builds small scenes in code with Engine.LoadScene, steps frames by hand and drives the widgets
 * through UICamera presses and releases, checking toggles, sliders, input fields, press scaling,
 * palettes, multi-sprites, tickers, progress bars, title scrolling, frame rate and viewports. Each
 * test instance sends Engine output to its own StringWriter, and Dispose fails the test if any of
 * it mentions an exception. Private fields are set through Scene.Set and tweens made through
 * Scene.Tween while the scene loads. Time passes only through Frames or Engine.Frame, so tween and
 * ticker progress follows the seconds passed there.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The widgets, as components on a scene's objects driven by the messages they answer.</summary>
public class WidgetTests : IDisposable
{
	private readonly System.IO.StringWriter output = new System.IO.StringWriter();

	/// <summary>
	/// xUnit builds a new instance for each test, so every test gets a fresh writer.
	/// </summary>
	public WidgetTests()
	{
		Engine.Output = output;
	}

	/// <summary>
	/// xUnit calls Dispose after the test body, so a logged exception fails the test even when its
	/// asserts passed.
	/// </summary>
	public void Dispose()
	{
		Assert.DoesNotContain("Exception", output.ToString());
	}

	private static GameObject Obj(string name, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent.transform;
		}
		return go;
	}

	/// <summary>
	/// Scene.Set works by reflection: a setter that throws reaches the caller as a
	/// TargetInvocationException, which the ColorPalette test relies on.
	/// </summary>
	private static void Set(object target, string member, object value)
	{
		Scene.Set(target, member, value);
	}

	private static T Tween<T>(GameObject go) where T : UITweener
	{
		return Scene.Tween<T>(go, 0.2f);
	}

	/// <summary>
	/// Steps in 1/60 s frames while the summed time is below seconds; float error in the sum can
	/// add a final frame.
	/// </summary>
	private static void Frames(float seconds)
	{
		for (float t = 0; t < seconds; t += 1f / 60f)
		{
			Engine.Frame(1f / 60f);
		}
	}

	/// <summary>
	/// Press and release come with no frame between them, so no animation runs in between.
	/// </summary>
	private static void Click(GameObject go)
	{
		UICamera.Press(0, go, Vector2.zero);
		UICamera.Release(0);
	}

	[Fact]
	public void MaterialToggleAnimatesThePressAndFlipsOnRelease()
	{
		MaterialToggle toggle = null;
		TweenScale press = null;
		TweenPosition change = null;
		int changes = 0;
		Engine.LoadScene(() =>
		{
			GameObject go = Obj("Toggle");
			GameObject knob = Obj("Knob", go);
			press = Tween<TweenScale>(knob);
			change = Tween<TweenPosition>(go);
			toggle = go.AddComponent<MaterialToggle>();
			Set(toggle, "toBeAnimated", new List<GameObject> { knob });
			Set(toggle, "changeAnimations", new List<UITweener> { change });
			EventDelegate.Add(toggle.onChange, () => changes++);
		});
		Frames(0.1f);
		UICamera.Press(0, toggle.gameObject, Vector2.zero);
		Frames(0.05f);
		// The press tween plays forward while held; the value flips only on release, firing
		// onChange once and starting the change animation.
		Assert.True(press.enabled && press.amountPerDelta > 0);
		UICamera.Release(0);
		Assert.True(toggle.value);
		Assert.Equal(1, changes);
		Assert.True(change.enabled);
		Frames(1f);
		// After a second the press tween has run back to 0 and the change tween has reached its
		// end.
		Assert.Equal(0f, press.tweenFactor);
		Assert.Equal(1f, change.tweenFactor);
		// Setting the value it already has fires no onChange, whereas Toggle flips it and fires
		// again.
		toggle.value = true;
		Assert.Equal(1, changes);
		toggle.Toggle();
		Assert.Equal(2, changes);
	}

	[Fact]
	public void MaterialSliderSnapsToItsNearestStep()
	{
		UISlider slider = null;
		Engine.LoadScene(() =>
		{
			GameObject go = Obj("Slider");
			slider = go.AddComponent<UISlider>();
			Tween<TweenScale>(go);
			MaterialSlider material = go.AddComponent<MaterialSlider>();
			Set(material, "slider", slider);
			// The expected 0.5 after release matches stops at quarters, the nearest of which to
			// 0.6 is 0.5 rather than two thirds.
			Set(material, "steps", 4);
			Set(material, "recenterDuration", 0.2f);
		});
		Frames(0.1f);
		slider.value = 0.6f;
		UICamera.Press(0, slider.gameObject, Vector2.zero);
		// Pressing starts the scale tween at once, before any frame runs.
		Assert.True(slider.GetComponent<TweenScale>().enabled);
		UICamera.Release(0);
		Frames(0.5f);
		Assert.Equal(0.5f, slider.value, 4);
	}

	[Fact]
	public void MaterialInputStaysSelectedForItsAutoCompleteBox()
	{
		MaterialInput input = null;
		UILabel prompt = null;
		GameObject suggestion = null, elsewhere = null;
		Engine.LoadScene(() =>
		{
			GameObject go = Obj("Input");
			input = go.AddComponent<MaterialInput>();
			prompt = Obj("Prompt", go).AddComponent<UILabel>();
			GameObject box = Obj("Box");
			suggestion = Obj("Suggestion", box);
			elsewhere = Obj("Elsewhere");
			Set(input, "caretHeight", 30);
			Set(input, "underlineTween", Tween<TweenScale>(go));
			Set(input, "promptLabel", prompt);
			// The box sits outside the input's hierarchy; the test checks that clicking inside it
			// still keeps the input selected.
			Set(input, "autoCompleteBox", box.AddComponent<AutoCompleteBox>());
		});
		Click(input.gameObject);
		Assert.True(input.isSelected);
		// Selecting hides the prompt label and, after a few frames, a child widget named Caret
		// exists, sized from caretHeight with width 2.
		Assert.False(prompt.gameObject.activeSelf);
		Frames(0.1f);
		UIWidget caret = Array.Find(input.GetComponentsInChildren<UIWidget>(), w => w.name == "Caret");
		Assert.Equal(30, caret.height);
		Assert.Equal(2, caret.width);

		Click(suggestion);
		Assert.True(input.isSelected);
		Click(input.gameObject);
		// A click on an object outside both the input and its box deselects it and brings the
		// prompt back.
		Click(elsewhere);
		Assert.False(input.isSelected);
		Assert.True(prompt.gameObject.activeSelf);
	}

	[Fact]
	public void ScaleOnClickShrinksWhilePressedUnlessTheButtonIsOff()
	{
		GameObject on = null, off = null;
		Engine.LoadScene(() =>
		{
			on = Obj("On");
			on.AddComponent<UIButton>();
			on.AddComponent<ScaleOnClick>();
			off = Obj("Off");
			off.AddComponent<UIButton>().enabled = false;
			off.AddComponent<ScaleOnClick>();
		});
		Frames(0.1f);
		UICamera.Press(0, on, Vector2.zero);
		Frames(0.3f);
		// While held the button eases down to 0.97 of its size; a press released at once leaves it
		// back at 1 once the tween has run.
		Assert.Equal(0.97f, on.transform.localScale.x, 3);
		UICamera.Release(0);
		UICamera.Press(0, on, Vector2.zero);
		UICamera.Release(0);
		Frames(0.3f);
		Assert.Equal(1f, on.transform.localScale.x, 3);
		// The scene setup adds no TweenScale to either button, and the disabled one still has none
		// after a click, so it never starts scaling.
		Click(off);
		Assert.Null(off.GetComponent<TweenScale>());
	}

	[Fact]
	public void ColorPaletteTintsItsWidgetsAndRejectsAMissingShade()
	{
		ColorPalette palette = null;
		Engine.LoadScene(() =>
		{
			GameObject go = Obj("Tinted");
			go.AddComponent<UISprite>();
			go.AddComponent<UILabel>();
			palette = go.AddComponent<ColorPalette>();
		});
		Set(palette, "color", ColorPalette.ColorType.Red);
		Set(palette, "shade", ColorPalette.Shade.Shade_500);
		// SetColor runs after both fields are set; red shade 500 tints every widget on the object
		// to 244, 67, 54 out of 255.
		typeof(ColorPalette).GetMethod("SetColor").Invoke(palette, null);
		foreach (UIWidget w in palette.GetComponents<UIWidget>())
		{
			Assert.Equal(244 / 255f, w.color.r, 4);
			Assert.Equal(67 / 255f, w.color.g, 4);
			Assert.Equal(54 / 255f, w.color.b, 4);
		}
		Assert.Equal(1f, ColorPalette.HexToColor("00FF00").g);
		// Setting shade A100 passes, then switching to brown throws KeyNotFoundException, wrapped
		// by the reflective setter.
		Set(palette, "shade", ColorPalette.Shade.Shade_A100);
		Exception e = Assert.Throws<TargetInvocationException>(() => Set(palette, "color", ColorPalette.ColorType.Brown));
		Assert.IsType<KeyNotFoundException>(e.InnerException);
	}

	[Fact]
	public void MultiSpriteShowsOneSpriteOnAll()
	{
		MultiSprite multi = null;
		Engine.LoadScene(() =>
		{
			multi = Obj("Multi").AddComponent<MultiSprite>();
			multi.sprites.Add(Obj("A").AddComponent<UISprite>());
			multi.sprites.Add(Obj("B").AddComponent<UISprite>());
		});
		// SetSprite and the spriteName property both write the name to the listed sprites;
		// SetAtlas hands them the atlas.
		multi.SetSprite("tick");
		Assert.All(multi.sprites, s => Assert.Equal("tick", s.spriteName));
		multi.spriteName = "cross";
		Assert.Equal("cross", multi.sprites[1].spriteName);
		UIAtlas atlas = Obj("Atlas").AddComponent<UIAtlas>();
		multi.SetAtlas(atlas);
		Assert.Same(atlas, multi.sprites[1].atlas);
	}

	[Fact]
	public void NumberTickerCountsToItsValue()
	{
		NumberTicker ticker = null;
		Engine.LoadScene(() =>
		{
			GameObject go = Obj("Ticker");
			go.AddComponent<UILabel>().text = "5%";
			ticker = go.AddComponent<NumberTicker>();
			ticker.suffix = "%";
			ticker.curve = AnimationCurve.Linear(0, 0, 1, 1);
		});
		int completed = 0;
		// With a linear curve half the duration gives about half the distance, inside 20 to 30;
		// the label keeps the % suffix, trimmed off to parse.
		ticker.IncrementTo(45, 1f, () => completed++);
		Frames(0.5f);
		Assert.InRange(float.Parse(ticker.label.text.TrimEnd('%')), 20, 30);
		Frames(1f);
		Assert.Equal("45%", ticker.label.text);
		Assert.Equal(1, completed);
	}

	[Fact]
	public void NumberTickerCompletesOnceWhenTheStepsLandOnOne()
	{
		NumberTicker ticker = null;
		Engine.LoadScene(() =>
		{
			ticker = Obj("Ticker").AddComponent<NumberTicker>();
			ticker.gameObject.AddComponent<UILabel>().text = "0";
			ticker.curve = AnimationCurve.Linear(0, 0, 1, 1);
		});
		int completed = 0;
		// Frames of exactly 0.25 s bring the elapsed time to 1 with no remainder after four steps;
		// the four frames past that check that the callback still ran only once.
		Engine.Frame(0.25f);
		ticker.IncrementTo(100, 1f, () => completed++);
		for (int i = 0; i < 8; i++)
		{
			Engine.Frame(0.25f);
		}
		Assert.Equal("100", ticker.label.text);
		Assert.Equal(1, completed);
	}

	[Fact]
	public void ProgressBarAnimatesToItsValueAndCloses()
	{
		ProgressBar bar = null;
		UISprite fill = null;
		UILabel label = null;
		Engine.LoadScene(() =>
		{
			GameObject go = Obj("Bar");
			bar = go.AddComponent<ProgressBar>();
			fill = Obj("Fill", go).AddComponent<UISprite>();
			label = Obj("Value", go).AddComponent<UILabel>();
			Set(bar, "foreground", fill);
			Set(bar, "valueLabel", label);
			Set(bar, "valueMultiplier", 100);
			Set(bar, "valueSuffix", "%");
			Set(bar, "posTween", Tween<TweenPosition>(go));
			Set(bar, "scaleTween", Tween<TweenScale>(go));
			Set(bar, "valueChangeAnimation", AnimationCurve.Linear(0, 0, 1, 1));
		});
		// Over 0.4 s the fill reaches 0.5 and the label shows 0.5 × 100 with the suffix, 50%.
		bar.SetValue(0.5f, 0.4f);
		Frames(0.6f);
		Assert.Equal(0.5f, fill.fillAmount, 3);
		Assert.Equal("50%", label.text);
		bar.Open();
		Frames(0.5f);
		// Half a second after Close the bar's object is inactive.
		bar.Close();
		Frames(0.5f);
		Assert.False(bar.gameObject.activeSelf);
	}

	[Fact]
	public void TitleScrollerSlidesTheNewTitleIn()
	{
		TitleScroller scroller = null;
		UILabel first = null, second = null;
		Engine.LoadScene(() =>
		{
			GameObject go = Obj("Title");
			first = Obj("A", go).AddComponent<UILabel>();
			second = Obj("B", go).AddComponent<UILabel>();
			scroller = go.AddComponent<TitleScroller>();
			Set(scroller, "label1", first);
			Set(scroller, "label2", second);
			Set(scroller, "length", 400f);
			Set(scroller, "tweenDuration", 0.2f);
			Set(scroller, "tweenCurve", AnimationCurve.Linear(0, 0, 1, 1));
		});
		// With the centre at -50 and a length of 400, the new label settles at -50 and the old one
		// moves out by the length, to 350.
		scroller.SetCenter(-50);
		scroller.SetText("Second");
		Frames(0.5f);
		Assert.Equal("Second", scroller.GetText());
		Assert.Same(second, scroller.GetCurrentLabel());
		Assert.Equal(-50f, second.transform.localPosition.x);
		Assert.Equal(350f, first.transform.localPosition.x);
		// Setting the text already shown does not swap the labels.
		scroller.SetText("Second");
		Assert.Same(second, scroller.GetCurrentLabel());
	}

	[Fact]
	public void FrameRateShowsFramesASecond()
	{
		UILabel label = null;
		FrameRate fps = null;
		Engine.LoadScene(() =>
		{
			GameObject go = Obj("Fps");
			label = go.AddComponent<UILabel>();
			fps = go.AddComponent<FrameRate>();
		});
		// Frames of 1/60 s show 60 on the label, and the private average agrees.
		Frames(0.5f);
		Assert.Equal("60", label.text);
		typeof(FrameRate).GetMethod("CalculateAverage", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(fps, null);
		Assert.Equal(60f, (float)typeof(FrameRate).GetField("average", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(fps));
	}

	[Fact]
	public void UIViewportFollowsItsMarkers()
	{
		Camera view = null;
		GameObject topLeft = null, bottomRight = null;
		Engine.LoadScene(() =>
		{
			GameObject main = Obj("Main");
			main.tag = "MainCamera";
			main.AddComponent<Camera>();
			GameObject viewport = Obj("Viewport");
			view = viewport.AddComponent<Camera>();
			UIViewport script = viewport.AddComponent<UIViewport>();
			topLeft = Obj("Top Left");
			topLeft.transform.position = new Vector3(-1, 1, 5);
			bottomRight = Obj("Bottom Right");
			bottomRight.transform.position = new Vector3(0, 0, 5);
			script.topLeft = topLeft.transform;
			script.bottomRight = bottomRight.transform;
			script.fullSize = 2f;
		});
		Frames(0.1f);
		// The main camera sits at the origin facing +z, so the bottom-right marker at x 0, y 0
		// projects to the screen centre: the viewport's bottom is at half height, and its left
		// edge, from x -1, lies left of centre.
		Assert.Equal(0.5f, view.rect.y, 3);
		Assert.True(view.rect.x < 0.5f && view.rect.width > 0);
		// orthographicSize comes out as fullSize times the rect's height.
		Assert.Equal(2f * view.rect.height, view.orthographicSize, 3);
		Assert.True(view.enabled);
		// Deactivating a marker switches the viewport camera off.
		topLeft.SetActive(false);
		Frames(0.1f);
		Assert.False(view.enabled);
	}
}
