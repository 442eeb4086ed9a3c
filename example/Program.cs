// Starts the game as its host would, then reads commands from standard input until it ends.
using System;
using UnityEngine;

// the first frame starts the game, as Unity's does before any touch
Host.Boot();
Engine.Step();
string line;
while ((line = Console.ReadLine()) != null)
{
	if (line.Split('#')[0].Trim().Length == 0)
		continue;
	Console.WriteLine("> " + line.Trim());
	try
	{
		Host.Command(line);
	}
	catch (Exception e)
	{
		Console.WriteLine("cannot " + line.Trim() + ": " + e.Message);
	}
}
