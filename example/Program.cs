// Starts the game as a phone would and takes the player's input as typed commands, one a line.
// Options: --fps N runs N frames a second of game time (60 by default).
using System;
using System.Globalization;
using UnityEngine;

Host host = new Host(Console.Out);
int fps = Array.IndexOf(args, "--fps");
if (fps >= 0 && fps + 1 < args.Length)
{
	host.frameTime = 1f / float.Parse(args[fps + 1], CultureInfo.InvariantCulture);
}
host.Start();
Console.WriteLine("Type help for the commands.");
host.Show();
string line;
while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
{
	if (Console.IsInputRedirected)
	{
		Console.WriteLine("> " + line);
	}
	if (!host.Execute(line))
	{
		break;
	}
}
Console.WriteLine("Goodbye.");
