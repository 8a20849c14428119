using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Holoville.HOTween.Path;
using Rooster;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Nơi quản lý Level, nơi tạo ra quái, NV, boss, hiệu ứng....
/// </summary>
public class LevelManager : SingletonGame<LevelManager>
{
    /// <summary>
    /// Config 1 map
    /// </summary>
    private LevelConfig levelConfig;

    /// <summary>
    /// Index đợt quái
    /// </summary>
    private int indexWave;

    /// <summary>
    /// Số lượng quái đã spawn
    /// </summary>
    private int enemySpawnCount;

    /// <summary>
    /// List Enemy trong Level hiện tại
    /// </summary>
    private List<Enemy> enemyList;

    /// <summary>
    /// List Thiên thạch trong thiên thạch hiện tại
    /// </summary>
    private List<StoneFly> stoneSpawnList;

    /// <summary>
    /// Số lượng đạn đang bắn ra
    /// </summary>
    public int bulletCount { get; set; }

    /// <summary>
    /// List các điểm trong Map
    /// </summary>
    public List<GameObject> rowPoints { get; set; }

    /// <summary>
    /// Tween di chuyển quái theo Path
    /// </summary>
    private Tweener tweenEnemyParent;

    /// <summary>
    /// Boss
    /// </summary>
    public Boss boss { get; set; }

    /// <summary>
    /// Quân quái đang di chuyển
    /// </summary>
    public int indexEnemy { get; set; }

    /// <summary>
    /// Index item
    /// </summary>
    private int indexItem;

    /// <summary>
    /// List item
    /// </summary>
    private List<int> items;

    /// <summary>
    /// Test level
    /// </summary>
    public int levelTest;

    void Start()
    {
        Debug.Log("Level " + MapUI.levelSelectedNo);

        //chạy game chính thức
        levelConfig = JsonUtils.ParserDataFromTxtFile<LevelConfig>("level" + MapUI.levelSelectedNo);

        enemyList = new List<Enemy>();
        stoneSpawnList = new List<StoneFly>();
        stackItems = new List<int>();

        // Row points are ordered by their numeric object names, so a formation index maps to a
        // fixed slot. int.Parse throws if a tagged object's name is not an integer.
        rowPoints = GameObject.FindGameObjectsWithTag("RowPoint")
            .OrderBy(d => int.Parse(d.name)).ToList();

        waves = levelConfig.waves;

        totalWave = waves.Length;

        //Set Music và Background
        SetBackground(false);

        //Show chức năng đếm đợt quái
        TextWave();

        //Quái spawn sau 2s Start Game
        Run.After(2f, () =>
        {
            StartSpawn();
        });

        SoundUtils.Reset();
    }

    /// <summary>
    /// Show chức năng đếm đợt quái
    /// </summary>
    private void TextWave()
    {
        //Show Text number wave mỗi lần bắt đầu 1 đợt quái chạy lên
        txtWave.gameObject.SetActive(true);
        // The last wave shows "FINAL ROUND" instead of a counter. With 5 waves, the others read
        // "ROUND 1/5" through "ROUND 4/5".
        if (indexWave + 1 == totalWave)
        {
            txtWave.text = "FINAL ROUND";
        }
        else
        {
            txtWave.text = $"ROUND {indexWave + 1}/{totalWave}";
        }

        //Ẩn số đi khi show xong
        Run.After(2f, () =>
        {
            // The text object may be destroyed within the 2 s, for example when leaving the scene,
            // and Unity's null check catches that.
            if (txtWave)
            {
                txtWave.gameObject.SetActive(false);
            }
        });
        GameManager.Instance.UpdateWave($"{indexWave + 1}/{totalWave}");
    }

    /// <summary>
    /// Cập nhật số quái hiện tại
    /// Lên đợt quái mới
    /// Thắng game khi hết đợt quái
    /// </summary>
    public void UpdateEnemy()
    {
        numberEnemyWave--;
        // IsChangeWave stops a second kill in the same frame, or during the 3 s gap, from
        // advancing indexWave twice. It is cleared only right before the next wave spawns.
        if (numberEnemyWave <= 0 && !IsChangeWave)
        {
            IsChangeWave = true;
            indexWave++;
            if (indexWave < totalWave)
            {
                // The round text appears 1 s after the last kill and the wave spawns 2 s after
                // that. TextWave reads indexWave, so the increment must happen before it.
                Run.After(1f, () =>
                {
                    TextWave();
                });

                Run.After(3f, () =>
                {
                    IsChangeWave = false;
                    StartSpawn();
                });
            }
            else //Last enemy Die!!!!!
            {
                // indexWave has run past the last wave here, so the level is won 2 s after the
                // final kill.
                Run.After(2f, () =>
                {
                    GameManager.Instance.Win();
                });
            }
        }
    }

    /// <summary>
    /// Func reset đợt quái
    /// </summary>
    public void ChangeWave()
    {
        Run.After(1f, () =>
        {
            TextWave();
        });

        Run.After(3f, () =>
        {
            StartSpawn();
        });
    }

    /// <summary>
    /// Reset số quái trong đợt quái
    /// </summary>
    public void SetZeroNumberEnemy()
    {
        // This forces the current wave to end. UpdateEnemy then decrements to -1, which still
        // passes the <= 0 check.
        numberEnemyWave = 0;
        UpdateEnemy();
    }

    /// <summary>
    /// Func tạo quái theo từng đợt quái
    /// </summary>
    public void StartSpawn()
    {
        //Nếu game thua rồi thì return
        if (LoseUI.Instance.IsShow)
        {
            return;
        }

        // Bullet count and the per-wave lists are cleared before counting, so nothing from the
        // previous wave receives items or gets picked to dive.
        bulletCount = 0;

        enemyList.Clear();
        stoneSpawnList.Clear();
        stackItems.Clear();

        //reset số quái trong đợt quái
        numberEnemyWave = 0;

        //Stop Coroutine trước đó nếu nó có
        if (this != null && gameObject && trans)
        {
            StopCoroutine("StartShoot");
            // StopCoroutine by name only stops coroutines that were started by the same string
            // name, which is why StartShoot and StartAttack are always launched with
            // StartCoroutine("...") below.
            StopCoroutine("StartAttack");
        }

        //Lấy danh sách quái trong đợt quái
        var enemies = waves[indexWave].enemies;
        //Kiểu chuyển động của Enemy
        int typePath = waves[indexWave].typePath;
        //Số lượng thiên thạch
        int numberStone = waves[indexWave].stoneNumber;
        //Số hướng thiên thạch
        int stoneDirection = waves[indexWave].stoneDirection;
        //Kiểu spawn của Enemy, trường hợp có nhiều đường di chuyển
        int styleSpawn = waves[indexWave].styleSpawn;
        //Kiểu tấn công của Enemy
        int attackType = waves[indexWave].attackType;
        //Boss Id
        int bossId = waves[indexWave].bossId;
        //Boss HP
        int bossHP = waves[indexWave].bossHP;
        //Vận tốc thiên thạch
        float[] stoneSpeed = waves[indexWave].stoneSpeed;
        //Vận tốc quái
        float enemySpeed = waves[indexWave].enemySpeed;
        // Vận tốc quái khác
        float[] enemySpeedRandom = waves[indexWave].enemySpeedRandom;
        //Hướng quái
        int enemyDirection = waves[indexWave].enemyDirection;
        //Item chứa bên trong
        if (waves[indexWave].items != null)
        {
            items = waves[indexWave].items.ToList();
        }
        //Thiên thạch chứa bên trong
        int stoneHP = waves[indexWave].stoneHP;

        //Số lượng quái trong đợt quái hiện tại
        if (enemies != null && enemies.Length > 0)
        {
            // The wave's kill count is the sum of every entry's number, plus 1 for a boss. The
            // boss is counted only when the wave also lists enemies.
            foreach (var t in enemies)
            {
                numberEnemyWave += t.number;
            }

            //Boss
            if (bossId > 0)
            {
                numberEnemyWave += 1;
            }
        }
        else if (numberStone > 0)
        {
            // A stone-only wave uses the stone count as its kill count.
            numberEnemyWave = numberStone;
        }

        // The item slots must be drawn after numberEnemyWave is final, because it bounds the slot
        // range.
        GetIndexItems();

        //Chạy Coroutine Shooting
        Run.After(5f, () =>
        {
            if (this)
            {
                StartCoroutine("StartShoot");
            }
        });
        //Chạy Coroutine Attack
        Run.After(3f, () =>
        {
            if (typePath == 1)
            {
                StartCoroutine("StartAttack", attackType);
            }
        });

        //Nếu có Boss
        if (bossId > 0)
        {
            //Spawn boss
            boss = PoolUtils.Spawn<Boss>(
                $"boss_{bossId}",
                bossPointSpawn.position,
                Quaternion.identity);

            //Boss move
            boss.Movement(bossPath[Random.Range(0, bossPath.Count)], enemies.ToList());

            boss.ChangeHP(bossHP);
            HPBoss.Instance.Show();
        }
        //Đợt quái spawn kiểu 1 =================
        else if (typePath == 1)
        {
            if (tweenEnemyParent != null)
            {
                // Restart(true) followed by Pause puts the enemy parent back at the start of its
                // path and holds it there while the new formation flies in.
                tweenEnemyParent.Restart(true); tweenEnemyParent.Pause();
            }

            // After 8 s, which gives the formation time to reach its row points, the parent swings
            // back and forth along its path forever. This happens only when attackType is 0, so
            // divers are not dragged along. The paused tween of an earlier wave is killed first.
            Run.After(8f, () =>
            {
                if (attackType == 0 && enemyParent)
                {
                    enemyParent.DOKill();
                    tweenEnemyParent = enemyParent.DOPath(enemyParent.GetComponent<HOPath>().Points, 5, PathType.Linear, PathMode.Ignore, 10)
                        .SetRelative()
                        .SetEase(Ease.Linear)
                        .SetLoops(-1, LoopType.Yoyo);
                }
            });

            TypePath1(enemies, waves[indexWave].arrs, styleSpawn, attackType);
        }
        //Đợt quái spawn kiểu 2 =================
        else if (typePath == 2)
        {
            stt = 0;
            countIndex = 0;
            var tp = pathsType2[styleSpawn];
            for (var i = 0; i < enemies.Length; i++)
            {
                for (var j = 0; j < enemies[i].number; j++)
                {
                    // The indices and hp are passed as an array so each delayed callback sees the
                    // values from the moment it was scheduled, not the loop's final ones. The stt
                    // counter spaces spawns by timeSpawn across the whole wave.
                    Run.After(tp.timeSpawn * stt, new[] { j, i, enemies[i].hp }, (index) =>
                     {
                         var enemyId = enemies[index[1]].enemyId;
                         var enm = PoolUtils.Spawn<Enemy>(
                             "enemy_" + enemyId,
                             tp.path.transform.position,
                             Quaternion.identity);

                         enm.MovementByPathType2(tp);
                         enemyList.Add(enm);
                         countIndex++;
                         enm.ChangeHP(index[2]);
                         AddItemToEnemy();
                     });

                    stt++;
                }
            }
        }
        //Đợt quái spawn kiểu 3 =================
        else if (typePath == 3)
        {
            var pA = 0;
            var pB = 0;
            // Entries with pathIndex 0 go to enemiesPathA and everything else goes to enemiesPathB.
            // Each group has its own delay counter, pA or pB, so the two paths fill in parallel.
            var enemiesPathA = new List<LevelConfig.EnemyWaves>();
            var enemiesPathB = new List<LevelConfig.EnemyWaves>();
            for (var i = 0; i < enemies.Length; i++)
            {
                if (enemies[i].pathIndex == 0)
                {
                    enemiesPathA.Add(enemies[i]);
                }
                else
                {
                    enemiesPathB.Add(enemies[i]);
                }
            }

            var tp = pathsType3[styleSpawn];
            for (var i = 0; i < enemiesPathA.Count; i++)
            {
                for (var j = 0; j < enemiesPathA[i].number; j++)
                {
                    Run.After(tp.timeSpawn * pA, new[] { j, i, enemiesPathA[i].hp }, (index) =>
                     {
                         var enemyId = enemiesPathA[index[1]].enemyId;
                         var enm = PoolUtils.Spawn<Enemy>(
                             "enemy_" + enemyId,
                             tp.path[enemiesPathA[index[1]].pathIndex].transform.position,
                             Quaternion.identity);
                         enm.MovementByPathType3(tp.path[enemiesPathA[index[1]].pathIndex], tp);
                         enemyList.Add(enm);
                         countIndex++;
                         enm.ChangeHP(index[2]);
                         AddItemToEnemy();
                     });
                    pA++;
                }
            }

            for (var i = 0; i < enemiesPathB.Count; i++)
            {
                for (var j = 0; j < enemiesPathB[i].number; j++)
                {
                    Run.After(tp.timeSpawn * pB, new[] { j, i, enemiesPathB[i].hp }, (index) =>
                     {
                         var enemyId = enemiesPathB[index[1]].enemyId;
                         var enm = PoolUtils.Spawn<Enemy>(
                             "enemy_" + enemyId,
                             tp.path[enemiesPathB[index[1]].pathIndex].transform.position,
                             Quaternion.identity);
                         enm.MovementByPathType3(tp.path[enemiesPathB[index[1]].pathIndex], tp);
                         enemyList.Add(enm);
                         countIndex++;
                         enm.ChangeHP(index[2]);
                         AddItemToEnemy();
                     });
                    pB++;
                }
            }
        }
        //Đợt quái spawn kiểu 4 =================
        else if (typePath == 4)
        {
            //Đợt quái boss NV0
            if (attackType == 2)
            {
                //chỉ có Boss không có quái
            }
            else //Đợt quái thường
            {
                stt = 0;
                for (var i = 0; i < enemies.Length; i++)
                {
                    for (var j = 0; j < enemies[i].number; j++)
                    {
                        // Each spawn waits stt times a random 1 to 1.5 s, so gaps grow unevenly.
                        // Each enemy also picks its own entry point.
                        Run.After(Random.Range(1f, 1.5f) * stt, new[] { j, i, enemies[i].hp }, (index) =>
                        {
                            var enemyId = enemies[index[1]].enemyId;
                            var tp = pathsType4[Random.Range(0, pathsType4.Count)];
                            var enm = PoolUtils.Spawn<Enemy>(
                                "enemy_" + enemyId,
                                tp.transform.position,
                                Quaternion.identity);

                            enm.MovementByPathType4(endMove, enemySpeed, attackType);
                            enemyList.Add(enm);
                            enm.ChangeHP(index[2]);
                            AddItemToEnemy();
                        });
                        stt++;
                    }
                }
            }
        }
        //Đợt quái spawn kiểu 5 =================
        else if (typePath == 5)
        {
            stt = 0;
            countIndex = 0;
            for (var i = 0; i < enemies.Length; i++)
            {
                for (var j = 0; j < enemies[i].number; j++)
                {
                    // Every enemy in this type is scheduled at the same 0.2 s, so the whole wave
                    // appears at once from random spawn points.
                    Run.After(0.2f, new[] { j, i, enemies[i].hp }, (index) =>
                    {
                        var enemyId = enemies[index[1]].enemyId;
                        var enm = PoolUtils.Spawn<Enemy>(
                            "enemy_" + enemyId,
                            spawnPoints[Random.Range(0, spawnPoints.Count)].position,
                            Quaternion.identity);
                        enm.MovementByPointType5(spawnPointType5[Random.Range(0, spawnPointType5.Count)]);
                        enemyList.Add(enm);
                        countIndex++;
                        enm.ChangeHP(index[2]);
                        AddItemToEnemy();
                    });

                    stt++;
                }
            }
        }
        //Đợt quái spawn kiểu 6 =================
        else if (typePath == 6)
        {
            stt = 0;
            countIndex = 0;

            for (var i = 0; i < enemies.Length; i++)
            {
                for (var j = 0; j < enemies[i].number; j++)
                {
                    Run.After(Random.Range(0.1f, 0.3f) * stt, new[] { j, i, enemies[i].hp }, (index) =>
                    {
                        Transform stone = null;
                        // enemyDirection chooses the spawn set: 0 uses the middle set, 1 the left
                        // set, 2 the right set.
                        if (enemyDirection == 0)
                        {
                            stone = stoneList[Random.Range(0, stoneList.Count)];
                        }
                        else if (enemyDirection == 1)
                        {
                            stone = stoneListLeft[Random.Range(0, stoneListLeft.Count)];
                        }
                        else if (enemyDirection == 2)
                        {
                            stone = stoneListRight[Random.Range(0, stoneListRight.Count)];
                        }

                        var enemyId = enemies[index[1]].enemyId;
                        var enm = PoolUtils.Spawn<Enemy>(
                            "enemy_" + enemyId,
                            stone.position,
                            stone.localRotation);

                        enm.MovementByTypePath6(enemySpeedRandom);
                        enemyList.Add(enm);
                        countIndex++;
                        enm.ChangeHP(index[2]);
                        AddItemToEnemy();
                    });
                    stt++;
                }
            }
        }
        //Nếu là thiên thạch bắn rơi
        else if (typePath == 100)
        {
            for (var i = 0; i < numberStone; i++)
            {
                // Stones drop one after another, each delayed by i times a random 0.1 to 0.3 s.
                Run.After(Random.Range(0.1f, 0.3f) * i, new[] { i }, (index) =>
                {
                    Transform stone = null;
                    if (stoneDirection == 0)
                    {
                        stone = stoneList[Random.Range(0, stoneList.Count)];
                    }
                    else if (stoneDirection == 1)
                    {
                        stone = stoneListLeft[Random.Range(0, stoneListLeft.Count)];
                    }
                    else if (stoneDirection == 2)
                    {
                        stone = stoneListRight[Random.Range(0, stoneListRight.Count)];
                    }

                    // Only a stoneDirection of 0, 1 or 2 assigns a spawn point. Any other value
                    // spawns nothing.
                    if (stone)
                    {
                        var stf = PoolUtils.Spawn<StoneFly>("stone_fly", stone.position, stone.localRotation);
                        stf.Movement(stoneSpeed);
                        stoneSpawnList.Add(stf);
                        stf.ChangeHP(stoneHP);
                        AddItemToEnemy();
                    }
                });
            }
        }
    }

    /// <summary>
    /// Func tạo quái theo từng đợt quái kiểu 1
    /// </summary>
    /// <param name="enemies"></param>
    /// <param name="style"></param>
    private void TypePath1(LevelConfig.EnemyWaves[] enemies, int[] arrs, int style, int attackType)
    {
        // The int range excludes its maximum, so styleMove is 0 or 1 with even odds.
        var styleMove = Random.Range(0, 2);

        if (styleMove == 0)
        {
            stt = 0;
            countIndex = 0;
            var path = paths[style];
            for (var i = 0; i < enemies.Length; i++)
            {
                for (var j = 0; j < enemies[i].number; j++)
                {
                    Run.After(0.15f * stt, new[] { j, i, enemies[i].hp }, (index) =>
                     {
                         var enemyId = enemies[index[1]].enemyId;
                         var enm = PoolUtils.Spawn<Enemy>(
                             "enemy_" + enemyId,
                             path.transform.parent.position,
                             Quaternion.identity);
                         // The enemies are parented to enemyParent so the parent's path tween
                         // moves the whole formation.
                         enm.trans.parent = enemyParent;
                         // When arrs is given, it maps spawn order to a row point index. Otherwise
                         // the nth enemy takes row point n. countIndex is read inside the callback
                         // and bumped after use, so it tracks the actual spawn order.
                         enm.MovementByPathType1(rowPoints[(arrs != null && arrs.Length > 0) ? arrs[countIndex] : countIndex].transform, path);
                         enemyList.Add(enm);
                         countIndex++;
                         enm.ChangeHP(index[2]);
                         AddItemToEnemy();
                     });
                    stt++;
                }
            }
        }
        else if (styleMove == 1)
        {
            stt = 0;
            countIndex = 0;
            // A randIndex of 0 gives each enemy its own random spawn point. A randIndex of 1 makes
            // the whole wave come from the single point chosen here.
            var randIndex = Random.Range(0, 2);
            var spawnPoint = spawnPoints[Random.Range(0, spawnPoints.Count)];
            for (var i = 0; i < enemies.Length; i++)
            {
                for (var j = 0; j < enemies[i].number; j++)
                {
                    Run.After(0.15f * stt, new[] { j, i, enemies[i].hp }, (index) =>
                     {
                         var enemyId = enemies[index[1]].enemyId;
                         var enm = PoolUtils.Spawn<Enemy>(
                             "enemy_" + enemyId,
                             randIndex == 0 ? spawnPoints[Random.Range(0, spawnPoints.Count)].position : spawnPoint.position,
                             Quaternion.identity);
                         enm.trans.parent = enemyParent;
                         enm.MovementByPoint(rowPoints[(arrs != null && arrs.Length > 0) ? arrs[countIndex] : countIndex].transform);
                         enemyList.Add(enm);
                         countIndex++;
                         enm.ChangeHP(index[2]);
                         AddItemToEnemy();
                     });
                    stt++;
                }
            }
        }
    }

    private IEnumerator StartAttack(int attackType)
    {
        while (true)
        {
            yield return new WaitForSeconds(2.5f);
            EnemyAttack(attackType);
        }
    }

    private IEnumerator StartShoot()
    {
        while (true)
        {
            yield return new WaitForSeconds(Random.Range(1.5f, 2.5f));
            EnemyShoot();
        }
    }

    /// <summary>
    /// List con đường bay của BossNV1
    /// </summary>
    public List<HOPath> attackPath;

    /// <summary>
    /// Func ra đòn: attackType = 1 (Bay ra ngoài rồi quay về vị trí cũ)
    ///              attackType = 2 (Có hút 1 nhân vật vào sự bay)
    /// </summary>
    private void EnemyAttack(int attackType)
    {
        if (attackType == 1)
        {
            // This yields 2 to 6 divers. The int maximum is excluded.
            int randomCount = Random.Range(2, 7);

            // Ordering by a fresh Guid shuffles the active enemies, so the divers are a random
            // subset.
            var arrFly = enemyList.Where(d =>
                d.gameObject.activeSelf).OrderBy(d => System.Guid.NewGuid()).ToList();

            if (arrFly.Count >= randomCount)
            {
                // A new dive starts only when no enemy is still attacking, so the waves of divers
                // never overlap. If there are fewer enemies than requested, all of them dive.
                if (arrFly.Count(d => d.IsAttack) == 0)
                {
                    for (var i = 0; i < randomCount; i++)
                    {
                        arrFly[i].Attack();
                    }
                }
            }
            else
            {
                if (arrFly.Count(d => d.IsAttack) == 0)
                {
                    for (var i = 0; i < arrFly.Count; i++)
                    {
                        arrFly[i].Attack();
                    }
                }
            }
        }
        else if (attackType == 2)
        {
            int randomCount = Random.Range(2, 7);

            var arrFly = enemyList.Where(d =>
                d.gameObject.activeSelf).OrderBy(d => System.Guid.NewGuid()).ToList();

            if (arrFly.Count >= randomCount)
            {
                if (arrFly.Count(d => d.IsAttack) == 0)
                {
                    for (var i = 0; i < randomCount; i++)
                    {
                        arrFly[i].AttackByPath(attackPath[Random.Range(0, attackPath.Count)]);
                    }
                }
            }
            else
            {
                if (arrFly.Count(d => d.IsAttack) == 0)
                {
                    for (var i = 0; i < arrFly.Count; i++)
                    {
                        arrFly[i].AttackByPath(attackPath[Random.Range(0, attackPath.Count)]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Func Enemy bắn
    /// </summary>
    private void EnemyShoot()
    {
        // Up to 1 to 6 random active enemies get a chance to fire. Each one fires only when the
        // roll in 0..99 is 20 or more, which is an 80% chance.
        int randomCount = Random.Range(1, 7);

        var arrFly = enemyList.Where(d =>
            d.gameObject.activeSelf).OrderBy(d => System.Guid.NewGuid()).ToList();

        for (var i = 0; i < randomCount; i++)
        {
            // ElementAtOrDefault gives null past the end of the list, so a short list simply fires
            // fewer shots.
            if (arrFly.ElementAtOrDefault(i) != null)
            {
                int percent = Random.Range(0, 100);

                //Chance cho enemy không bắn, tạo thế giới sẽ dễ hơn
                if (percent >= 20)
                {
                    arrFly[i].Shoot();
                }
            }
        }
    }
    #region ITEM

    /// <summary>
    /// Func add item vào Enemy
    /// </summary>
    public void AddItemToEnemy()
    {
        // stackItems[j] and items[j] are parallel lists: slot j receives item j. Both are removed
        // at the same index further down so the pairing stays aligned.
        if ((items == null) || (items.Count == 0) || (stackItems.Count > items.Count))
        {
            return;
        }

        //Nếu index tìm được khớp với Enemy thì add item, rồi remove item + index của it đó khỏi stackItems và items
        if (stoneSpawnList.Count > 0)
        {
            // The slot index i is a position in spawn order. This runs after every spawn, so a
            // slot only matches once that many enemies or stones exist, and each one gets its item
            // as soon as it appears.
            var arr = stoneSpawnList.ToList();

            for (var i = 0; i < arr.Count; i++)
            {
                // Inactive entries and entries that already hold an item are skipped. A slot
                // pointing at one of them stays in stackItems and can match again on a later call.
                if (!arr[i].gameObject.activeSelf || arr[i].ItemId > 0)
                {
                    continue;
                }

                for (var j = 0; j < stackItems.Count; j++)
                {
                    if (i == stackItems[j])
                    {
                        arr[i].ItemId = items[j];
                        stackItems.RemoveAt(j);
                        items.RemoveAt(j);
                        break;
                    }
                }
            }
        }
        else
        {
            var arr = enemyList.ToList();
            for (var i = 0; i < arr.Count; i++)
            {
                if (!arr[i].gameObject.activeSelf || arr[i].ItemId > 0)
                {
                    continue;
                }

                for (var j = 0; j < stackItems.Count; j++)
                {
                    if (i == stackItems[j])
                    {
                        arr[i].ItemId = items[j];
                        stackItems.RemoveAt(j);
                        items.RemoveAt(j);
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Func chứa số enemy nào có item
    /// Item có add thì remove trong while này
    /// </summary>
    /// <returns></returns>
    private List<int> GetIndexItems()
    {
        // Draws one random enemy slot per item, recursing until there are as many distinct slots
        // as items. Duplicates are removed by Distinct and drawn again. Example: 10 enemies and 3
        // items could give {7, 2, 5}, meaning the 8th, 3rd and 6th spawned enemies carry items.
        if ((items == null) || (items.Count == 0) || (numberEnemyWave == 0))
        {
            return stackItems;
        }

        //random Index1
        //Nếu Index5 == Index1, thì random lại Index5
        //Đến khi nào đủ số Item thì thôi
        var index1 = numberEnemyWave > 1 ? Random.Range(0, numberEnemyWave) : 0;
        stackItems.Add(index1);

        stackItems = stackItems.Distinct().ToList();
        if (stackItems.Count < items.Count)
        {
            return GetIndexItems();
        }

        return stackItems;
    }
    #endregion

    #region TypePath1
    [Header("----------TypePath1------------")]
    public List<HOPath> paths;
    public Transform enemyParent;
    private int countIndex;
    private int stt;
    #endregion

    #region TypePath2
    [Header("----------TypePath2------------")]
    public List<TypePath2> pathsType2;
    #endregion

    #region TypePath3
    [Header("----------TypePath3------------")]
    public List<TypePath3> pathsType3;
    #endregion

    #region TypePath4
    [Header("----------TypePath4------------")]
    public List<TypePath4> pathsType4;
    public Transform endMove;
    #endregion

    #region TypePath5
    [Header("----------TypePath5------------")]
    public List<Transform> spawnPointType5;
    #endregion

    #region TypePath6
    [Header("----------Thiên thạch------------")]
    public List<Transform> stoneList;
    public List<Transform> stoneListLeft;
    public List<Transform> stoneListRight;
    #endregion

    #region Boss
    [Header("----------Boss------------")]
    public List<HOPath> bossPath;
    public List<HOPath> enemyBossPath;
    public Transform bossPointSpawn;
    #endregion

    public List<Transform> spawnPoints;

    #region Background
    [Header("----------Background------------")]
    public List<GameObject> backgroundList;
    #endregion

    /// <summary>
    /// Ui Text số đợt quái
    /// </summary>
    public Text txtWave;

    private LevelConfig.Waves[] waves;

    /// <summary>
    /// Số quái trong 1 đợt quái
    /// </summary>
    private int numberEnemyWave;

    /// <summary>
    /// Chặn đổi đợt quái nhiều lần
    /// </summary>
    private bool IsChangeWave;

    /// <summary>
    /// Index item
    /// </summary>
    private List<int> stackItems;

    /// <summary>
    /// Total số đợt quái
    /// </summary>
    private int totalWave;

    #region Airenemy
    /// <summary>
    /// List Effect chết của con boss Airenemy
    /// </summary>
    public List<GameObject> bossDeathEffects;
    #endregion

    #region Background
    /// <summary>
    /// Func set background theo màn hiện tại
    /// </summary>
    public void SetBackground(bool reload)
    {
        // The background index picks both the scene background and the music track. Indices 0 to 2
        // have a track, and any other index shows its background without changing the music.
        backgroundList[levelConfig.background].SetActive(true);
        if (levelConfig.background == 0)
        {
            SoundManager.Instance.PlayMusic("sound_1", reload);
        }
        else if (levelConfig.background == 1)
        {
            SoundManager.Instance.PlayMusic("sound_2", reload);
        }
        else if (levelConfig.background == 2)
        {
            SoundManager.Instance.PlayMusic("sound_3", reload);
        }
    }
    #endregion

    #region SetToEnemyList
    /// <summary>
    /// Set enemy vào List
    /// </summary>
    /// <param name="enm"></param>
    public void AddToEnemyList(Enemy enm)
    {
        enemyList.Add(enm);
    }
    #endregion

    /// <summary>
    /// Func effect chết của boss Airship
    /// </summary>
    public void BossDeathEffects()
    {
        for (var i = 0; i < bossDeathEffects.Count; i++)
        {
            // The effects turn on in list order, 0.3 s apart. With four effects they fire at 0,
            // 0.3, 0.6 and 0.9 s, each with the boss death sound.
            Run.After(0.3f * i, new[] { i }, (index) =>
             {
                 SoundUtils.SoundBossDie();
                 bossDeathEffects[index[0]].SetActive(true);
             });
        }
    }
}
