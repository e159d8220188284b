// The host's part, as Unity's player does it on a phone: loads the scene, runs frames, takes typed
// commands as the player's touches and keys, and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using WPM;

/// <summary>
/// Drives the game by whole frames and turns each typed command into the presses, drags, scrolls,
/// key presses or context-menu calls the player or editor would make, through UICamera and Engine.
/// Start loads the scene through Engine.LoadScene and must run before Execute or Show, since nearly
/// every member reads scene. After an input command succeeds, Execute runs commandSeconds of frames
/// so its effects can play out. Failed commands, show, help and quit run no frames, and wait runs
/// its own length. Targets are found by walking every object under scene.roots and keeping those
/// OnScreen judges visible. Show prints the side bar, confirm panel, blackouts, coloured and facing
/// countries, and the camera.
/// </summary>
public class Host
{
	public const string Help =
@"Commands:
  tap NAME          press, release and click the visible object of that name (or button text)
  touch X Y         tap the screen at X Y where no button is: the globe, or outside an open confirm panel
  touch COUNTRY     tap that country where it shows on the globe
  drag DX DY        drag the globe by DX DY pixels
  pinch D           spread two fingers D pixels apart (negative: closer)
  scroll D          scroll by D
  key K             press the key K
  menu OBJECT ITEM  run a context menu item of an object's components, as the editor does
  wait SECONDS      let the game run
  show              print what the screen shows
  help              this list
  quit              end the game";

	private readonly TextWriter output;
	/// <summary>
	/// Game seconds passed to each Engine.Frame; Program.cs sets it to 1/N from --fps N.
	/// </summary>
	public float frameTime = 1f / 60f;
	/// <summary>Game time each command lets run.</summary>
	public float commandSeconds = 3f;
	/// <summary>
	/// Null until Start's LoadScene callback assigns it; every lookup below reads it.
	/// </summary>
	public Scene scene;

	public Host(TextWriter output)
	{
		this.output = output;
		Engine.Output = output;
	}

	/// <summary>
	/// Tap presses here whatever the target's own position, because UICamera.Press is handed the
	/// target object directly.
	/// </summary>
	private static Vector2 ScreenCenter { get { return new Vector2(Screen.width / 2f, Screen.height / 2f); } }

	/// <summary>Loads the scene and lets the intro run.</summary>
	public void Start()
	{
		// scene is assigned inside the callback, so it is only set once LoadScene has invoked it.
		Engine.LoadScene(() => scene = Scene.Build());
		Run(commandSeconds);
	}

	public void Run(float seconds)
	{
		// Steps t by frameTime, so 3 seconds at 1/60 runs about 180 frames; zero or negative
		// seconds runs none, and a quit request stops the loop early.
		for (float t = 0; t < seconds && !Engine.QuitRequested; t += frameTime)
		{
			Engine.Frame(frameTime);
		}
	}

	/// <summary>Runs one typed command; false once the game has ended.</summary>
	public bool Execute(string line)
	{
		// Empty entries are dropped, so runs of spaces collapse; rest rejoins the words after the
		// command with single spaces, so "tap  Play   Again" looks for "Play Again".
		string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return true;
		}
		string rest = string.Join(" ", words.Skip(1));
		float a, b;
		switch (words[0].ToLowerInvariant())
		{
			case "tap":
				GameObject target = FindVisible(rest);
				if (target == null)
				{
					output.WriteLine("Nothing called " + rest + " is on the screen.");
					return true;
				}
				Tap(0, target, ScreenCenter);
				break;
			case "touch":
				// Only exactly two numbers count as coordinates; anything else, even "touch 10",
				// is looked up as a country name.
				if (words.Length == 3 && TryFloat(words[1], out a) && TryFloat(words[2], out b))
				{
					// A null target from Catcher means the touch goes to the globe.
					Tap(0, Catcher(), new Vector2(a, b));
				}
				else if (!TouchCountry(rest))
				{
					return true;
				}
				break;
			case "drag":
				if (words.Length != 3 || !TryFloat(words[1], out a) || !TryFloat(words[2], out b))
				{
					output.WriteLine("Usage: drag DX DY");
					return true;
				}
				Gesture(new Vector2(a, b), 0);
				break;
			case "pinch":
				if (words.Length != 2 || !TryFloat(words[1], out a))
				{
					output.WriteLine("Usage: pinch D");
					return true;
				}
				Gesture(Vector2.zero, a);
				break;
			case "scroll":
				if (words.Length != 2 || !TryFloat(words[1], out a))
				{
					output.WriteLine("Usage: scroll D");
					return true;
				}
				// Scrolls the confirm catcher while the panel shows, else sends null as the
				// target.
				UICamera.Scroll(Catcher(), a);
				break;
			case "key":
				KeyCode key;
				// Case is ignored, so "key escape" matches KeyCode.Escape; Enum.TryParse also
				// accepts a number for the enum's value.
				if (!Enum.TryParse(rest, true, out key))
				{
					output.WriteLine("No key " + rest + ".");
					return true;
				}
				Engine.PressKey(key);
				break;
			case "menu":
				if (!RunMenu(words.Skip(1).ToArray()))
				{
					output.WriteLine("No such menu item: " + rest);
					return true;
				}
				break;
			case "wait":
				if (!TryFloat(rest, out a))
				{
					output.WriteLine("Usage: wait SECONDS");
					return true;
				}
				// wait returns here so it does not also run the default commandSeconds below.
				Run(a);
				return !Engine.QuitRequested;
			case "show":
				Show();
				return true;
			case "help":
				output.WriteLine(Help);
				return true;
			case "quit":
				return false;
			default:
				output.WriteLine("Unknown command " + words[0] + "; type help for the commands.");
				return true;
		}
		// Gives the command's tweens and sequences game time before the next command or show reads
		// the state.
		Run(commandSeconds);
		return !Engine.QuitRequested;
	}

	private static bool TryFloat(string s, out float f)
	{
		// Invariant culture makes "0.5" parse the same in every locale; NumberStyles.Float allows
		// a sign, exponent and surrounding whitespace but not thousands separators.
		return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f);
	}

	private void Tap(int id, GameObject target, Vector2 pos)
	{
		// Press and release go in back to back with the same pointer id and no frame between.
		UICamera.Press(id, target, pos);
		UICamera.Release(id);
	}

	// A touch on no button lands on the confirm panel's catcher while it shows, else on the globe.
	private GameObject Catcher()
	{
		return scene.confirmTouch.activeInHierarchy ? scene.confirmTouch : null;
	}

	private bool TouchCountry(string name)
	{
		// Names match without regard to case, and the first country in list order wins.
		int index = scene.globe.countries.FindIndex(c => c.name.Equals(name, StringComparison.OrdinalIgnoreCase));
		if (index < 0)
		{
			output.WriteLine("Usage: touch X Y, or touch COUNTRY; there is no country " + name + ".");
			return false;
		}
		Vector2? point = ScreenPoint(scene.globe.countries[index]);
		if (point == null)
		{
			output.WriteLine(scene.globe.countries[index].name + " is on the far side of the globe.");
			return false;
		}
		Tap(0, Catcher(), point.Value);
		return true;
	}

	/// <summary>
	/// Where a country's centre shows on the screen, or null when it is not well in front: a tap
	/// hits only outlines on the camera's side of a plane 0.2 in front of the globe's centre.
	/// </summary>
	private Vector2? ScreenPoint(Country country)
	{
		Transform t = scene.globe.transform;
		Vector3 point = t.TransformPoint(country.center);
		// Projects the centre's offset onto the unit direction towards the camera; with the camera
		// at z -2.2, a centre at z -0.5 gives 0.5 and counts as facing, while one on the rim gives
		// 0 and yields null. The centre goes through the globe's transform, so its scale tween
		// shrinks the projection.
		if (Vector3.Dot(point - t.position, (scene.camera.transform.position - t.position).normalized) <= 0.25f)
		{
			return null;
		}
		// The z depth is dropped; only the pixel position is used.
		return (Vector2)scene.camera.WorldToScreenPoint(point);
	}

	/// <summary>A drag by move, or a pinch spreading two fingers by spread, over a few frames.</summary>
	private void Gesture(Vector2 move, float spread)
	{
		// Each step moves the fingers and runs one frame, so a gesture adds 10 frames before
		// Execute's commandSeconds.
		const int steps = 10;
		GameObject target = Catcher();
		Vector2 center = ScreenCenter;
		// The fingers start 200 pixels apart, or far enough apart that closing them leaves 20.
		Vector2 half = new Vector2(Mathf.Max(100, 10 - spread / 2f), 0);
		// A drag uses one finger at the centre; a pinch puts finger 0 left and finger 1 right,
		// symmetric about the centre.
		UICamera.Press(0, target, spread == 0 ? center : center - half);
		if (spread != 0)
		{
			UICamera.Press(1, target, center + half);
		}
		for (int i = 1; i <= steps; i++)
		{
			if (spread == 0)
			{
				UICamera.Drag(0, center + move * ((float)i / steps));
			}
			else
			{
				// Each finger moves out by spread/2 over the steps: with spread 100, half is 100
				// and the final apart is 150, so the fingers end 300 apart, 100 more than the 200
				// they started at.
				Vector2 apart = half + new Vector2(spread / 2f * i / steps, 0);
				UICamera.Drag(0, center - apart);
				UICamera.Drag(1, center + apart);
			}
			Engine.Frame(frameTime);
		}
		// Finger 0 is released before finger 1.
		UICamera.Release(0);
		if (spread != 0)
		{
			UICamera.Release(1);
		}
	}

	private IEnumerable<GameObject> All()
	{
		// Visits the roots in list order, each depth-first with parents before children, and
		// includes inactive objects.
		return scene.roots.SelectMany(r => Walk(r));
	}

	private static IEnumerable<GameObject> Walk(GameObject go)
	{
		yield return go;
		foreach (Transform child in go.transform)
		{
			foreach (GameObject g in Walk(child.gameObject))
			{
				yield return g;
			}
		}
	}

	/// <summary>Whether an object shows: active, and on the open side bar where it is in it.</summary>
	private bool OnScreen(GameObject go)
	{
		// Then each object from this one up to the root is checked, so hiding any ancestor hides
		// it.
		if (!go.activeInHierarchy)
		{
			return false;
		}
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			SideBarButton button = t.GetComponent<SideBarButton>();
			// A side bar button pushed left of -250 counts as slid off the screen.
			if (button != null && t.localPosition.x < -250)
			{
				return false;
			}
			// The back button and its children count as hidden until its tween is past halfway.
			if (t == scene.backTween.transform && scene.backTween.tweenFactor < 0.5f)
			{
				return false;
			}
			// Anything inside a closed side bar is hidden, whatever its own state.
			if (t == scene.sideBar.transform && !scene.sideBar.IsOpen())
			{
				return false;
			}
		}
		return true;
	}

	private GameObject FindVisible(string name)
	{
		// Three passes in order: a visible button by name, then a visible button by its label
		// text, then any visible object by name. Text matches buttons such as "Choice 1", whose
		// names differ from what they show.
		List<GameObject> shown = All().Where(OnScreen).ToList();
		return shown.FirstOrDefault(g => g.name.Equals(name, StringComparison.OrdinalIgnoreCase) && g.GetComponent<UIButton>() != null)
			?? shown.FirstOrDefault(g => g.GetComponent<UIButton>() != null && Text(g).Equals(name, StringComparison.OrdinalIgnoreCase))
			?? shown.FirstOrDefault(g => g.name.Equals(name, StringComparison.OrdinalIgnoreCase));
	}

	/// <summary>The texts an object's labels show, the hidden one of a title scroller left out.</summary>
	private string Text(GameObject go)
	{
		List<string> texts = new List<string>();
		foreach (UILabel label in go.GetComponentsInChildren<UILabel>())
		{
			// Labels with empty text are skipped, and of a TitleScroller's two labels only the
			// current one is kept.
			TitleScroller scroller = label.transform.parent != null ? label.transform.parent.GetComponent<TitleScroller>() : null;
			if (!string.IsNullOrEmpty(label.text) && (scroller == null || scroller.GetCurrentLabel() == label))
			{
				texts.Add(label.text);
			}
		}
		return string.Join(" ", texts);
	}

	private bool RunMenu(string[] words)
	{
		// Tries every split of the words into an object name and a menu item, so both may contain
		// spaces: "Globe Test Country" tries object "Globe" with item "Test Country", then "Globe
		// Test" with "Country". With fewer than two words nothing is tried and the result is
		// false.
		for (int split = 1; split < words.Length; split++)
		{
			string name = string.Join(" ", words.Take(split));
			string item = string.Join(" ", words.Skip(split));
			foreach (GameObject go in All().Where(g => g.name.Equals(name, StringComparison.OrdinalIgnoreCase)))
			{
				foreach (Component c in go.GetComponents<Component>())
				{
					// Public and non-public instance methods are searched for a ContextMenu
					// attribute whose item matches without regard to case, and each is invoked
					// with no arguments.
					MethodInfo method = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
						.FirstOrDefault(m => m.GetCustomAttributes<ContextMenu>().Any(a => a.menuItem.Equals(item, StringComparison.OrdinalIgnoreCase)));
					if (method != null)
					{
						// Stops at the first match, so at most one method runs even if several
						// objects or components carry the item.
						method.Invoke(c, null);
						return true;
					}
				}
			}
		}
		return false;
	}

	public void Show()
	{
		if (scene.sideBar.IsOpen())
		{
			output.WriteLine("Title: " + scene.title.GetText());
			if (OnScreen(scene.backTween.gameObject))
			{
				output.WriteLine("  [Back]");
			}
			// Sorting by local y, highest first, lists the visible buttons top to bottom.
			foreach (SideBarButton button in Walk(scene.sideBar.gameObject).Select(g => g.GetComponent<SideBarButton>())
				.Where(b => b != null && OnScreen(b.gameObject)).OrderByDescending(b => b.transform.localPosition.y))
			{
				// Each named sprite under a button is shown in parentheses, such as a lock sprite
				// on a locked button.
				string sprites = string.Concat(button.GetComponentsInChildren<UISprite>().Where(s => !string.IsNullOrEmpty(s.spriteName)).Select(s => " (" + s.spriteName + ")"));
				string text = Text(button.gameObject);
				output.WriteLine("  " + button.name + ":" + (text == "" ? "" : " " + text) + sprites);
			}
		}
		else
		{
			output.WriteLine("The side bar is closed.");
		}
		if (scene.confirmPanel.activeInHierarchy)
		{
			output.WriteLine("Confirm panel: [OK] [Cancel]");
		}
		// Only blackouts with alpha above zero are printed, with two decimals.
		foreach (UIWidget blackout in scene.uiRoot.GetComponentsInChildren<BlackoutPanel>().Select(b => b.GetComponent<UIWidget>()).Where(w => w.alpha > 0))
		{
			output.WriteLine("Blackout: alpha " + blackout.alpha.ToString("F2", CultureInfo.InvariantCulture));
		}
		List<Country> countries = scene.globe.countries;
		// surfaces is keyed by index into countries, which names each coloured country.
		foreach (KeyValuePair<int, Color> surface in scene.globe.surfaces)
		{
			output.WriteLine("Coloured: " + countries[surface.Key].name + " " + surface.Value);
		}
		List<string> facing = new List<string>();
		foreach (Country c in countries)
		{
			// The same facing test as touch COUNTRY, so the printed coordinates are the points
			// that command would tap.
			Vector2? p = ScreenPoint(c);
			if (p != null)
			{
				facing.Add(c.name + " (" + Mathf.RoundToInt(p.Value.x) + ", " + Mathf.RoundToInt(p.Value.y) + ")");
			}
		}
		output.WriteLine("Facing: " + string.Join(", ", facing));
		Renderer renderer = scene.world.GetComponent<Renderer>();
		// The camera's local z, starting at -2.2 in the scene, with the globe renderer's material
		// name or "none".
		output.WriteLine("Camera z: " + scene.camera.transform.localPosition.z.ToString("F2", CultureInfo.InvariantCulture)
			+ ", globe texture: " + (renderer.material != null ? renderer.material.name : "none"));
	}
}
