/*
 * Checks stone waves of typePath 100 and the boss wave: where stones fall from, their HP and
 * speed, items on stones, the boss spawn and HP bar, when each wave counts as cleared, and the
 * timed boss death effects. StoneWave builds a five-stone wave for one direction, with stone HP 3
 * and a fall speed range of 1 to 2.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StoneBossTests
{
    private static StoneFly[] Stones => Object.FindObjectsOfType<StoneFly>();

    private static string StoneWave(int direction, string more = "") =>
        $"{{\"typePath\":100,\"stoneNumber\":5,\"stoneDirection\":{direction},\"stoneHP\":3,\"stoneSpeed\":[1,2]{more}}}";

    [Fact]
    public void StoneWave_StonesFallFromTheirDirectionAndTheWaveCountsOneKillEach()
    {
        var level = Play.Level(StoneWave(0));
        PlayerLoop.Run(3.5f);
        Assert.Equal(5, Stones.Length);
        Assert.All(Stones, s => Assert.Contains(level.stoneList, p => p.position.x == s.transform.position.x));
        Assert.All(Stones, s => Assert.Equal(3, s.hp));
        var y = Stones[0].transform.position.y;
        PlayerLoop.Run(1);
        Assert.InRange(y - Stones[0].transform.position.y, 1, 2);
        // Four kills leave the wave open, and the win panel follows only the fifth, so each stone
        // counts as one kill.
        Stones.Skip(1).ToList().ForEach(Play.Kill);
        PlayerLoop.Run(2.1f);
        Assert.False(GameManager.Instance.winPanel.activeSelf);
        Play.Kill(Stones[0]);
        PlayerLoop.Run(2.1f);
        Assert.True(GameManager.Instance.winPanel.activeSelf);
    }

    [Fact]
    public void StoneWave_LeftAndRightUseTheirSetsAndAnyOtherDirectionSpawnsNothing()
    {
        for (var direction = 1; direction < 4; direction++)
        {
            var level = Play.Level(StoneWave(direction));
            PlayerLoop.Run(3.5f);
            var points = direction == 1 ? level.stoneListLeft : level.stoneListRight;
            // Direction 1 uses stoneListLeft, 2 uses stoneListRight and 3 spawns nothing, so the
            // position check passes on an empty set.
            Assert.Equal(direction == 3 ? 0 : 5, Stones.Length);
            Assert.All(Stones, s => Assert.Contains(points, p => p.position.x == s.transform.position.x));
        }
    }

    [Fact]
    public void ItemsOnStones_TheDrawnSlotsAreStones()
    {
        Play.Level(StoneWave(0, ",\"items\":[4,5]"));
        PlayerLoop.Run(3.5f);
        // Items 4 and 5 land on two different stones.
        Assert.Equal(new[] { 4, 5 }, Stones.Select(s => s.ItemId).Where(i => i > 0).OrderBy(i => i));
    }

    [Fact]
    public void BossWave_TheBossSpawnsWithItsHPAndTheWaveEndsAfterItsEscortsAndIt()
    {
        var level = Play.Level("{\"bossId\":1,\"bossHP\":40,\"enemies\":[{\"enemyId\":1,\"number\":2,\"hp\":2},{\"enemyId\":3,\"number\":1,\"hp\":5}]}");
        PlayerLoop.Run(2.04f);
        var boss = Object.FindObjectsOfType<Boss>().Single();
        Assert.True(Play.Near(level.bossPointSpawn.position, boss.transform.position));
        Assert.Equal(40, boss.hp);
        Assert.True(HPBoss.Instance.gameObject.activeSelf);
        PlayerLoop.Run(1.5f);
        // The boss is not among Play.Enemies: one escort exists at 3.54 s, and by 6.54 s all three
        // are there with HP 2, 2 and 5 from their groups.
        Assert.Single(Play.Enemies);
        PlayerLoop.Run(3);
        Assert.Equal(new[] { 2, 2, 5 }, Play.Enemies.Select(e => e.hp));
        Play.Enemies.ToList().ForEach(Play.Kill);
        PlayerLoop.Run(3);
        // Dead escorts alone leave the wave open; it clears about two seconds after the boss dies.
        Assert.False(GameManager.Instance.winPanel.activeSelf);
        Play.Kill(boss);
        PlayerLoop.Run(2.1f);
        Assert.True(GameManager.Instance.winPanel.activeSelf);
    }

    [Fact]
    public void BossDeathEffects_TurnOnInOrderAThirdOfASecondApartEachWithTheSound()
    {
        var level = Play.Level(Play.Wave(5, 1));
        PlayerLoop.Run(0.02f);
        level.BossDeathEffects();
        var effect = SoundManager.Instance.effect;
        for (var i = 1; i <= level.bossDeathEffects.Count; i++)
        {
            // The first effect turns on within 0.02 s and each later one 0.3 s after the one
            // before, earlier effects stay on, and each adds one boss_die sound.
            PlayerLoop.Run(i == 1 ? 0.02f : 0.3f);
            Assert.Equal(i, level.bossDeathEffects.Count(e => e.activeSelf));
            Assert.True(level.bossDeathEffects[i - 1].activeSelf);
            Assert.Equal(i, effect.played.Count(c => c.name == "boss_die"));
        }
    }
}
