using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game as the start command runs it: the example's scene, driven by typed commands, with its
/// own preferences file.
/// </summary>
public sealed class Play : IDisposable
{
	public readonly StringWriter output = new StringWriter();
	public readonly Host host;
	public readonly string prefs;
	private readonly bool ownPrefs;

	/// <summary>A new game, or a restart of the one whose preferences file is named.</summary>
	public Play(string prefsFile = null)
	{
		ownPrefs = prefsFile == null;
		prefs = prefsFile ?? Path.GetTempFileName();
		PlayerPrefs.File = prefs;
		host = new Host(output);
		host.Start();
	}

	/// <summary>Runs the commands and returns what they printed.</summary>
	public string Do(params string[] commands)
	{
		int start = output.GetStringBuilder().Length;
		foreach (string command in commands)
		{
			host.Execute(command);
		}
		string printed = output.ToString().Substring(start);
		Assert.DoesNotContain("Exception", printed);
		return printed;
	}

	public string Show()
	{
		return Do("show");
	}

	/// <summary>The country the round has lit, as show prints it.</summary>
	public string Lit()
	{
		return Regex.Match(Show(), "Coloured: (.+) RGBA").Groups[1].Value;
	}

	/// <summary>A line of show that starts with prefix, without it.</summary>
	public static string Line(string shown, string prefix)
	{
		string line = shown.Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.StartsWith(prefix));
		return line == null ? null : line.Substring(prefix.Length).Trim();
	}

	public void Dispose()
	{
		if (ownPrefs)
		{
			File.Delete(prefs);
		}
	}
}
