// Stand-in for the WPM globe asset: its drawing is not rebuilt, its data is real. The countries
// come from countries.txt beside this file, coarse outlines in latitude and longitude put on a
// sphere of radius 0.5 (x = -0.5 cos(lat) sin(lon), y = 0.5 sin(lat), z = 0.5 cos(lat) cos(lon)).
// A country's surface records the colour shown on it, which the host prints.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace WPM
{
	public enum UNIT_TYPE
	{
		DegreesMinutesSeconds,
		DecimalDegrees,
		SphereCoordinates
	}

	public class Region
	{
		public Vector3[] points;
		/// <summary>Bounds on the flat map, in degrees of longitude and latitude divided by 1.8.</summary>
		public Rect rect2D;
	}

	public class Country
	{
		public string name;
		public string continent;
		public Vector3 center;
		public List<Region> regions = new List<Region>();
		public int mainRegionIndex;
	}

	public class WorldMapGlobe : MonoBehaviour
	{
		private static WorldMapGlobe _instance;
		private static List<Country> loaded;

		public static WorldMapGlobe instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = FindObjectOfType<WorldMapGlobe>();
				}
				return _instance;
			}
		}

		public Vector3 cursorLocation;
		public City cityHighlighted;
		public bool mouseIsOver;

		/// <summary>The colour shown on each country whose surface is on, by country index.</summary>
		public readonly Dictionary<int, Color> surfaces = new Dictionary<int, Color>();

		public List<Country> countries { get { return loaded ?? (loaded = Load()); } }

		public WorldMapCalculator calc { get { return GetComponent<WorldMapCalculator>(); } }

		public static Vector3 SpherePoint(float lat, float lon)
		{
			lat *= Mathf.Deg2Rad;
			lon *= Mathf.Deg2Rad;
			return new Vector3(-0.5f * Mathf.Cos(lat) * Mathf.Sin(lon), 0.5f * Mathf.Sin(lat), 0.5f * Mathf.Cos(lat) * Mathf.Cos(lon));
		}

		// A line a region: "name;continent;lat lon, lat lon, ...". A country's regions are on lines
		// that follow each other; its largest region is the main one.
		private static List<Country> Load()
		{
			List<Country> list = new List<Country>();
			using (StreamReader reader = new StreamReader(typeof(WorldMapGlobe).Assembly.GetManifestResourceStream("WPM.countries.txt")))
			{
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					string[] parts = line.Split(';');
					if (parts.Length != 3 || line.StartsWith("#"))
					{
						continue;
					}
					Country country = list.LastOrDefault();
					if (country == null || country.name != parts[0])
					{
						country = new Country { name = parts[0], continent = parts[1] };
						list.Add(country);
					}
					float[][] latLon = parts[2].Split(',').Select(p => p.Trim().Split(' ').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray()).ToArray();
					float minX = latLon.Min(p => p[1]) / 1.8f, maxX = latLon.Max(p => p[1]) / 1.8f;
					float minY = latLon.Min(p => p[0]) / 1.8f, maxY = latLon.Max(p => p[0]) / 1.8f;
					country.regions.Add(new Region
					{
						points = latLon.Select(p => SpherePoint(p[0], p[1])).ToArray(),
						rect2D = new Rect(minX, minY, maxX - minX, maxY - minY)
					});
				}
			}
			foreach (Country c in list)
			{
				c.mainRegionIndex = c.regions.IndexOf(c.regions.OrderByDescending(r => r.rect2D.width * r.rect2D.height).First());
				Vector3 sum = c.regions[c.mainRegionIndex].points.Aggregate(Vector3.zero, (s, p) => s + p);
				c.center = sum.normalized * 0.5f;
			}
			return list;
		}

		public void ToggleCountrySurface(string name, bool visible, Color color)
		{
			int index = countries.FindIndex(c => c.name == name);
			if (index >= 0)
			{
				ToggleCountrySurface(index, visible, color);
			}
		}

		public void ToggleCountrySurface(int countryIndex, bool visible, Color color)
		{
			if (countryIndex < 0 || countryIndex >= countries.Count)
			{
				return;
			}
			if (visible)
			{
				surfaces[countryIndex] = color;
			}
			else
			{
				surfaces.Remove(countryIndex);
			}
		}

		/// <summary>Turns the globe, north kept up, so the point on it faces the camera.</summary>
		public void FlyToLocation(float x, float y, float z)
		{
			Vector3 point = new Vector3(x, y, z);
			Vector3 front = new Vector3(0, 0, -1);
			Quaternion spin = Quaternion.FromToRotation(new Vector3(point.x, 0, point.z), front);
			Quaternion tilt = Quaternion.FromToRotation(spin * point, front);
			transform.localRotation = tilt * spin;
		}

		// The cursor follows the finger: the point of the globe under it, in the globe's own space.
		void OnPress(bool isDown)
		{
			Camera cam = Camera.main;
			Ray ray = cam.ScreenPointToRay(UICamera.currentTouch.pos);
			foreach (RaycastHit hit in Physics.RaycastAll(ray.origin, ray.direction, 100, 1 << gameObject.layer))
			{
				if (hit.collider.gameObject == gameObject)
				{
					cursorLocation = transform.InverseTransformPoint(hit.point);
				}
			}
		}
	}
}
