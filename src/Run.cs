using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Rooster
{
    /// <summary>
    /// Calls back after a delay of game time
    /// </summary>
    public static class Run
    {
        private static Runner runner;

        /// <summary>
        /// Calls action after delay seconds
        /// </summary>
        public static void After(float delay, Action action)
        {
            if (!runner)
            {
                runner = new GameObject("Run").AddComponent<Runner>();
            }

            runner.calls.Add((Time.time + delay, action));
        }

        /// <summary>
        /// Calls action with args after delay seconds
        /// </summary>
        public static void After(float delay, int[] args, Action<int[]> action)
        {
            After(delay, () => action(args));
        }

        private class Runner : MonoBehaviour
        {
            public readonly List<(float time, Action action)> calls = new List<(float, Action)>();

            private void Update()
            {
                var due = calls.Where(c => c.time <= Time.time).OrderBy(c => c.time).ToList();
                calls.RemoveAll(due.Contains);
                due.ForEach(c => c.action());
            }
        }
    }
}
