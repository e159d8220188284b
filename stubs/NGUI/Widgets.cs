// Stand-in for NGUI's widgets, roots and helpers, with the members the game's scripts call. Nothing
// is drawn: the host reads the texts, sprites and fills.
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UIAtlas : MonoBehaviour { }

public class UISprite : UIWidget
{
	public string spriteName;
	public UIAtlas atlas;
	public float fillAmount = 1f;
}

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick;

	void OnClick()
	{
		if (enabled)
		{
			EventDelegate.Execute(onClick);
		}
	}
}

/// <summary>An input field: selected when pressed, with a caret made on its first selection.</summary>
public class UIInput : MonoBehaviour
{
	public string value = "";
	public bool isSelected { get; private set; }
	protected UIWidget caret;

	protected virtual void OnSelect(bool selected)
	{
		isSelected = selected;
		if (selected && caret == null)
		{
			GameObject go = new GameObject("Caret");
			go.transform.parent = transform;
			caret = go.AddComponent<UIWidget>();
			caret.width = 2;
			caret.height = 20;
		}
	}

	protected virtual void Update() { }
}

/// <summary>A slider whose thumb reports the end of a drag when it is released.</summary>
public class UISlider : MonoBehaviour
{
	public delegate void OnDragFinished();

	public float value;
	public OnDragFinished onDragFinished;

	void OnPress(bool isDown)
	{
		if (!isDown && onDragFinished != null)
		{
			onDragFinished();
		}
	}
}

public class UIRoot : MonoBehaviour
{
	public static List<UIRoot> list = new List<UIRoot>();

	void OnEnable() { list.Add(this); }
	void OnDisable() { list.Remove(this); }
}

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state)
	{
		go.SetActive(state);
	}

	/// <summary>A copy of prefab under parent, on its layer, at the parent's origin.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab);
		go.transform.parent = parent.transform;
		go.layer = parent.layer;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		return go;
	}
}

public static class RealTime
{
	private static readonly Stopwatch clock = Stopwatch.StartNew();

	/// <summary>Real seconds since the program started.</summary>
	public static float time { get { return (float)clock.Elapsed.TotalSeconds; } }
}
