/*
 * Builds the level scene in code before the first frame. It creates the managers first;
 * AddComponent runs each one's Awake, so its Instance is set at once. It then fills the
 * LevelManager with the HUD text, hidden backgrounds and effects, and every spawn point and flight
 * path. Enemy and Boss fly HOPath points as given, so those points are world coordinates that
 * parenting a path object does not move.
 */
using System.Linq;
using Holoville.HOTween.Path;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene that Unity would load, on a plain 2D screen from (-3, -5) to (3, 5)
/// </summary>
public static class Scene
{
    /// <summary>
    /// Makes every object of the level scene and fills the inspector fields
    /// </summary>
    public static LevelManager Build()
    {
        var game = new GameObject("GameManager").AddComponent<GameManager>();
        game.txtWave = new GameObject("HudWave").AddComponent<Text>();
        game.winPanel = Hidden("WinPanel");
        new GameObject("LoseUI").AddComponent<LoseUI>();
        // Deactivated only after AddComponent has run Awake, so HPBoss.Instance is set while the
        // bar stays hidden until Show.
        new GameObject("HPBoss").AddComponent<HPBoss>().gameObject.SetActive(false);
        var sound = new GameObject("SoundManager").AddComponent<SoundManager>();
        sound.music = sound.gameObject.AddComponent<AudioSource>();
        // Music and effects use separate sources, so SoundUtils.Reset stops the effect source and
        // leaves the music playing.
        sound.effect = sound.gameObject.AddComponent<AudioSource>();

        var level = new GameObject("LevelManager").AddComponent<LevelManager>();
        level.txtWave = new GameObject("TxtWave").AddComponent<Text>();
        level.backgroundList = Enumerable.Range(0, 4).Select(i => Hidden("background_" + i)).ToList();
        level.bossDeathEffects = Enumerable.Range(0, 4).Select(i => Hidden("boss_death_effect_" + i)).ToList();
        // The formation parent sits at (0, 2); the row points below are its children and take
        // their local coordinates from it.
        level.enemyParent = Path("EnemyParent", 0, 2, -1, 0, 1, 0).transform;
        for (var i = 0; i < 24; i++)
        {
            // Six columns by four rows. For example, i = 13 gives x = -2.5 + 1 = -1.5 and local y
            // = 2 * 0.8 = 1.6, which is world (-1.5, 3.6). The tag lets FindGameObjectsWithTag
            // find them.
            Point(i.ToString(), -2.5f + i % 6, i / 6 * 0.8f, level.enemyParent).gameObject.tag = "RowPoint";
        }

        level.paths = new[] { Path("path_0", 0, 0, -2, 3, 0, 1, 1, 3), Path("path_1", 0, 0, 2, 3, 0, 1, -1, 3) }.ToList();
        // Setting the parent keeps the path's world position at (0, 0), and its points stay as
        // given, so this moves neither the path nor its route.
        level.paths[0].transform.parent = Point("path_spawn_0", -4, 6);
        level.paths[1].transform.parent = Point("path_spawn_1", 4, 6);
        level.pathsType2 = new[] { new TypePath2 { timeSpawn = 0.3f, path = Path("path_type2", -4, 5, 0, 0, 3, -2, 0, -4) } }.ToList();
        level.pathsType3 = new[]
        {
            new TypePath3 { timeSpawn = 0.4f, path = new[] { Path("path_type3_0", -4, 4, 0, 2, 3, -1), Path("path_type3_1", 4, 4, 0, 2, -3, -1) }.ToList() }
        }.ToList();
        // Entry points sit at y = 6, above the top edge at 5, each carrying a TypePath4 component.
        level.pathsType4 = new[] { -2, 0, 2 }.Select(x => Point("entry_" + x, x, 6).gameObject.AddComponent<TypePath4>()).ToList();
        level.endMove = Point("EndMove", 0, -6);
        level.spawnPointType5 = new[] { Point("type5_0", -2, 3), Point("type5_1", -1, 2), Point("type5_2", 1, 2), Point("type5_3", 2, 3) }.ToList();
        level.stoneList = new[] { -1, 0, 1 }.Select(x => Point("stone_" + x, x, 6)).ToList();
        level.stoneListLeft = new[] { -3, -2.5f, -2 }.Select(x => Point("stone_left_" + x, x, 6)).ToList();
        level.stoneListRight = new[] { 2, 2.5f, 3 }.Select(x => Point("stone_right_" + x, x, 6)).ToList();
        level.spawnPoints = new[] { -3, 0, 3 }.Select(x => Point("spawn_" + x, x, 6)).ToList();
        level.attackPath = new[] { Path("attack_0", 0, 0, -2, -3, 2, -4), Path("attack_1", 0, 0, 2, -3, -2, -4) }.ToList();
        level.bossPointSpawn = Point("BossSpawn", 0, 7);
        // Boss.Movement loops this with Yoyo, so the boss flies from where it is through (0, 3),
        // (-2, 3) and (2, 3), then back the same way.
        level.bossPath = new[] { Path("boss_path", 0, 0, 0, 3, -2, 3, 2, 3) }.ToList();
        level.enemyBossPath = new[] { Path("boss_enemy_0", 0, 0, -3, 0, 0, -4), Path("boss_enemy_1", 0, 0, 3, 0, 0, -4) }.ToList();
        return level;
    }

    /// <summary>
    /// FindObjectsOfType skips inactive objects, so these stay hidden until something activates
    /// them, as GameManager.Win does for the win panel.
    /// </summary>
    private static GameObject Hidden(string name)
    {
        var obj = new GameObject(name);
        obj.SetActive(false);
        return obj;
    }

    /// <summary>
    /// The parent is set before localPosition, so x and y become offsets from the parent's
    /// position.
    /// </summary>
    private static Transform Point(string name, float x, float y, Transform parent = null)
    {
        var point = new GameObject(name).transform;
        point.parent = parent;
        point.localPosition = new Vector3(x, y);
        return point;
    }

    /// <summary>
    /// Coordinates come in x, y pairs: (-1, 0, 1, 0) gives (-1, 0) and (1, 0). The integer halving
    /// drops an odd last value.
    /// </summary>
    private static HOPath Path(string name, float x, float y, params float[] points)
    {
        var path = Point(name, x, y).gameObject.AddComponent<HOPath>();
        path.Points = Enumerable.Range(0, points.Length / 2).Select(i => new Vector3(points[2 * i], points[2 * i + 1])).ToArray();
        return path;
    }
}
