/*
 * Turns a globe by drags and by animated flights to a country, and maps screen clicks to
 * countries. Move spins the globe about its up axis and tilts it about world X, undoing the tilt
 * when it drives the latitude facing the viewer past maxAngle. FlyToCountry finds the end rotation
 * by rotating the transform and then restoring it. RotateTowards then eases rotation and zoom
 * toward that end by a fixed step per call.
 */
using UnityEngine;

public class World : WorldRotator
{
	#region Fields
	private Vector3 countryPosition;
	private Quaternion startRotation;
	private Quaternion endRotation;
	private float lerpPosition;
	private float lerpStep;
	private float startZoom;
	private float endZoom;
	private static readonly Vector3 BASE_POSITION = new Vector3(0, 0, -0.5f);
	#endregion Fields

	#region Implementation
	public override void ResetRotation()
	{
		transform.localRotation = Quaternion.identity;
	}

	[ContextMenu("Zoom to testing")]
	private void ZoomToTesting()
	{
		FlyToCountry(testingCountry, true);
	}
	#endregion Rotating

	protected override void Move(Vector2 delta)
	{
		// rotate around the Y axis based on the horizontal change of the touch
		transform.Rotate(transform.up, -manualRotationSpeed * Time.deltaTime * delta.x, Space.World);
		Quaternion prevRot = transform.localRotation;
		// rotate around the X axis based on the vertical change of the touch
		transform.Rotate(Vector3.right, manualRotationSpeed * Time.deltaTime * delta.y, Space.World);

		// Undoing the globe's rotation on BASE_POSITION gives the sphere point now lying under it,
		// which the shared calculator converts to a latitude.
		Vector3 testPoint = Quaternion.Inverse(transform.localRotation) * BASE_POSITION;
		WPM.WorldMapCalculator calc = WPM.WorldMapGlobe.instance.calc;
		calc.fromX = testPoint.x;
		calc.fromY = testPoint.y;
		calc.fromZ = testPoint.z;
		calc.fromUnit = WPM.UNIT_TYPE.SphereCoordinates;
		calc.Convert();
		float lat = calc.toLatDec;

		// Past the limit, the latitude is measured again for the rotation before the tilt. The
		// tilt is undone only if it moved further from the equator, so dragging back toward the
		// equator still works.
		if (lat > maxAngle || lat < -maxAngle)
		{
			testPoint = Quaternion.Inverse(prevRot) * BASE_POSITION;
			calc.fromX = testPoint.x;
			calc.fromY = testPoint.y;
			calc.fromZ = testPoint.z;
			calc.Convert();
			if ((lat < 0 && lat < calc.toLatDec) || (lat > 0 && lat > calc.toLatDec))
			{
				transform.localRotation = prevRot;
			}
		}
	}

	protected override void RotateTowards()
	{
		// Slerp and Lerp clamp their factor, so steps past 1 hold the end rotation and zoom.
		// Rotating becomes false once the position reaches 1, and the focus event fires then.
		lerpPosition += lerpStep;
		transform.localRotation = Quaternion.Slerp(startRotation, endRotation, lerpPosition);

		SetZoom(Mathf.Lerp(startZoom, endZoom, lerpPosition));
		rotating = lerpPosition < 1;
		if (!rotating && onCountryFocused != null)
		{
			EventDelegate.Execute(onCountryFocused);
		}
	}

	protected override void FlyToCountry(int countryIndex, float duration, bool zoom)
	{
		countryPosition = countries[countryIndex].center;
		startRotation = transform.localRotation;
		lerpPosition = 0;

		// Spins about the up axis so the country's horizontal direction lines up with
		// BASE_POSITION, then tilts about world X by the angle that remains.
		Vector3 cPosition = transform.localRotation * countryPosition;
		float targetRotation = GetXRotation(BASE_POSITION) - GetXRotation(cPosition);
		transform.Rotate(transform.up, targetRotation, Space.World);

		cPosition = transform.localRotation * countryPosition;
		targetRotation = GetAngle(BASE_POSITION, cPosition);
		transform.Rotate(Vector3.right, targetRotation, Space.World);

		endRotation = transform.localRotation;

		float degrees = Quaternion.Angle(startRotation, endRotation);
		// Duration is the time for a 90-degree turn, counted in frames of the current deltaTime.
		// For example, 45 degrees with duration 2 and deltaTime 0.02 gives 50 frames and a step of
		// 0.02.
		float frames = (degrees / 90) * duration / Time.deltaTime;
		lerpStep = 1 / frames;

		transform.localRotation = startRotation;	// go back to start position
		rotating = true;

		startZoom = GetZoom();
		if (zoom)
		{
			endZoom = GetCountryZoomLevel(countryIndex);
		}
		else
		{
			endZoom = startZoom;
		}
	}

	private float GetXRotation(Vector3 point)
	{
		Vector3 rPosition = Quaternion.Inverse(transform.localRotation) * point;
		Vector3 basePosition = new Vector3(BASE_POSITION.x, 0, BASE_POSITION.z);
		Vector3 xzPosition = new Vector3(rPosition.x, 0, rPosition.z);
		// Acos gives 0 to 180 degrees between the two horizontal projections, and the sign of the
		// cross product's y makes the angle signed.
		float angle = Mathf.Acos(Vector3.Dot(basePosition, xzPosition) / (basePosition.magnitude * xzPosition.magnitude)) * Mathf.Rad2Deg;
		return Vector3.Cross(basePosition, xzPosition).y > 0 ? angle : angle * -1;
	}

	private float GetAngle(Vector3 v1, Vector3 v2)
	{
		float angle = Vector3.Angle(v1, v2);
		return Vector3.Cross(v1, v2).x > 0 ? angle * -1 : angle;
	}

	public override Vector3 GetWorldPosition(WPM.Country c)
	{
		return transform.localRotation * c.center;
	}

	public override void ClickedAt(Vector2 clickPosition)
	{
		if (onCountryClick == null)
		{
			return;
		}

		Ray ray = Camera.main.ScreenPointToRay(clickPosition);
		int layerMask = 1 << 8;
		RaycastHit[] selectedHit = Physics.RaycastAll(Camera.main.transform.position, ray.direction, 5, layerMask);

		for (int i = 0; i < selectedHit.Length; i++)
		{
			if (selectedHit[i].collider.gameObject == gameObject)
			{
				// The plane faces the camera and sits 0.2 units from the globe's centre toward it,
				// so GetSide keeps only the near part of each region.
				Plane plane = new Plane((Camera.main.transform.position - transform.position).normalized, transform.position + ((Camera.main.transform.position - transform.position).normalized * 0.2f));
				// Try to detect the clicked country
				for (int c = 0; c < countries.Count; c++)
				{
					for (int r = 0; r < countries[c].regions.Count; r++)
					{
						Vector2[] polygon = GetVisibleCountryRegionPolygon(c, r, plane);
						if (polygon.Length > 2 && ContainsPoint(polygon, clickPosition))
						{
							string cname = string.Empty;

							if (onCountryClick != null)
							{
								if (!string.IsNullOrEmpty(cname))
								{
									for (int j = 0; j < countries.Count; j++)
									{
										if (countries[j].name == cname)
										{
											c = j;
										}
									}
								}
								onCountryClick(countries[c]);
							}
							return;
						}
					}
				}
			}
		}
	}

	private Vector2[] GetVisibleCountryRegionPolygon(int countryIndex, int regionIndex, Plane plane)
	{
		WPM.Region region = countries[countryIndex].regions[regionIndex];
		System.Collections.Generic.List<Vector2> points = new System.Collections.Generic.List<Vector2>();

		for (int p = region.points.Length, i = 0; i < p; i++)
		{
			Vector3 worldPoint = transform.TransformPoint(region.points[i]);
			//If the point is on the front of our camera...
			if (plane.GetSide(worldPoint))
			{
				Vector2 pos = Camera.main.WorldToScreenPoint(worldPoint);
				points.Add(pos);
			}
		}
		Vector2[] polygon = points.ToArray();
		return polygon;
	}

	private bool ContainsPoint(Vector2[] polyPoints, Vector2 p)
	{
		int j = polyPoints.Length - 1;
		bool inside = false;
		// Even-odd test: each edge that spans the point's y and crosses to the right of it flips
		// inside. For the square (0,0), (2,0), (2,2), (0,2) and the point (1,1), only the edge at
		// x=2 counts, so the result is true. The half-open y test also rules out a zero-height
		// edge in the division.
		for (int i = 0; i < polyPoints.Length; j = i++)
		{
			if (((polyPoints[i].y <= p.y && p.y < polyPoints[j].y) || (polyPoints[j].y <= p.y && p.y < polyPoints[i].y)) &&
				(p.x < (polyPoints[j].x - polyPoints[i].x) * (p.y - polyPoints[i].y) / (polyPoints[j].y - polyPoints[i].y) + polyPoints[i].x))
				inside = !inside;
		}
		return inside;
	}

	private Rect GetCountrySize(int countryIndex)
	{
		WPM.Country c = countries[countryIndex];

		float minx, miny;
		minx = miny = 1000;
		float maxx, maxy;
		maxx = maxy = -1000;

		WPM.Region reg = c.regions[c.mainRegionIndex];
		// Samples about eight points of the main region: 100 points give a stride of 13 and
		// indices 0 to 91.
		int detail = 1 + reg.points.Length / 8;

		for (int k = 0; k < reg.points.Length; k += detail)
		{
			Vector3 v = reg.points[k];
			Vector2 b = SphereToBillboardCoordinates(v);
			if (b.x < minx)
			{
				minx = b.x;
			}
			if (b.x > maxx)
			{
				maxx = b.x;
			}
			if (b.y < miny)
			{
				miny = b.y;
			}
			if (b.y > maxy)
			{
				maxy = b.y;
			}
		}

		float width = Mathf.Abs(maxx - minx);
		float height = Mathf.Abs(maxy - miny);

		return new Rect(minx, maxy, width, height);
	}

	private Vector2 SphereToBillboardCoordinates(Vector3 p)
	{
		// Atan2 spans -π to π, so h first lands between 0.25 and 1.25 and is then wrapped into 0
		// to 1. The point (-0.5, 0, 0) gives h = 0.75 and x = 50.
		float h = 1.25f - ((Mathf.Atan2(p.z, -p.x) / (2 * Mathf.PI)) + 0.5f);
		if (h > 1)
			h += -1;
		float v = Mathf.Asin(p.y * 2) / Mathf.PI;

		return new Vector2(h * 2 - 1, v) * 100;
	}
}
