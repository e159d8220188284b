/*
 * Abstract base for a globe view that turns NGUI press, scroll and click messages into panning,
 * pinch zoom and click calls. Subclasses supply the actual rotation through Move, RotateTowards,
 * FlyToCountry and ClickedAt. Zoom is the camera's local z, kept between minZoom and maxZoom and
 * exposed as a 0–1 value; zoomFactor caches a speed scale derived from it. Each frame, Update
 * either advances a programmatic rotation, spins passively while a menu is open, or applies the
 * current one- or two-finger gesture unless the view is frozen.
 */
using UnityEngine;
using System.Collections.Generic;
using WPM;
using System;

public abstract class WorldRotator : FullInspector.BaseBehavior {
  public delegate void CountryClicked(Country country);

	#region Private vars

	[SerializeField]
	[FullInspector.InspectorRange(1, 40)]
	protected float manualRotationSpeed;
	[SerializeField]
	[FullInspector.InspectorRange(0, 10)]
	float autoRotationDuration;
	[FullInspector.InspectorRange(0, 10)]
	[SerializeField]
	float zoomSpeed;
	[SerializeField]
	[FullInspector.InspectorRange(0, 90)]
	protected float maxAngle;
	[SerializeField]
	float minZoom;
	[SerializeField]
	float maxZoom;
	[FullInspector.InspectorRange(50, 200)]
	[SerializeField]
	float zoomNormalizingFactor;

	/// <summary>
	/// A negative value means not yet computed, and the getter fills it on first read. Within the
	/// zoom range the computed value is 0.5 to 1.5, so it never looks unset.
	/// </summary>
	float _zoomFactor = -1;
	
	protected List<Country> countries => WorldMapGlobe.instance.countries;
	Dictionary<int, Rect> countrySizes;
	
	float zoomFactor
	{
		get
		{
			if (_zoomFactor < 0) _zoomFactor = CalculateZoomFactor();
			return _zoomFactor;
		}
		set {
			this._zoomFactor = value;
		}
	}
	
	#endregion


	#region Privtes and Protecteds

  protected bool rotating = false;

	/// <summary>
	/// Tracks one NGUI touch by id and turns its running totalDelta into a per-frame delta.
	/// </summary>
	internal class Touch
	{
		internal int id;
		internal Vector2 startPos;
		internal Vector2 pos;
		internal Vector2 lastDelta;
		internal Vector2 delta;

		public Touch(int id, UICamera.MouseOrTouch t)
		{
			this.id = id;
			this.startPos = t.pos;
			this.pos = t.pos;
			this.lastDelta = Vector2.zero;
		}

		public void Update()
		{
			var touch = UICamera.GetTouch(id, false);
			if(touch == null) {
				return;
			}
			// totalDelta accumulates from the press, so subtracting the last total gives this
			// frame's movement. If the touch is gone, the previous delta is kept.
			delta = touch.totalDelta - lastDelta;
			lastDelta = touch.totalDelta;
			pos = touch.pos;
		}
	}

	Touch touch1, touch2;

	bool frozen = false;

	float defaultZoom;

	#endregion

  [ContextMenu("Reset Rotation")]
  public abstract void ResetRotation();

  protected abstract void Move(Vector2 delta);

  protected abstract void FlyToCountry(int countryIndex, float duration, bool zoom);

  protected abstract void RotateTowards();

  public abstract void ClickedAt(Vector2 position);

  public abstract Vector3 GetWorldPosition(Country c);

  void Start () {
    // Captured before any zoom change, as the target for ZoomToDefault.
    defaultZoom = GetZoom();
    GetComponent<Renderer>().material = Resources.Load<Material>("World/octa_texture");
  }

  #region Passive rotation functions

  bool passiveRotating;
  bool stopPassiveOnMove;

  public void Freeze () {
    frozen = true;
  }

  public void Unfreeze () {
    frozen = false;
  }

  public void PassiveRotate () {
    ZoomToDefault(3);
    passiveRotating = true;
  }

  public void StopPassiveRotate () {
    passiveRotating = false;
  }

  /// <summary>
  /// Arms a one-shot flag: the next press, scroll, zoom attempt or successful FlyToCountry by name
  /// stops passive rotation and clears the flag.
  /// </summary>
  public void StopPassiveRotateOnMove () {
    stopPassiveOnMove = true;
  }

  #endregion

  #region Public variables

  [SerializeField]
  protected string testingCountry;

	#endregion

	#region Public Event callbacks

	[HideInInspector]
	public CountryClicked onCountryClick;

	[HideInInspector]
	public List<EventDelegate> onCountryFocused;

	#endregion

	#region Private delegates

	// invoked when onClick
	private void OnClick () {
		ClickedAt(UICamera.currentTouch.pos);
	}
	
	// invoked when onPress
	private void OnPress (bool isDown) {
    // Touch id 1 becomes the second finger and any other id the first; releasing any touch drops
    // both, ending panning and pinching together.
    if (isDown) {
      if (stopPassiveOnMove) {
        passiveRotating = false;
        stopPassiveOnMove = false;
      }
      if(UICamera.currentTouchID == 1) {
				touch2 = new Touch(UICamera.currentTouchID, UICamera.currentTouch);
			}else {
				touch1 = new Touch(UICamera.currentTouchID, UICamera.currentTouch);
			}
		}else {
			touch1 = touch2 = null;
		}
	}
	
	// invoked on scroll
	private void OnScroll (float delta) {
		// A frozen globe ignores scrolling before the stop flag is checked, so the flag stays
		// armed.
		if(frozen) {
			return;
		}
    if (stopPassiveOnMove) {
      passiveRotating = false;
      stopPassiveOnMove = false;
    }
    Zoom(delta);
	}
	#endregion
   
	#region FlyToCountry functions

	public bool FlyToCountry(string name, bool zoom = true) {
		return InternalFlyToCountry(name, autoRotationDuration, zoom);
	}

	public bool FlyToCountry(string name, float duration, bool zoom = true) {
		return InternalFlyToCountry(name, duration, zoom);
	}

	bool InternalFlyToCountry(string name, float duration, bool zoom) {
		// Linear, case-insensitive search in which the first matching name wins; false means no
		// country matched.
		for(var i = 0; i < countries.Count; i++) {
			if(name.Equals(countries[i].name, StringComparison.InvariantCultureIgnoreCase)) {
        if (stopPassiveOnMove) {
          stopPassiveOnMove = false;
          passiveRotating = false;
        }
				FlyToCountry(i, duration, zoom);
				return true;
			}
		}
		return false;
	}

	#endregion

	#region Frame rate control

	int frameRateCounter;
	bool frameRateCounting;

	#endregion

	#region Private Methods

	// Update is called once per frame
	void Update ()
	{
    // Frame rate control
    if (frameRateCounter >= 0) {
      // Counts consecutive frames under 30 fps. On the 11th such frame the material is swapped and
      // the counter set to -1, which turns this check off for good. Any faster frame resets the
      // count.
      float fps = 1f / Time.deltaTime;
      if (fps < 30) {
        frameRateCounter += 1;
        if (frameRateCounter > 10) {
          GetComponent<Renderer>().material = Resources.Load<Material>("World/duo_texture");
          frameRateCounter = -1;
        }
      } else {
        frameRateCounter = 0;
      }
    }

		if(rotating) {
			RotateTowards();
		} else {
			// Passive spinning runs only while a menu is open and takes precedence over frozen and
			// touch handling.
			if(passiveRotating && Game.instance.GetUI().MenuOpen()) {
				Move(new Vector2(-1, 0));
				return;
			}
			if(frozen) {
				return;
			}
			if(touch1 != null) {
				touch1.Update();
			}
			if(touch2 != null) {
				touch2.Update();
			}
			if(touch1 != null && touch2 == null) {
				// MOVING
				var a = -0.695f * zoomFactor * zoomFactor + 2.159f*zoomFactor - 0.823f;
				// The pan scale is zoomFactor times a quadratic in it. zoomFactor 1 gives a =
				// 0.641 and a scale of 0.641, 1.5 gives about 1.28, and 0.5 gives about 0.04.
				Move(touch1.delta * zoomFactor * a);

			} else if(touch1 != null && touch2 != null) {
				// ZOOMING
				var last1 = touch1.pos - touch1.delta;
				var last2 = touch2.pos - touch2.delta;
				var lastDist = (last1 - last2).magnitude;
				var curDist = (touch1.pos - touch2.pos).magnitude;
				var distanceToAdd = lastDist - curDist;
				var dpi = Screen.dpi;
				var delta = 1/dpi * distanceToAdd;
				Zoom(delta);
			}
		}
	}

	// restore the default zoom over the given time
	public void ZoomToDefault(float time) {
    var start = GetZoom();
		// Mathf.Lerp clamps v to 0–1 and moves from the zoom at call time to defaultZoom.
		Utils.For(this, time, (v) => {
      SetZoom(Mathf.Lerp(start, defaultZoom, v));
		});
	}
	
	// Calculate zoom factor (from 0.5 to 1.5)
	float CalculateZoomFactor() {
		// zoomLevel is 0 at minZoom and 1 at maxZoom, so the factor runs from 1.5 down to 0.5, and
		// halfway gives 1.0.
		var zoomLevel = (Camera.main.transform.localPosition.z - minZoom) / (maxZoom - minZoom);
		return 1.5f - zoomLevel;
	}

	
	// Zoom globe
	void Zoom(float delta) {

		// User zoom is blocked during programmatic or passive rotation. An armed stop flag still
		// ends passive rotation, but this input is consumed.
		if(rotating || passiveRotating) {
			if (stopPassiveOnMove) {
				passiveRotating = false;
				stopPassiveOnMove = false;
			}
			return;
		}

		var cameraPos = Camera.main.transform.localPosition;
		// For example, z = -10, delta 1, zoomSpeed 5 and deltaTime 0.02 give -10.1, which is then
		// held inside minZoom..maxZoom.
		var z = cameraPos.z - delta * zoomSpeed * Time.deltaTime;
		if(z > maxZoom) {
			z = maxZoom;
		}else if(z < minZoom) {
			z = minZoom;
		}
		Camera.main.transform.localPosition = new Vector3(cameraPos.x, cameraPos.y, z);
		zoomFactor = CalculateZoomFactor();
	}
	
	// apply zoom 0-1
	protected void SetZoom(float value) {
		// Out-of-range input is clamped and then mapped linearly, with 0 at minZoom and 1 at
		// maxZoom.
		value = Mathf.Clamp01(value);
		var z = minZoom + value * (maxZoom - minZoom);
		var cameraPos = Camera.main.transform.localPosition;
		Camera.main.transform.localPosition = new Vector3(cameraPos.x, cameraPos.y, z);
		zoomFactor = CalculateZoomFactor();
	}

	// get zoom 0-1
	protected float GetZoom() {
    var z = Camera.main.transform.localPosition.z;
		return (z - minZoom) / (maxZoom - minZoom);
	}

	protected Rect GetCountrySize(int countryIndex)
	{
		// The first call only creates the dictionary; later calls for a known index return the
		// cached rect.
		if(countrySizes == null) {
			countrySizes = new Dictionary<int, Rect>();
		} else if(countrySizes.ContainsKey(countryIndex)) {
			return countrySizes[countryIndex];
		}
		// Takes the union of all region rects; a country with no regions keeps the infinities, and
		// that result is cached.
		float minX = float.PositiveInfinity, maxX = float.NegativeInfinity, minY = float.PositiveInfinity, maxY = float.NegativeInfinity;
		foreach(var r in countries[countryIndex].regions)
		{
			if(r.rect2D.xMin < minX)	minX = r.rect2D.xMin;
			if(r.rect2D.xMax > maxX)	maxX = r.rect2D.xMax;
			if(r.rect2D.yMin < minY)	minY = r.rect2D.yMin;
			if(r.rect2D.yMax > maxY)	maxY = r.rect2D.yMax;
		}

		var rect = new Rect(minX, minY, maxX - minX, maxY - minY);
		countrySizes.Add(countryIndex, rect);

		return rect;
	}

	protected float GetCountryZoomLevel(int countryIndex) {		
		var rect = GetCountrySize(countryIndex);
		var maxSize = rect.width > rect.height ? rect.width : rect.height;
		// Larger countries get smaller values. A longer side equal to zoomNormalizingFactor gives
		// 1/(1+1) = 0.5, and a zero-size country gives 1.
		var zoom = 1 / (1 + maxSize / zoomNormalizingFactor);
		return zoom;
	}

	#endregion
}
