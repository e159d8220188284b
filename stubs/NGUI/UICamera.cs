// Stand-in for NGUI's UICamera: there is no screen to hit, so the host says which object a touch
// is on, and this sends the messages NGUI sends (OnPress, OnSelect, OnDragOver, OnDragOut, OnClick,
// OnScroll) to it, or to fallThrough when the touch is on no object.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 pos;
		public Vector2 delta;
		public Vector2 totalDelta;
		public GameObject current;
		public GameObject pressed;
	}

	/// <summary>A release this far or less from the press is still a click.</summary>
	public const float clickThreshold = 10f;

	public static MouseOrTouch currentTouch;
	public static int currentTouchID = -1;
	public static GameObject fallThrough;
	public static GameObject selectedObject;

	private static readonly Dictionary<int, MouseOrTouch> touches = new Dictionary<int, MouseOrTouch>();

	public static MouseOrTouch GetTouch(int id, bool createIfMissing = false)
	{
		MouseOrTouch touch;
		if (!touches.TryGetValue(id, out touch) && createIfMissing)
		{
			touch = new MouseOrTouch();
			touches[id] = touch;
		}
		return touch;
	}

	private static void Notify(GameObject go, string message, object arg)
	{
		if (go != null && go.activeInHierarchy)
		{
			go.SendMessage(message, arg);
		}
	}

	private static MouseOrTouch Current(int id)
	{
		currentTouchID = id;
		currentTouch = GetTouch(id, true);
		return currentTouch;
	}

	/// <summary>A finger goes down on target (null: on no object) at pos.</summary>
	public static void Press(int id, GameObject target, Vector2 pos)
	{
		MouseOrTouch touch = Current(id);
		touch.pos = pos;
		touch.delta = touch.totalDelta = Vector2.zero;
		touch.pressed = touch.current = target ?? fallThrough;
		if (selectedObject != touch.pressed)
		{
			Notify(selectedObject, "OnSelect", false);
			selectedObject = touch.pressed;
			Notify(selectedObject, "OnSelect", true);
		}
		Notify(touch.pressed, "OnPress", true);
	}

	/// <summary>The finger moves to pos, over target (null: the object it was over).</summary>
	public static void Drag(int id, Vector2 pos, GameObject over = null)
	{
		MouseOrTouch touch = Current(id);
		touch.delta = pos - touch.pos;
		touch.totalDelta += touch.delta;
		touch.pos = pos;
		if (over != null && over != touch.current)
		{
			Notify(touch.current, "OnDragOut", touch.pressed);
			touch.current = over;
			Notify(over, "OnDragOver", touch.pressed);
		}
	}

	/// <summary>The finger comes up; it clicks when it is still on the object and has not moved away.</summary>
	public static void Release(int id)
	{
		MouseOrTouch touch = Current(id);
		Notify(touch.pressed, "OnPress", false);
		if (touch.current == touch.pressed && touch.totalDelta.magnitude <= clickThreshold)
		{
			Notify(touch.pressed, "OnClick", null);
		}
		touches.Remove(id);
	}

	public static void Scroll(GameObject target, float delta)
	{
		Notify(target ?? fallThrough, "OnScroll", delta);
	}
}
