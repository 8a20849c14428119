/*
 * Holds one level's settings in plain serializable fields, which JsonUtility fills from the
 * level's JSON text. Each wave lists its enemy groups.
 */
using System;

/// <summary>
/// Config of one level, read from its JSON file
/// </summary>
[Serializable]
public class LevelConfig
{
    public int background;
    public Waves[] waves;

    [Serializable]
    public class Waves
    {
        public EnemyWaves[] enemies;
        public int[] arrs;
        public int[] items;
        public int typePath;
        public int styleSpawn;
        public int attackType;
        public int stoneNumber;
        public int stoneDirection;
        public int stoneHP;
        public float[] stoneSpeed;
        public float enemySpeed;
        public float[] enemySpeedRandom;
        public int enemyDirection;
        public int bossId;
        public int bossHP;
    }

    [Serializable]
    public class EnemyWaves
    {
        public int enemyId;
        /// <summary>
        /// Boss.Movement spawns each entry this many times; zero adds none, and a negative count
        /// makes Enumerable.Repeat throw.
        /// </summary>
        public int number;
        public int hp;
        public int pathIndex;
    }
}
