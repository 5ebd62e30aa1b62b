using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

// Plays the Unity player's part for one arena: each input line "N [key ...] [mousex=V] [mousey=V]" holds
// those keys (Unity's names, mouse0 for the left button) and that mouse movement for N frames of 1/60 s.
var arena = new Arena();
int heard = 0;
string shown = null;
Console.WriteLine("Arena ready: player at the centre facing +z. Type lines such as \"60 w\", \"1 f\" or \"30 mouse0 mousex=2\".");
string line;
while (!Host.quit && Host.scene == null && (line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0 || words[0].StartsWith("#")) continue;
    var keys = new List<string>();
    float mouseX = 0, mouseY = 0;
    bool bad = !int.TryParse(words[0], out int frames) || frames < 1;
    foreach (var word in words[1..])
    {
        var pair = word.Split('=');
        if (pair.Length == 1) keys.Add(word == "mouse0" ? "mouse 0" : word);
        else if (pair[0] == "mousex") bad |= !float.TryParse(pair[1], CultureInfo.InvariantCulture, out mouseX);
        else if (pair[0] == "mousey") bad |= !float.TryParse(pair[1], CultureInfo.InvariantCulture, out mouseY);
        else bad = true;
    }
    if (bad)
    {
        Console.WriteLine("bad line, skipped: " + line);
        continue;
    }
    Host.Hold(mouseX, mouseY, keys.ToArray());
    for (int i = 0; i < frames && !Host.quit && Host.scene == null; i++)
    {
        Host.Step();
        for (; heard < Host.sounds.Count; heard++) Console.WriteLine("sound: " + Host.sounds[heard]);
        var message = Host.labels.Count > 1 ? Host.labels[1] : null;
        if (message != shown) Console.WriteLine(message == null ? "message cleared" : "message: " + message);
        shown = message;
    }
    Console.WriteLine("[" + (Host.labels.Count > 0 ? Host.labels[0] : "") + "] player " + arena.player.transform.position +
        " camera " + arena.camera.transform.position + " angles " + arena.camera.transform.eulerAngles);
}
if (Host.quit) Console.WriteLine("quit");
else if (Host.scene != null) Console.WriteLine("the game loads scene " + Host.scene + " (scenes are not part of this project)");
else Console.WriteLine("end of input");
