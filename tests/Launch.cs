using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Launches the game through the example's scene on the stand-in engine.
static class Launch
{
    // A first launch on a new save file, or a launch on values saved as a game that reached them.
    public static Scene Game(string s_file = null, Action<Scene> before = null, params (string, int)[] saved)
    {
        s_file ??= Path.GetTempFileName();
        PlayerPrefs.path = s_file;
        if (saved.Length > 0)
        {
            PlayerPrefs.SetInt("pp_first_install", 1);
            PlayerPrefs.SetInt("pp_lvls_maxxx", 99);
        }
        foreach (var (key, value) in saved)
        {
            PlayerPrefs.SetInt(key, value);
        }
        var scene = Scene.Build(s_file);
        before?.Invoke(scene);
        scene.Wait(3f);
        return scene;
    }

    public static EyeEnemy At(this Scene scene, float x, float y)
    {
        return scene.Eyes().FirstOrDefault(e => Math.Abs(e.transform.position.x - x) < 0.2f && Math.Abs(e.transform.position.y - y) < 0.2f);
    }

    public static void Tap(this Scene scene, EyeEnemy e)
    {
        scene.Tap(e.transform.position.x, e.transform.position.y);
    }

    // Taps the eyes one after another until none is left, then lets the game go on.
    public static void Clear(this Scene scene)
    {
        for (int i = 0; i < 100 && scene.Eyes().Any(e => e.i_stage >= 0); i++)
        {
            scene.Tap(scene.Eyes().First(e => e.i_stage >= 0));
            scene.Wait(0.6f);
        }
        scene.Wait(3f);
    }
}
