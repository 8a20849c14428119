using System.Linq;
using UnityEngine;

// Plays a level: dotnet run --project example -- [level] [seconds]. No player is in this code, so
// the example stands in for the player's shots, taking down one enemy, stone or boss on the screen each half second.
MapUI.levelSelectedNo = args.Length > 0 ? int.Parse(args[0]) : 1;
var seconds = args.Length > 1 ? int.Parse(args[1]) : 120;
var level = Scene.Build();
for (var half = 1; half <= seconds * 2; half++)
{
    PlayerLoop.Run(0.5f);
    if (half % 2 == 0)
    {
        var enemies = Object.FindObjectsOfType<Enemy>();
        var stones = Object.FindObjectsOfType<StoneFly>();
        var boss = Object.FindObjectsOfType<Boss>().FirstOrDefault();
        System.Console.WriteLine($"{half / 2,3}s {(level.txtWave.gameObject.activeSelf ? level.txtWave.text : ""),-11} | wave {GameManager.Instance.txtWave.text}"
            + $" | enemies {enemies.Length} (diving {enemies.Count(e => e.IsAttack)}) | stones {stones.Length} | bullets {Object.FindObjectsOfType<EnemyBullet>().Length}"
            + $" | boss {(boss ? $"hp {boss.hp} at {boss.transform.position}" : "-")} | items {enemies.Count(e => e.ItemId > 0) + stones.Count(s => s.ItemId > 0)}"
            + $" | music {SoundManager.Instance.music.clip?.name}{(GameManager.Instance.winPanel.activeSelf ? " | WON" : "")}");
    }

    var target = Object.FindObjectsOfType<Enemy>().Select(e => e.gameObject).Concat(Object.FindObjectsOfType<StoneFly>().Select(s => s.gameObject))
        .Concat(Object.FindObjectsOfType<Boss>().Select(b => b.gameObject)).FirstOrDefault(o => o.transform.position.y <= 5);
    if (target != null)
    {
        target.SetActive(false);
        LevelManager.Instance.UpdateEnemy();
        if (target.GetComponent<Boss>())
        {
            LevelManager.Instance.BossDeathEffects();
        }
    }
}
