// Starts the game on the galaxy map and plays it from the command line (see README.md): each argument
// is a button to tap, "back" for the back key, a number of frames to play, "offline" to lose the
// network, or "restart" to start the game again with what it saved.
using System;
using UnityEngine;

MapScene scene = MapScene.Build();
scene.Settle();
Console.Write("== start\n" + scene.Describe());

foreach (string step in args)
{
	int frames;
	if (int.TryParse(step, out frames))
	{
		scene.Step(frames);
	}
	else if (step == "back")
	{
		scene.Back();
	}
	else if (step == "offline")
	{
		Application.internetReachability = NetworkReachability.NotReachable;
	}
	else if (step == "restart")
	{
		scene.Unload();
		scene = MapScene.Build();
		scene.Settle();
	}
	else
	{
		scene.Tap(step);
	}
	Console.Write("== " + step + "\n" + scene.Describe());
}
