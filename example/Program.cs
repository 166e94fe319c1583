// The game's start: builds the scene, runs its first frame, then takes the player's events, one a
// line from standard input, and after each shows what the screen shows.
using System;
using System.IO;
using UnityEngine;

if (args.Length > 0)
{
    Directory.CreateDirectory(args[0]);
    Application.persistentDataPath = args[0];
}
Scene scene = new Scene();
Console.WriteLine(scene.Describe());
string line;
while ((line = Console.ReadLine()) != null)
{
    if (scene.Event(line))
    {
        scene.Frame();
        Console.WriteLine(scene.Describe());
    }
    else
    {
        Console.WriteLine("unknown event: " + line);
    }
}
scene.Teardown();
