// The start: what the Unity player does with the built game. It loads scene 0, runs 60 frames a second in real time
// and, between frames, takes one typed command at a time.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

const float frameTime = 1f / 60;
const string help = "commands: left, right (the arrow keys), tap NAME, look, quit";

PlayerPrefs.Load("playerprefs.txt");
Scenes.Register();
Engine.LoadScene(0);
Console.WriteLine(help);

var typed = new ConcurrentQueue<string>();
new Thread(() =>
{
	string line;
	while ((line = Console.ReadLine()) != null)
	{
		typed.Enqueue(line.Trim());
	}
	typed.Enqueue("quit");
}) { IsBackground = true }.Start();

var clock = Stopwatch.StartNew();
for (long frame = 1; ; frame++)
{
	if (typed.TryDequeue(out var command))
	{
		var words = command.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		switch (words.Length == 0 ? "" : words[0])
		{
			case "quit":
				return;
			case "left":
				Engine.ReleaseKey(KeyCode.LeftArrow);
				break;
			case "right":
				Engine.ReleaseKey(KeyCode.RightArrow);
				break;
			case "look":
				Console.Write(Engine.Look());
				break;
			case "tap" when words.Length == 2:
				if (!Engine.Tap(words[1]))
				{
					Console.WriteLine("nothing named " + words[1] + " on the screen");
				}
				break;
			case "":
				break;
			default:
				Console.WriteLine(help);
				break;
		}
	}
	Engine.Step(frameTime);
	var ahead = frame * frameTime * 1000 - clock.ElapsedMilliseconds;
	if (ahead > 0)
	{
		Thread.Sleep((int)ahead);
	}
}
