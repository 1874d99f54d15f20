// Loads the game's scene and runs it, reading one command a line from standard input until it ends.
// An optional argument names the folder that keeps the save slots.
using System;
using UnityEngine;

if (args.Length > 0) Application.persistentDataPath = args[0];
GameScene.Load();
Console.WriteLine(Commands.Help);
string line;
while ((line = Console.ReadLine()) != null) Commands.Run(line, Console.Out);
