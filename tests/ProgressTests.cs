/*
 * Plays Conquer the World, stars, trophies, the Pro upgrade and analytics through Play.
 * NameAllRight answers a Name the Country round by tapping whatever country show reports as lit.
 * Stars are partly given directly through Trophy.GiveStar, standing for wins from earlier
 * sessions. One test shares a preferences file across three Plays to check that stars persist over
 * restarts.
 */
using System.Linq;
using Soomla.Store;
using UnityEngine;
using Xunit;

/// <summary>Conquer the World, stars, the Pro upgrade and analytics, played through the example.</summary>
public class ProgressTests
{
	/// <summary>Answers every Name the Country question of the round right.</summary>
	private static string NameAllRight(Play p)
	{
		// The loop ends once show prints Marks:, which means the round is over. It is capped at 30
		// passes; when nothing is lit yet it waits a second instead of answering. The final
		// five-second wait lets the results screen finish appearing.
		string printed = "";
		for (int i = 0; i < 30 && !p.Show().Contains("Marks:"); i++)
		{
			string lit = p.Lit();
			if (lit == "")
			{
				p.Do("wait 1");
				continue;
			}
			printed += p.Do("tap " + lit, "tap Next");
		}
		return printed + p.Do("wait 5");
	}

	[Fact]
	public void ConquerPassesALevelThenFailsTheNext()
	{
		using (Play p = new Play())
		{
			p.Do("tap Conquer the World", "wait 1");
			Assert.Equal("Name the Country", Play.Line(p.Show(), "Title:"));
			// The first Conquer level asks about United States, Canada or Brazil.
			Assert.Contains(p.Lit(), new[] { "United States", "Canada", "Brazil" });
			NameAllRight(p);
			string passed = p.Show();
			Assert.Contains("Level: You passed level 1!", passed);
			Assert.Contains("Continue: Continue", passed);
			// Passing one level shows 3 percent conquered, and the stored level becomes 1.
			Assert.Contains("Progress: 3% conquered", passed);
			Assert.Equal(1, ConquerMode.GetLevel());

			string find = p.Do("tap Continue", "show");
			Assert.Equal("Find the Country", Play.Line(find, "Title:"));
			Assert.Contains(Play.Line(find, "Country:"), new[] { "United States", "Canada", "Brazil" });
			for (int i = 0; i < 10 && !p.Show().Contains("Marks:"); i++)
			{
				string target = Play.Line(p.Show(), "Country:");
				// Facing lists "name (...)" entries separated by commas. Each facing country other
				// than the target is tried until one opens the confirm panel, then OK answers
				// wrongly.
				foreach (string wrong in Play.Line(p.Show(), "Facing:").Split(", ").Select(c => c.Split(" (")[0]).Where(c => c != target))
				{
					if (p.Do("touch " + wrong, "show").Contains("Confirm panel"))
					{
						break;
					}
				}
				p.Do("tap OK", "tap Next");
			}
			string failed = p.Do("wait 5", "show");
			Assert.Contains("Level: You failed level 2!", failed);
			Assert.Contains("Continue: Retry", failed);
			// A failed level leaves the stored level at 1 and offers Retry.
			Assert.Equal(1, ConquerMode.GetLevel());
		}
	}

	[Fact]
	public void AdvancedConquerLevelsStayLockedWithoutPro()
	{
		using (Play p = new Play())
		{
			p.Do("tap Conquer the World", "wait 1");
			// Every other level of Beginner and Intermediate is won meanwhile, as in earlier sessions.
			foreach (Game.Type type in new[] { Game.Type.ConquerNameCountry, Game.Type.ConquerFindCountry })
				foreach (Game.Difficulty difficulty in new[] { Game.Difficulty.Beginner, Game.Difficulty.Intermediate })
					foreach (Continent continent in new[] { Continent.Africa, Continent.Americas, Continent.Asia, Continent.Australia, Continent.Europe, Continent.All })
						if (type != Game.Type.ConquerNameCountry || difficulty != Game.Difficulty.Beginner || continent != Continent.Americas)
							Trophy.GiveStar(type, difficulty, continent);
			// 2 types, 2 difficulties and 6 continents make 24 levels. All but the Beginner
			// Americas naming level were starred above, so winning that round passes level 24. The
			// next level is Advanced, which is locked without Pro.
			NameAllRight(p);
			string passed = p.Show();
			Assert.Contains("Level: You passed level 24!", passed);
			Assert.Contains("Continue: Buy Advanced to Continue (locked)", passed);
			Assert.Equal("Upgrade to Pro", Play.Line(p.Do("tap Continue", "show"), "Title:"));

			Assert.Contains("Conquer the World: Conquer the World (locked)", p.Do("tap Back", "tap Menu", "show"));
			Assert.Equal("Upgrade to Pro", Play.Line(p.Do("tap Conquer the World", "show"), "Title:"));
		}
	}

	[Fact]
	public void APerfectRoundGivesItsStarOnceAndKeepsIt()
	{
		// This file is passed in by name, so Play does not delete it, which lets three Plays read
		// the same stars in turn. The test deletes it at the end.
		string prefs = System.IO.Path.GetTempFileName();
		using (Play p = new Play(prefs))
		{
			p.Do("tap Name the Country", "tap Beginner", "tap Oceania", "wait 1");
			string first = NameAllRight(p) + p.Show();
			Assert.Contains("Star: You got a star for naming the Beginner countries in Oceania", first);
			Assert.Contains("Analytics event: NameTheCountry - Beginner | Oceania - Success | Oceania | 100", first);
		}
		using (Play p = new Play(prefs))
		{
			p.Do("tap Name the Country", "tap Beginner", "tap Oceania", "wait 1");
			string again = NameAllRight(p) + p.Show();
			// The second run shows the star as already full and does not announce it again.
			Assert.Contains("Star: (star_full)", again);
			Assert.DoesNotContain("You got a star", again);
		}
		using (Play p = new Play(prefs))
		{
			Assert.Contains("Oceania: Oceania (star_full)", p.Do("tap Name the Country", "tap Beginner", "show"));
			Assert.Contains("Africa: Africa (star_empty)", p.Show());
			foreach (Continent continent in new[] { Continent.Africa, Continent.Americas, Continent.Asia, Continent.Europe, Continent.All })
			{
				Trophy.GiveStar(Game.Type.NameTheCountry, Game.Difficulty.Beginner, continent);
			}
			// Beginner stars on all six continents, Oceania earned and five given, make one of the
			// three trophies.
			Assert.Contains("Name the Country: Name the Country 1/3 trophies", p.Do("tap Back", "tap Back", "show"));

			p.host.scene.game.ResetTrophies();
			Assert.Contains("Oceania: Oceania (star_empty)", p.Do("tap Name the Country", "tap Beginner", "show"));
			Trophy.GiveStar(Game.Type.NameTheCountry, Game.Difficulty.Beginner, Continent.Africa);
			// Resetting prefs must clear stars both in memory and on disk. Pointing PlayerPrefs at
			// the file again still reads 0.
			p.Do("menu Game Reset Prefs");
			Assert.Equal(0, Trophy.NumStars(Game.Type.NameTheCountry));
			PlayerPrefs.File = prefs;
			Assert.Equal(0, Trophy.NumStars(Game.Type.NameTheCountry));
		}
		System.IO.File.Delete(prefs);
	}

	[Fact]
	public void TheStoreAnswersUnpaidAndAdvancedStaysLocked()
	{
		using (Play p = new Play())
		{
			string upgrade = p.Do("tap Name the Country", "tap Advanced", "show");
			Assert.Equal("Upgrade to Pro", Play.Line(upgrade, "Title:"));
			Assert.Equal("$3.50", Play.Line(upgrade, "Price:"));

			// With commands at 0.2 s each, show catches the blackout while it is still up. A
			// second Purchase during its fade must keep the blackout's collider on.
			p.host.commandSeconds = 0.2f;
			Assert.Contains("Blackout: alpha", p.Do("tap Purchase", "show"));
			// A purchase started again during the fade-out keeps input blocked through its own fade-out.
			Assert.Contains("Blackout: alpha", p.Do("wait 0.2", "tap Purchase", "show"));
			Assert.True(p.host.scene.uiRoot.GetComponentInChildren<BlackoutPanel>().GetComponent<Collider>().enabled);
			// Longer commands let the cancelled purchase finish, the blackout go, and Pro stay
			// unowned.
			p.host.commandSeconds = 3f;
			string after = p.Do("wait 1", "show");
			Assert.Contains("Store: the purchase of Pro Upgrade was cancelled", p.output.ToString());
			Assert.DoesNotContain("Blackout", after);
			Assert.Equal("Upgrade to Pro", Play.Line(after, "Title:"));
			Assert.False(StoreController.HasPro());
			Assert.Contains("Advanced: Advanced (locked)", p.Do("tap Back", "show"));

			try
			{
				StoreInventory.GiveItem(StoreAssets.PRO_ID, 1);
				// The $3.50 price is reported as 3500000, which is the price times a million.
				Assert.Contains("Analytics transaction: pro_product_id | Pro Upgrade | 3500000 | 0 | 0 | USD", p.output.ToString());
				Assert.Contains("Advanced: Advanced\n", p.Do("tap Back", "tap Name the Country", "show").Replace("\r", ""));
				Assert.Equal("Choose a Continent", Play.Line(p.Do("tap Advanced", "show"), "Title:"));
			}
			finally
			{
				// Pro is cleared in finally, so even a failed assert leaves the Advanced level
				// locked for the checks after it.
				p.host.scene.game.ClearPro();
			}
			Assert.False(StoreController.HasPro());
			Assert.Contains("Advanced: Advanced (locked)", p.Do("tap Back", "show"));
		}
	}
}
