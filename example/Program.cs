// The start: loads the menu scene, then takes one line at a time from standard input (see README) and prints
// what the game logged and which panels are shown. End of input quits the game.
using System;
using UnityEngine;

Application.quitting += () => Environment.Exit(0);
Scenes.Start();
Scenes.Show();
string line;
while ((line = Console.ReadLine()) != null)
{
    Console.WriteLine("> " + line);
    Scenes.Run(line.Trim());
    Scenes.Show();
}
Application.Quit();
