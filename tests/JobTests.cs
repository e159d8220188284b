/*
 * Plays each job end to end through Play: the start menu, a Name the Country round, the confirm
 * panel of Find the Country, Back, and the Info link. Play.Do also fails a test on any printed
 * exception. Results are read from show's labelled lines such as Title:, Facing:, Coloured: and
 * Result:.
 */
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The jobs a player does, each played through the example's scene with typed commands.</summary>
public class JobTests
{
	/// <summary>Drags the globe until the countries face the camera.</summary>
	private static void Face(Play p, params string[] countries)
	{
		// Each country must appear on the Facing line as "name (", the form that show prints.
		// After twelve drags the helper gives up without failing, and the caller's later asserts
		// report the miss.
		for (int i = 0; i < 12 && !countries.All(c => Play.Line(p.Show(), "Facing:").Contains(c + " (")); i++)
		{
			p.Do("drag 300 0");
		}
	}

	[Fact]
	public void StartOpensTheGameTypeMenuWithTheGlobeSpinning()
	{
		using (Play p = new Play())
		{
			string shown = p.Show();
			Assert.Equal("Choose a Game", Play.Line(shown, "Title:"));
			Assert.Contains("Name the Country: Name the Country 0/3 trophies", shown);
			Assert.Contains("Find the Country:", shown);
			Assert.Contains("Conquer the World:", shown);
			Assert.Contains("Quit:", shown);
			// The menu globe spins, so two seconds change what faces the camera.
			Assert.NotEqual(Play.Line(shown, "Facing:"), Play.Line(p.Do("wait 2", "show"), "Facing:"));

			// A globe country that the info file leaves out is reported, and the start goes on.
			Engine.LoadScene(() =>
			{
				// The scene is rebuilt with its private infoFile read by reflection and Fiji's
				// entry removed. Starting with that file must print the missed-country message and
				// still reach the menu.
				p.host.scene = Scene.Build();
				string info = ((TextAsset)typeof(Game).GetField("infoFile", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(p.host.scene.game)).text;
				Scene.Set(p.host.scene.game, "infoFile", new TextAsset(info.Replace("Fiji,3,Fiji", "")) { name = "country.csv" });
			});
			Assert.Equal("Choose a Game", Play.Line(p.Do("wait 3", "show"), "Title:"));
			Assert.Contains("You missed the country: Fiji when building country.csv", p.output.ToString());
		}
	}

	[Fact]
	public void NameTheCountryRoundScoresARightAndAWrongAnswer()
	{
		using (Play p = new Play())
		{
			p.Do("tap Name the Country", "tap Beginner", "tap Africa", "wait 2");
			string lit = p.Lit();
			// The first Africa Beginner question lights either Egypt or South Africa. Tapping the
			// lit name is the right answer.
			Assert.Contains(lit, new[] { "Egypt", "South Africa" });
			Assert.Contains("Choice", p.Show());
			string answered = p.Do("tap " + lit, "show");
			Assert.Contains("Analytics timing: Answer Duration", answered);
			Assert.Contains("Result: Correct!", answered);
			Assert.Contains("Score: Score 1 /2", answered);

			p.Do("tap Next", "wait 2");
			lit = p.Lit();
			// The wrong answer is the first listed choice that is not the lit country.
			string wrong = Regex.Matches(p.Show(), "Choice \\d: (.+)").Select(m => m.Groups[1].Value.Trim()).First(c => c != lit);
			Assert.Contains("Result: Incorrect!", p.Do("tap " + wrong, "show"));

			// One right answer out of two gives Marks 1/2 and 50 percent.
			string result = p.Do("tap Next", "wait 5", "show");
			Assert.Equal("Round Complete", Play.Line(result, "Title:"));
			Assert.Contains("Marks: Marks 1/2", result);
			Assert.Contains("Percentage: Percentage 50%", result);
		}
	}

	[Fact]
	public void FindTheCountryConfirmsCancelsAndMarksAWrongTap()
	{
		using (Play p = new Play())
		{
			p.Do("tap Find the Country", "tap Beginner", "tap Oceania");
			Assert.Equal("Australia", Play.Line(p.Show(), "Country:"));
			Face(p, "Australia", "Papua New Guinea");

			// A touch only proposes a country: it is coloured and the confirm panel opens. Both
			// Cancel and a touch in the far corner at (5, 5) withdraw it.
			string confirm = p.Do("touch Papua New Guinea", "show");
			Assert.Contains("Confirm panel", confirm);
			Assert.Contains("Coloured: Papua New Guinea", confirm);
			string cancelled = p.Do("tap Cancel", "show");
			Assert.DoesNotContain("Confirm panel", cancelled);
			Assert.DoesNotContain("Coloured", cancelled);

			Assert.Contains("Confirm panel", p.Do("touch Papua New Guinea", "show"));
			string outside = p.Do("touch 5 5", "show");
			Assert.DoesNotContain("Confirm panel", outside);
			Assert.DoesNotContain("Coloured", outside);

			Face(p, "Papua New Guinea");
			// Confirming the wrong country colours it and the target, Australia, and scores
			// nothing.
			string answered = p.Do("touch Papua New Guinea", "tap OK", "show");
			Assert.Contains("Result: Incorrect!", answered);
			Assert.Contains("Coloured: Australia", answered);
			Assert.Contains("Coloured: Papua New Guinea", answered);
			Assert.Contains("Score: Score 0 /1", answered);
		}
	}

	[Fact]
	public void BackLeavesTheMenusAndARound()
	{
		using (Play p = new Play())
		{
			// Back steps up one menu at a time, and from a round it returns straight to the game
			// menu.
			Assert.Equal("Choose a Difficulty", Play.Line(p.Do("tap Find the Country", "show"), "Title:"));
			Assert.Equal("Choose a Game", Play.Line(p.Do("tap Back", "show"), "Title:"));
			Assert.Equal("Choose a Continent", Play.Line(p.Do("tap Find the Country", "tap Beginner", "show"), "Title:"));
			Assert.Equal("Choose a Difficulty", Play.Line(p.Do("tap Back", "show"), "Title:"));
			Assert.Equal("Find the Country", Play.Line(p.Do("tap Beginner", "tap Africa", "show"), "Title:"));
			Assert.Equal("Choose a Game", Play.Line(p.Do("tap Back", "show"), "Title:"));
		}
	}

	[Fact]
	public void InfoOpensTheCountrysWikipediaPage()
	{
		using (Play p = new Play())
		{
			p.Do("tap Name the Country", "tap Beginner", "tap Oceania", "wait 2", "tap Australia");
			// The Info button opens the mobile Wikipedia page named after the country.
			Assert.Contains("Opened https://en.m.wikipedia.org/wiki/Australia", p.Do("tap Info"));
		}
	}
}
