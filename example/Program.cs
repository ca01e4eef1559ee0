/*
 * Starts the game on the stand-in engine and plays it on typed commands until the input ends or
 * the game quits: tap X Y, press NAME, screenshot, wait S.
 */
using System;
using System.Globalization;
using UnityEngine;

var scene = Scene.Build();
scene.Wait(3f);
Console.WriteLine(scene.Report());
string s_line;
while (!Application.hasQuit && (s_line = Console.ReadLine()) != null)
{
    var w = s_line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (w.Length == 3 && w[0] == "tap")
    {
        scene.Tap(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture));
    }
    else if (w.Length == 2 && w[0] == "press")
    {
        if (!scene.Press(w[1]))
        {
            Console.WriteLine("no button " + w[1] + " to press now");
        }
    }
    else if (w.Length == 1 && w[0] == "screenshot")
    {
        scene.Screenshot();
    }
    else if (w.Length == 2 && w[0] == "wait")
    {
        scene.Wait(float.Parse(w[1], CultureInfo.InvariantCulture));
    }
    else
    {
        Console.WriteLine("commands: tap X Y, press NAME, screenshot, wait S");
        continue;
    }
    Console.WriteLine(scene.Report());
}
