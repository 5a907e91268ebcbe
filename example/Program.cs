/*
 * Builds the scene and steps one frame so that every component wakes and starts, then reads
 * commands until standard input ends, printing the state after each command it accepts. The button
 * state set by hold or release lasts through later frames until the next such command.
 */
using System;
using System.IO;
using UnityEngine;

// Does the Unity player's part: loads the scene, then runs frames as the commands on standard input say.
PlayerPrefs.path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
SceneBuilder scene = new SceneBuilder();
// In this first Step both Awake and Start run, and GameRunManager.Start begins the first run
// through NewGame.
Engine.Step();
Print();
string strLine;
while ((strLine = Console.ReadLine()) != null)
{
    string[] words = strLine.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 2 && (words[0] == "hold" || words[0] == "release") && int.TryParse(words[1], out int nFrames))
    {
        Input.SetMouseButton(words[0] == "hold");
        for (int i = 0; i < nFrames; i++)
        {
            Engine.Step();
        }
    }
    else if (words.Length == 1 && words[0] == "restart" && PlayUI._instance.objGameOver.activeSelf)
    {
        scene.ClickRestart();
    }
    else
    {
        Console.WriteLine("commands: hold N, release N (N frames of 0.02 s with the button held or not), restart (once the panel shows)");
        // Skipping Print means a rejected command prints only this help line.
        continue;
    }
    Print();
}

void Print()
{
    Console.WriteLine($"t={Time.time:F2} car={RoleBody._instance.transform.position} nodes={scene.map.spline.SplineNodes.Length}"
        + $" diamonds={PlayUI._instance.textDiamond.text} road={scene.map.meshRender.material.name}"
        + $" gameOver={GameRunManager.bGameOver} panel={PlayUI._instance.objGameOver.activeSelf}");
}
