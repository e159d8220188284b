/*
 * Calls the Vector, Tuple and Utils helpers directly, without Play. The Utils test builds its own
 * scene with Engine.LoadScene and advances time with its own Engine.Frame calls of 1/60 s, so its
 * counts of calls and frames follow from that fixed step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Vector, Tuple and Utils, as their callers use them.</summary>
public class HelperTests
{
	[Fact]
	public void VectorReplacesOrAddsToOneComponent()
	{
		Assert.Equal(new Vector3(1, 5, 3), Vector.Vector.Y(new Vector3(1, 2, 3), 5));
		// The A-prefixed helpers add to a component instead of replacing it: x of (1, 2) plus 3
		// gives (4, 2). In the next line w goes from 4 to 5.
		Assert.Equal(new Vector2(4, 2), Vector.Vector.Ax(new Vector2(1, 2), 3));
		Vector4 v = Vector.Vector.Aw(Vector.Vector.Z(new Vector4(1, 2, 3, 4), 9), 1);
		Assert.Equal((1f, 2f, 9f, 5f), (v.x, v.y, v.z, v.w));
	}

	[Fact]
	public void TupleComparesByValueIncludingNulls()
	{
		Assert.True(new Tuple<string, int>("a", 1) == new Tuple<string, int>("a", 1));
		Assert.True(new Tuple<string, int>("a", 1).Equals(new Tuple<string, int>("a", 1)));
		Assert.False(new Tuple<string, int>("a", 1) == new Tuple<string, int>("a", 2));
		Assert.True(new Tuple<string, string>(null, "b") == new Tuple<string, string>(null, "b"));
		Assert.False(new Tuple<string, string>(null, "b") == new Tuple<string, string>("a", "b"));
		Assert.False(new Tuple<string, int>("a", 1) == null);
		Assert.False(new Tuple<string, int>("a", 1).Equals("a"));
		// Swapped values give the same hash, so the hash does not depend on the order of the
		// items.
		Assert.Equal(new Tuple<int, int>(1, 2).GetHashCode(), new Tuple<int, int>(2, 1).GetHashCode());
		Dictionary<Tuple<string, int>, int> d = new Dictionary<Tuple<string, int>, int> { { new Tuple<string, int>("x", 1), 7 } };
		Assert.Equal(7, d[new Tuple<string, int>("x", 1)]);
	}

	[Fact]
	public void UtilsFindsShufflesAndRunsOverTime()
	{
		GameObject tagged = null, bare = null, child = null;
		MonoBehaviour runner = null;
		Engine.LoadScene(() =>
		{
			// Both objects carry the tag, but only one has ScaleOnClick. The UILabel sits on an
			// inactive child.
			tagged = new GameObject("Tagged") { tag = "GameController" };
			runner = tagged.AddComponent<ScaleOnClick>();
			bare = new GameObject("Bare") { tag = "GameController" };
			child = new GameObject("Child");
			child.transform.parent = tagged.transform;
			child.AddComponent<UILabel>();
			child.SetActive(false);
		});
		Assert.Same(runner, Utils.FindWithTag<ScaleOnClick>("GameController"));
		Assert.Null(Utils.FindWithTag<ScaleOnClick>("Player", false));
		// Only one result, because the second tagged object lacks the component.
		Assert.Single(Utils.FindGameObjectsWithTag<ScaleOnClick>("GameController", false));
		// With false the inactive child is skipped; with true it is found.
		Assert.Null(Utils.GetComponentInChildren<UILabel>(runner, false));
		Assert.NotNull(Utils.GetComponentInChildren<UILabel>(tagged, true));

		List<int> list = Enumerable.Range(0, 20).ToList();
		list.Shuffle();
		Assert.Equal(Enumerable.Range(0, 20), list.OrderBy(i => i));

		Engine.Frame(1f / 60f);
		float last = -1;
		int calls = 0, whiles = 0;
		bool delayed = false;
		Utils.For(runner, 0.5f, v => { last = v; calls++; });
		Utils.DelayedCall(runner, () => delayed = true, 0.3f);
		Utils.While(runner, () => whiles < 3, () => whiles++);
		// After 14 frames, about 0.23 s, the 0.3 s delay has not fired and the 0.5 s For has not
		// reached 1. After 30 more frames, about 0.73 s in all, both have finished; For has run
		// about 30 times and While stopped at 3.
		for (int i = 0; i < 14; i++) Engine.Frame(1f / 60f);
		Assert.False(delayed);
		Assert.True(last < 1);
		for (int i = 0; i < 30; i++) Engine.Frame(1f / 60f);
		Assert.True(delayed);
		Assert.Equal(1f, last);
		Assert.InRange(calls, 30, 31);
		Assert.Equal(3, whiles);
	}
}
