/*
 * Generates the fixed sequence of 20 game levels, each one harder than the one before.
 */
using System;
using System.Collections.Generic;
using System.Linq;
namespace CatchTheDot.Phone {
    public static class Levels {

        public static Level[] Get() {
            var levels = new List<Level>();
            for (int i = 1; i < 21; i++) {
                var level = new Level();
                // Values change linearly with i: level 1 gets size 95.5, 2400 ms gaps and 4 dots,
                // while level 20 gets size 10, 500 ms gaps and 80 dots.
                level.DotSize = 100 - i * 4.5;
                level.DotVisibilityTime = new TimeSpan(0, 0, 0, 0, 5000 - i * 250);
                level.GameDuration = new TimeSpan(0, 0, 30);
                level.TimeBetweenDots = new TimeSpan(0, 0, 0, 0, 2500 - i * 100);
                level.DotCount = i * 4;
                levels.Add(level);

            }

            return levels.ToArray();
        }
    }
}
