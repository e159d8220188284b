/*
 * Drives the globe through Play's typed commands and checks its passive spin, its drag and zoom
 * limits, flying to a country, the material swap at a low frame rate, the coordinates calculator
 * and the city hover markers. Each test opens its own Play. Results come either from the lines
 * that show prints or from the scene objects under p.host.scene. Facing is compared as text: an
 * unchanged Facing line means the globe did not turn.
 */
using System.Globalization;
using UnityEngine;
using WPM;
using Xunit;

/// <summary>The globe's controls and the coordinates calculator.</summary>
public class GlobeTests
{
	/// <summary>
	/// The first comma-separated field of the Camera z line is the number, and later fields carry
	/// the material name. It is parsed with the invariant culture, so the decimal point reads the
	/// same on any locale.
	/// </summary>
	private static float CameraZ(Play p)
	{
		return float.Parse(Play.Line(p.Show(), "Camera z:").Split(',')[0], CultureInfo.InvariantCulture);
	}

	[Fact]
	public void GlobeTurnsAndZoomsWithinItsLimits()
	{
		using (Play p = new Play())
		{
			// A round stops the spin at the next touch; until then it spins in the menus.
			p.Do("tap Find the Country", "tap Beginner", "tap Africa");
			// Once a round has started, two seconds pass with Facing unchanged, because the round
			// stopped the spin; Back brings the spin back.
			string facing = Play.Line(p.Show(), "Facing:");
			Assert.Equal(facing, Play.Line(p.Do("wait 2", "show"), "Facing:"));
			facing = Play.Line(p.Do("tap Back", "show"), "Facing:");
			Assert.NotEqual(facing, Play.Line(p.Do("wait 1", "show"), "Facing:"));
			// A touch on the globe stops the menu spin, so one more second leaves Facing as it
			// was.
			p.Do("touch 700 360");
			facing = Play.Line(p.Show(), "Facing:");
			Assert.Equal(facing, Play.Line(p.Do("wait 1", "show"), "Facing:"));

			p.Do("tap Find the Country", "tap Beginner", "tap Africa");
			Assert.NotEqual(facing, Play.Line(p.Do("drag 400 0", "show"), "Facing:"));
			Transform globe = p.host.scene.world.transform;
			for (int i = 0; i < 15; i++)
			{
				p.Do("drag 0 200");
			}
			// The camera-facing point (0, 0, -0.5) is brought into the globe's own space by the
			// inverse rotation. Because SpherePoint sets y = 0.5 sin(lat), asin(2y) is the
			// latitude in view. Fifteen drags down must leave it clamped between -60.5 and -56
			// degrees.
			Vector3 front = Quaternion.Inverse(globe.localRotation) * new Vector3(0, 0, -0.5f);
			Assert.InRange(Mathf.Asin(front.y * 2) * Mathf.Rad2Deg, -60.5f, -56f);
			for (int i = 0; i < 30; i++)
			{
				p.Do("drag 0 -200");
			}
			// Thirty drags up carry the view past the equator to the northern clamp, which mirrors
			// the southern range.
			front = Quaternion.Inverse(globe.localRotation) * new Vector3(0, 0, -0.5f);
			Assert.InRange(Mathf.Asin(front.y * 2) * Mathf.Rad2Deg, 56f, 60.5f);

			// Scrolling 100 reaches the far bound, z = -3. A pinch raises z from there, and
			// scrolling -100 reaches the near bound, -1.2.
			p.Do("scroll 100");
			Assert.Equal(-3f, CameraZ(p));
			float before = CameraZ(p);
			p.Do("pinch 300");
			Assert.True(CameraZ(p) > before);
			p.Do("scroll -100");
			Assert.Equal(-1.2f, CameraZ(p));
		}
	}

	[Fact]
	public void FlyingToACountryFacesItAndZoomsBySize()
	{
		using (Play p = new Play())
		{
			World world = p.host.scene.world;
			world.StopPassiveRotate();
			Country australia = p.host.scene.globe.countries.Find(c => c.name == "Australia");
			Country russia = p.host.scene.globe.countries.Find(c => c.name == "Russia");
			world.FlyToCountry("Australia");
			p.Do("wait 4");
			// The center lies on the radius-0.5 sphere, so z < -0.49 means cos(angle) > 0.98. That
			// puts the country within about 11.5 degrees of the camera direction.
			Vector3 facing = world.transform.localRotation * australia.center;
			Assert.True(facing.z < -0.49f);
			float small = CameraZ(p);
			world.FlyToCountry("Russia");
			p.Do("wait 4");
			Assert.True((world.transform.localRotation * russia.center).z < -0.49f);
			// Russia is the larger country, so after its flight the camera must sit more than 0.3
			// farther back than it did for Australia.
			Assert.True(CameraZ(p) < small - 0.3f);
			Assert.False(world.FlyToCountry("Atlantis"));
		}
	}

	[Fact]
	public void ALowFrameRateSwapsTheGlobesMaterial()
	{
		using (Play p = new Play())
		{
			Assert.EndsWith("octa_texture", Play.Line(p.Show(), "Camera z:"));
			// A frame time of 1/20 s is 20 frames a second. After a second of such frames, the
			// material named on the Camera z line must have changed.
			p.host.frameTime = 1f / 20f;
			Assert.EndsWith("duo_texture", Play.Line(p.Do("wait 1", "show"), "Camera z:"));
		}
	}

	[Fact]
	public void CalculatorConvertsFliesToAndCapturesTheCursor()
	{
		using (Play p = new Play())
		{
			// The globe's own turns use the calculator too; these are stopped first.
			p.host.scene.world.StopPassiveRotate();
			WorldMapGlobe globe = p.host.scene.globe;
			WorldMapCalculator calc = globe.calc;
			// 10 degrees 30 minutes 36 seconds is 10 + 30/60 + 36/3600 = 10.51 decimal degrees.
			calc.fromUnit = UNIT_TYPE.DegreesMinutesSeconds;
			calc.fromLatDegrees = 10;
			calc.fromLatMinutes = 30;
			calc.fromLatSeconds = 36;
			calc.fromLonDegrees = 90;
			Assert.True(calc.Convert());
			Assert.Equal(10.51f, calc.toLatDec, 3);
			Vector3 expected = WorldMapGlobe.SpherePoint(10.51f, 90);
			Assert.Equal(expected.x, calc.toSphereLocation.x, 4);
			Assert.Equal(expected.z, calc.toSphereLocation.z, 4);
			// With negative degrees the whole value turns negative, -10.51 rather than -9.49, so
			// the minutes and seconds take the degree's sign.
			calc.fromLatDegrees = -10;
			calc.Convert();
			Assert.Equal(-10.51f, calc.toLatDec, 3);

			// The reverse conversion: -10.51 splits into -10 degrees, 30 minutes and 36 seconds,
			// and 20.25 longitude gives 15 minutes.
			calc.fromUnit = UNIT_TYPE.DecimalDegrees;
			calc.fromLatDec = -10.51f;
			calc.fromLonDec = 20.25f;
			calc.Convert();
			Assert.Equal(-10f, calc.toLatDegree);
			Assert.Equal(30, calc.toLatMinute);
			Assert.Equal(36f, calc.toLatSeconds, 1);
			Assert.Equal(15, calc.toLonMinute);

			// Sphere coordinates made by SpherePoint(30, 31) must convert back to latitude 30 and
			// longitude 31.
			Vector3 cairo = WorldMapGlobe.SpherePoint(30f, 31f);
			calc.fromUnit = UNIT_TYPE.SphereCoordinates;
			calc.fromX = cairo.x;
			calc.fromY = cairo.y;
			calc.fromZ = cairo.z;
			calc.Convert();
			Assert.Equal(30f, calc.toLatDec, 3);
			Assert.Equal(31f, calc.toLonDec, 3);
			Assert.Equal(cairo.x, calc.toSphereLocation.x, 4);

			calc.FlyTo();
			Assert.True((globe.transform.localRotation * cairo).z < -0.49f);

			// While capture is on, the touched point that the globe stores as cursorLocation flows
			// into the calculator's from fields. Key C turns capture off, so a later
			// cursorLocation change leaves fromY as it was.
			calc.captureCursor = true;
			p.Do("touch 700 360");
			Vector3 cursor = globe.cursorLocation;
			Assert.NotEqual(Vector3.zero, cursor);
			Assert.Equal(cursor.y, calc.fromY, 5);
			p.Do("key C");
			Assert.False(calc.captureCursor);
			globe.cursorLocation = cairo;
			p.Do("wait 1");
			Assert.Equal(cursor.y, calc.fromY, 5);
		}
	}

	[Fact]
	public void CityInfoMarksTheHoveredCityAndLeavesWithoutAGlobe()
	{
		using (Play p = new Play())
		{
			WorldMapGlobe globe = p.host.scene.globe;
			City city = new City("Cairo", "Egypt", 9500000, WorldMapGlobe.SpherePoint(30f, 31f));
			GameObject marker = new GameObject("Cairo");
			CityInfo info = marker.AddComponent<CityInfo>();
			info.city = city;
			info.wmp = globe;
			GameObject lost = new GameObject("Lost");
			lost.AddComponent<CityInfo>();
			// The wait runs frames so the two new CityInfo components get to start.
			p.Do("wait 0.1");

			marker.SendMessage("OnMouseEnter");
			Assert.Same(city, globe.cityHighlighted);
			Assert.True(globe.mouseIsOver);
			marker.SendMessage("OnMouseExit");
			Assert.Null(globe.cityHighlighted);
			Assert.True(globe.mouseIsOver);
			// The == operator is used here rather than Assert.Null: a destroyed Unity object
			// compares equal to null through Unity's overloaded operator, even though the
			// reference itself is still set.
			Assert.True(lost.GetComponent<CityInfo>() == null);
		}
	}
}
