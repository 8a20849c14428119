using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Holoville.HOTween.Path;
using Rooster;
using UnityEngine;

/// <summary>
/// The boss: flies its path back and forth and releases its escorts
/// </summary>
public class Boss : MonoBehaviour
{
    /// <summary>
    /// Flying speed in units a second
    /// </summary>
    public float speed = 2f;

    /// <summary>
    /// Seconds between two escorts
    /// </summary>
    public float escortDelay = 1.5f;

    /// <summary>
    /// Hit points
    /// </summary>
    public int hp { get; private set; }

    /// <summary>
    /// Sets its hit points
    /// </summary>
    public void ChangeHP(int hp)
    {
        this.hp = hp;
    }

    /// <summary>
    /// Flies the path back and forth and releases the escorts, number of each, one after another
    /// </summary>
    public void Movement(HOPath path, List<LevelConfig.EnemyWaves> escorts)
    {
        transform.DOKill();
        transform.DOPath(path.Points, speed, PathType.Linear, PathMode.Ignore, 10).SetSpeedBased().SetLoops(-1, LoopType.Yoyo);
        var list = escorts.SelectMany(e => Enumerable.Repeat(e, e.number)).ToList();
        for (var i = 0; i < list.Count; i++)
        {
            Run.After(escortDelay * (i + 1), new[] { i }, (index) =>
            {
                var paths = LevelManager.Instance.enemyBossPath;
                var enm = PoolUtils.Spawn<Enemy>("enemy_" + list[index[0]].enemyId, transform.position, Quaternion.identity);
                enm.MovementByPathType3(paths[Random.Range(0, paths.Count)], null);
                enm.ChangeHP(list[index[0]].hp);
                LevelManager.Instance.AddToEnemyList(enm);
                LevelManager.Instance.AddItemToEnemy();
            });
        }
    }
}
