/*
 * Checks the level's life cycle: loading the level with its background and music, the round
 * banner, the two-second wait before a wave spawns, moving on after the last kill, the win panel,
 * and the calls that end or replay a wave. Each test starts a fresh level through Play.Level and
 * advances simulated time with PlayerLoop.Run.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
    [Fact]
    public void LevelStart_LoadsTheLevelShowsRoundOneAndSpawnsTwoSecondsLater()
    {
        // Console output is captured so the "Level N" line logged on load can be checked.
        var log = new StringWriter();
        Console.SetOut(log);
        var level = Play.Level(Play.Wave(1, 3) + "," + Play.Wave(1, 3));
        PlayerLoop.Run(0.02f);
        Assert.Contains($"Level {MapUI.levelSelectedNo}", log.ToString());
        // The 24 row points must be named 0 to 23 in list order.
        Assert.Equal(Enumerable.Range(0, 24).Select(i => i.ToString()), level.rowPoints.Select(p => p.name));
        Assert.True(level.backgroundList[0].activeSelf);
        Assert.Equal("sound_1", SoundManager.Instance.music.clip.name);
        Assert.Equal("ROUND 1/2", level.txtWave.text);
        Assert.Equal("1/2", GameManager.Instance.txtWave.text);
        // Nothing at 1.92 s and something by 2.12 s, so the wave spawns two seconds after load.
        PlayerLoop.Run(1.9f);
        Assert.Empty(Play.Enemies);
        PlayerLoop.Run(0.2f);
        Assert.NotEmpty(Play.Enemies);
    }

    [Fact]
    public void RoundText_ShowsFinalRoundOnTheLastWaveAndHidesAfterTwoSeconds()
    {
        var level = Play.Level(Play.Wave(5, 1));
        PlayerLoop.Run(1.9f);
        Assert.Equal("FINAL ROUND", level.txtWave.text);
        Assert.True(level.txtWave.gameObject.activeSelf);
        PlayerLoop.Run(0.2f);
        Assert.False(level.txtWave.gameObject.activeSelf);
    }

    [Fact]
    public void WaveProgression_LastKillShowsTheNextRoundThenSpawnsItAndTheFinalOneWins()
    {
        var level = Play.Level(Play.Wave(5, 2) + "," + Play.Wave(5, 1));
        PlayerLoop.Run(2.3f);
        Play.Enemies.ToList().ForEach(Play.Kill);
        level.UpdateEnemy();
        // After the last kill the banner stays hidden for 0.9 s and shows FINAL ROUND with 2/2 by
        // 1.1 s. The next wave appears 2.9 to 3.3 s after the kill.
        PlayerLoop.Run(0.9f);
        Assert.False(level.txtWave.gameObject.activeSelf);
        PlayerLoop.Run(0.2f);
        Assert.Equal("FINAL ROUND", level.txtWave.text);
        Assert.Equal("2/2", GameManager.Instance.txtWave.text);
        PlayerLoop.Run(1.8f);
        Assert.Empty(Play.Enemies);
        PlayerLoop.Run(0.4f);
        Play.Kill(Assert.Single(Play.Enemies));
        PlayerLoop.Run(1.9f);
        // The win panel shows between 1.9 and 2.1 s after the final kill.
        Assert.False(GameManager.Instance.winPanel.activeSelf);
        PlayerLoop.Run(0.2f);
        Assert.True(GameManager.Instance.winPanel.activeSelf);
    }

    [Fact]
    public void SetZeroNumberEnemyEndsTheWaveAndChangeWaveSpawnsTheCurrentOneAgain()
    {
        var level = Play.Level(Play.Wave(5, 3) + "," + Play.Wave(5, 1));
        PlayerLoop.Run(2.3f);
        level.SetZeroNumberEnemy();
        // SetZeroNumberEnemy ends the wave but leaves its three enemies alive, so the second
        // wave's spawn makes four.
        PlayerLoop.Run(3.3f);
        Assert.Equal("2/2", GameManager.Instance.txtWave.text);
        Assert.Equal(4, Play.Enemies.Length);
        // ChangeWave spawns the current one-enemy wave again, with its banner, making five.
        level.ChangeWave();
        PlayerLoop.Run(1.1f);
        Assert.True(level.txtWave.gameObject.activeSelf);
        PlayerLoop.Run(2.2f);
        Assert.Equal(5, Play.Enemies.Length);
    }

    [Fact]
    public void LoseGuard_NothingSpawnsWhileTheLoseScreenIsUp()
    {
        Play.Level(Play.Wave(5, 2));
        LoseUI.Instance.IsShow = true;
        PlayerLoop.Run(3);
        Assert.Empty(Play.Enemies);
    }

    [Fact]
    public void BackgroundAndMusic_EachBackgroundPlaysItsTrackAndReloadRestartsIt()
    {
        // Background 3 has no track, so its clip is null and nothing is played.
        var tracks = new[] { "sound_1", "sound_2", "sound_3", null };
        for (var background = 0; background < tracks.Length; background++)
        {
            var level = Play.Level(Play.Wave(5, 1), background);
            PlayerLoop.Run(0.02f);
            Assert.True(level.backgroundList[background].activeSelf);
            var music = SoundManager.Instance.music;
            Assert.Equal(tracks[background], music.clip?.name);
            level.SetBackground(false);
            // The played count is one after SetBackground(false) and two after
            // SetBackground(true), so only the true call starts the track again.
            Assert.Equal(tracks[background] == null ? 0 : 1, music.played.Count);
            level.SetBackground(true);
            Assert.Equal(tracks[background] == null ? 0 : 2, music.played.Count);
        }
    }
}
