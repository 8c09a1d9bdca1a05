// The example plays the engine's part: it builds the stage, then reads commands, one a line, and
// prints the screen after each. It installs no package and pays for nothing.
using System;
using System.Globalization;
using UnityEngine;

Stage stage = new Stage();
stage.Step();
Console.WriteLine(stage.Show());
for (string line; !Application.quitRequested && (line = Console.ReadLine()) != null;)
{
	string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	if (a.Length == 0)
	{
		continue;
	}
	bool done;
	try
	{
		done = a[0] switch
		{
			"tap" => stage.Tap(a[1]),
			"click" => stage.Click(a[1]),
			"key" => stage.Key(a[1], a.Length > 2 ? int.Parse(a[2]) : 1),
			"slide" => stage.Slide(a[1], float.Parse(a[2], CultureInfo.InvariantCulture)),
			"wait" => stage.Wait(float.Parse(a[1], CultureInfo.InvariantCulture)),
			_ => false,
		};
	}
	catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
	{
		done = false;
	}
	if (!done)
	{
		Console.WriteLine("not done: " + line + " (commands: tap NAME, click NAME, key K [N], slide NAME V, wait S; the button must be shown)");
	}
	Console.WriteLine(Application.quitRequested ? "the game quit" : stage.Show());
}
