/*
 * Runs the built scene through Play and checks the side bar's layout switching, the camera's
 * off-centre projection and tap picking on the globe. Each test disposes its Play at the end, and
 * Field reads private instance fields of scene objects by name.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using WPM;
using Xunit;

/// <summary>The side bar, camera and globe rules the jobs rest on, through the scene's own objects.</summary>
public class SceneTests
{
	/// <summary>
	/// GetField returns null for a wrong name, which shows up here as a NullReferenceException.
	/// </summary>
	private static T Field<T>(object o, string name)
	{
		return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
	}

	[Fact]
	public void ChangeButtonSetSwapsLayoutsAndQueuesACallMadeWhileMoving()
	{
		using (Play p = new Play())
		{
			SideBar sideBar = p.host.scene.sideBar;
			UI ui = p.host.scene.ui;
			SideBarLayout types = Field<SideBarLayout>(ui, "gameTypeLayout");
			SideBarLayout difficulties = Field<SideBarLayout>(ui, "difficultyLayout");
			SideBarLayout continents = Field<SideBarLayout>(ui, "continentLayout");

			// The second call arrives while the first swap is still animating, so it waits:
			// currentLayout stays on difficulties until the host runs on.
			sideBar.ChangeButtonSet(difficulties);
			sideBar.ChangeButtonSet(continents);
			Assert.Same(difficulties, sideBar.currentLayout);
			p.host.Run(3);

			Assert.Same(continents, sideBar.currentLayout);
			Assert.False(types.gameObject.activeSelf);
			Assert.False(difficulties.gameObject.activeSelf);
			Assert.All(continents.buttons, b => Assert.True(b.IsVisible() && b.transform.localPosition.x == 0));
			Assert.All(types.buttons.Concat(difficulties.buttons), b => Assert.False(b.IsVisible()));
			Assert.Equal("Choose a Continent", p.host.scene.title.GetText());
		}
	}

	[Fact]
	public void ShiftRightThenCenterGivesBackTheFirstProjection()
	{
		using (Play p = new Play())
		{
			Camera camera = p.host.scene.camera;
			GameCamera gameCamera = camera.GetComponent<GameCamera>();
			gameCamera.Center();
			p.host.Run(1);
			Matrix4x4 first = camera.projectionMatrix;
			Vector3 center = camera.WorldToScreenPoint(Vector3.zero);

			gameCamera.ShiftRight();
			p.host.Run(1);
			Assert.True(camera.WorldToScreenPoint(Vector3.zero).x > center.x + 50);
			// The right edge of the view stays put.
			Matrix4x4 shifted = camera.projectionMatrix;
			// For a perspective matrix the right clip edge lies where view-space x over distance
			// equals (m02 + 1) / m00, so equal ratios mean that edge did not move while the centre
			// shifted.
			Assert.Equal((first[0, 2] + 1) / first[0, 0], (shifted[0, 2] + 1) / shifted[0, 0], 4);

			gameCamera.Center();
			p.host.Run(1);
			// Entry i is row i / 4, column i % 4, each compared to four decimals.
			for (int i = 0; i < 16; i++)
			{
				Assert.Equal(first[i / 4, i % 4], camera.projectionMatrix[i / 4, i % 4], 4);
			}
		}
	}

	[Fact]
	public void ATapOnACountrysScreenPointPicksItWithTheViewShiftedOrCentred()
	{
		using (Play p = new Play())
		{
			World world = p.host.scene.world;
			Camera camera = p.host.scene.camera;
			Country brazil = p.host.scene.globe.countries.First(c => c.name == "Brazil");
			Country picked = null;
			world.onCountryClick = c => picked = c;
			world.StopPassiveRotate();
			world.FlyToCountry("Brazil", false);
			p.host.Run(3);
			Vector2 shifted = camera.WorldToScreenPoint(world.transform.TransformPoint(brazil.center));
			world.ClickedAt(shifted);
			Assert.Same(brazil, picked);

			camera.GetComponent<GameCamera>().Center();
			p.host.Run(1);
			picked = null;
			// A point taken while shifted no longer lands on Brazil once the view is centred, so
			// picking follows the current projection.
			world.ClickedAt(shifted);
			Assert.NotSame(brazil, picked);
			world.ClickedAt(camera.WorldToScreenPoint(world.transform.TransformPoint(brazil.center)));
			Assert.Same(brazil, picked);
		}
	}
}
