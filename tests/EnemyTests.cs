/*
 * Drives levels built from small JSON waves through simulated frames and checks, for each
 * typePath, when enemies appear, where they go and where they settle, then covers dive attacks,
 * shooting and item handout. Each test builds a fresh level with Play.Level, advances time with
 * PlayerLoop.Run and reads live enemies through Play.Enemies, so every time below counts from the
 * level's start, with the first spawn at about two seconds.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests
{
    [Fact]
    public void TypePath1_EnemiesSpawnApartJoinTheFormationAndSettleOnTheRowPointsOfArrs()
    {
        var level = Play.Level(Play.Wave(1, 3, ",\"arrs\":[5,3,1]"));
        // One enemy by 2.1 s and two by 2.25 s, so the wave arrives one enemy at a time.
        PlayerLoop.Run(2.1f);
        Assert.Single(Play.Enemies);
        PlayerLoop.Run(0.15f);
        Assert.Equal(2, Play.Enemies.Length);
        PlayerLoop.Run(4);
        var enemies = Play.Enemies;
        for (var i = 0; i < 3; i++)
        {
            // Enemy i ends under enemyParent at rowPoints[arrs[i]], so with arrs 5,3,1 the third
            // enemy sits on row point 1.
            Assert.Equal(level.enemyParent, enemies[i].trans.parent);
            Assert.True(Play.Near(level.rowPoints[new[] { 5, 3, 1 }[i]].transform.position, enemies[i].trans.position));
        }
    }

    [Fact]
    public void TypePath1_WithoutArrsTheFormationSwingsFromEightSecondsAndTheNextWaveHoldsItAtTheStart()
    {
        var level = Play.Level(Play.Wave(1, 2) + "," + Play.Wave(1, 1, ",\"attackType\":1"));
        var start = level.enemyParent.position;
        // Without arrs, enemy i takes rowPoints[i]; the parent is still at 9.9 s and has moved by
        // 10.4 s, bracketing a swing eight seconds after the two-second spawn.
        PlayerLoop.Run(9.9f);
        var enemies = Play.Enemies;
        Assert.True(Play.Near(level.rowPoints[1].transform.position, enemies[1].trans.position));
        Assert.True(Play.Near(start, level.enemyParent.position));
        PlayerLoop.Run(0.5f);
        Assert.False(Play.Near(start, level.enemyParent.position));
        Assert.True(Play.Near(level.rowPoints[0].transform.position, enemies[0].trans.position));
        // Ending the first wave here hands over to the attackType 1 wave, which must bring the
        // parent back to its start.
        level.SetZeroNumberEnemy();
        PlayerLoop.Run(4);
        Assert.True(Play.Near(start, level.enemyParent.position));
    }

    [Fact]
    public void TypePath2_EnemiesSpawnTimeSpawnApartAndFlyThePath()
    {
        var level = Play.Level(Play.Wave(2, 3));
        PlayerLoop.Run(2.2f);
        Assert.Single(Play.Enemies);
        PlayerLoop.Run(0.3f);
        Assert.Equal(2, Play.Enemies.Length);
        PlayerLoop.Run(5);
        Assert.All(Play.Enemies, e => Assert.True(Play.Near(level.pathsType2[0].path.Points.Last(), e.trans.position)));
    }

    [Fact]
    public void TypePath3_TheTwoPathsFillInParallel()
    {
        var level = Play.Level("{\"typePath\":3,\"enemies\":[{\"enemyId\":1,\"number\":2,\"hp\":1},{\"enemyId\":3,\"number\":2,\"hp\":1,\"pathIndex\":1}]}");
        // The first enemy of each group spawns together, giving two at 2.2 s and four at 2.6 s;
        // enemy_1 follows path 0 and the pathIndex 1 group follows path 1.
        PlayerLoop.Run(2.2f);
        Assert.Equal(2, Play.Enemies.Length);
        PlayerLoop.Run(0.4f);
        Assert.Equal(4, Play.Enemies.Length);
        PlayerLoop.Run(5);
        foreach (var e in Play.Enemies)
        {
            var path = level.pathsType3[0].path[e.name == "enemy_1" ? 0 : 1];
            Assert.True(Play.Near(path.Points.Last(), e.trans.position));
        }
    }

    [Fact]
    public void TypePath4_EachEnemyComesFromAnEntryPointAndMovesToEndMoveAtEnemySpeed()
    {
        var level = Play.Level(Play.Wave(4, 2, ",\"enemySpeed\":4"));
        PlayerLoop.Run(2.04f);
        var first = Assert.Single(Play.Enemies);
        var entry = first.trans.position;
        Assert.Contains(level.pathsType4, p => Play.Near(p.transform.position, entry));
        // At 2.94 s there is still one enemy; at 3.04 s the first has moved for about one second
        // at enemySpeed 4, so it is 3.8 to 4.1 units from its entry point.
        PlayerLoop.Run(0.9f);
        Assert.Single(Play.Enemies);
        PlayerLoop.Run(0.1f);
        Assert.InRange(Vector3.Distance(entry, first.trans.position), 3.8f, 4.1f);
        PlayerLoop.Run(0.5f);
        Assert.Equal(2, Play.Enemies.Length);
        PlayerLoop.Run(5);
        Assert.True(Play.Near(level.endMove.position, first.trans.position));

        // With attackType 2, no type-4 enemy is left after five seconds.
        Play.Level(Play.Wave(4, 2, ",\"attackType\":2"));
        PlayerLoop.Run(5);
        Assert.Empty(Play.Enemies);
    }

    [Fact]
    public void TypePath5_TheWholeWaveAppearsAtOnceFromSpawnPointsAndFliesToThePoints()
    {
        var level = Play.Level(Play.Wave(5, 4));
        // All four exist by 2.22 s, each on a spawnPoints entry, and three seconds later each is
        // on a spawnPointType5 point.
        PlayerLoop.Run(2.22f);
        Assert.Equal(4, Play.Enemies.Length);
        Assert.All(Play.Enemies, e => Assert.Contains(level.spawnPoints, p => Play.Near(p.position, e.trans.position)));
        PlayerLoop.Run(3);
        Assert.All(Play.Enemies, e => Assert.Contains(level.spawnPointType5, p => Play.Near(p.position, e.trans.position)));
    }

    [Fact]
    public void TypePath6_EnemiesFallFromTheStonePointsOfTheirDirection()
    {
        for (var direction = 0; direction < 3; direction++)
        {
            // Directions 0, 1 and 2 pick stoneList, stoneListLeft and stoneListRight; x stays
            // fixed while the enemy drops 1 to 2 units in a second, matching enemySpeedRandom.
            var level = Play.Level(Play.Wave(6, 3, $",\"enemyDirection\":{direction},\"enemySpeedRandom\":[1,2]"));
            var points = new[] { level.stoneList, level.stoneListLeft, level.stoneListRight }[direction];
            PlayerLoop.Run(2.04f);
            var first = Assert.Single(Play.Enemies);
            var spawn = first.trans.position;
            Assert.Contains(points, p => p.position.x == spawn.x);
            PlayerLoop.Run(1);
            Assert.Equal(spawn.x, first.trans.position.x);
            Assert.InRange(spawn.y - first.trans.position.y, 1, 2);
        }
    }

    [Fact]
    public void DiveAttacks_StartThreeSecondsAfterTheSpawnThenEveryTwoAndAHalfWithTwoToSixDivers()
    {
        Play.Level(Play.Wave(1, 8, ",\"attackType\":1"));
        // No diver at 7.4 s, two to six at 7.6 s, none two seconds later.
        PlayerLoop.Run(7.4f);
        Assert.DoesNotContain(Play.Enemies, e => e.IsAttack);
        PlayerLoop.Run(0.2f);
        Assert.InRange(Play.Enemies.Count(e => e.IsAttack), 2, 6);
        PlayerLoop.Run(2);
        Assert.DoesNotContain(Play.Enemies, e => e.IsAttack);

        // A lone enemy dives too, so the lower bound of two applies only when the wave has enough
        // enemies.
        Play.Level(Play.Wave(1, 1, ",\"attackType\":1"));
        PlayerLoop.Run(7.6f);
        Assert.True(Play.Enemies[0].IsAttack);
    }

    [Fact]
    public void DiveAttacks_AttackType2DivesAlongAnAttackPathAndNoNewDiveStartsWhileOneIsOn()
    {
        Play.Level(Play.Wave(1, 8, ",\"attackType\":2"));
        PlayerLoop.Run(7.6f);
        var divers = Play.Enemies.Where(e => e.IsAttack).ToList();
        Assert.InRange(divers.Count, 2, 6);
        // At 8.8 s every diver is between y -4 and -2.5; at 10.1 s, after the next dive would be
        // due, the attacking set is still exactly the first divers.
        PlayerLoop.Run(1.2f);
        Assert.All(divers, e => Assert.InRange(e.trans.position.y, -4, -2.5f));
        PlayerLoop.Run(1.3f);
        Assert.Equal(divers, Play.Enemies.Where(e => e.IsAttack));
    }

    [Fact]
    public void Shooting_StartsFiveSecondsAfterTheSpawnAndBulletsTravelDown()
    {
        Play.Level(Play.Wave(5, 6));
        // No EnemyBullet at 8.4 s, one by 9.5 s, and a tenth of a second later it is lower.
        PlayerLoop.Run(8.4f);
        Assert.Empty(Object.FindObjectsOfType<EnemyBullet>());
        PlayerLoop.Run(1.1f);
        var bullet = Object.FindObjectsOfType<EnemyBullet>().First();
        var y = bullet.transform.position.y;
        PlayerLoop.Run(0.1f);
        Assert.True(bullet.transform.position.y < y);
    }

    [Fact]
    public void Items_TheWaveItemsGoToDistinctEnemiesAsTheySpawn()
    {
        Play.Level(Play.Wave(2, 5, ",\"items\":[7,8,9]"));
        PlayerLoop.Run(3.5f);
        // The sorted positive ItemIds are exactly 7, 8 and 9, so each item went to a different
        // enemy and none was lost.
        Assert.Equal(new[] { 7, 8, 9 }, Play.Enemies.Select(e => e.ItemId).Where(i => i > 0).OrderBy(i => i));
    }
}
