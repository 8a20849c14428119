using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example's scene on a level made of the given waves, with a seed of its own
/// </summary>
public static class Play
{
    private static int levelNo = 100;

    public static LevelManager Level(string waves, int background = 0)
    {
        MapUI.levelSelectedNo = ++levelNo;
        File.WriteAllText(Path.Combine(AppContext.BaseDirectory, "Resources", $"level{levelNo}.txt"), $"{{\"background\":{background},\"waves\":[{waves}]}}");
        PlayerLoop.EndScene();
        UnityEngine.Random.InitState(levelNo);
        return Scene.Build();
    }

    public static Enemy[] Enemies => UnityEngine.Object.FindObjectsOfType<Enemy>();

    /// <summary>
    /// Takes the object down as the player's shot would
    /// </summary>
    public static void Kill(Component target)
    {
        target.gameObject.SetActive(false);
        LevelManager.Instance.UpdateEnemy();
    }

    public static bool Near(Vector3 a, Vector3 b) => Vector3.Distance(a, b) < 0.05f;

    public static string Wave(int typePath, int number, string more = "") =>
        $"{{\"typePath\":{typePath},\"enemies\":[{{\"enemyId\":1,\"number\":{number},\"hp\":2}}]{more}}}";
}
