/*
 * Holds one level's settings: play time, how long and how often dots appear, their size and the
 * count to catch.
 */
using System;
namespace CatchTheDot.Phone {
    public class Level {
        public TimeSpan GameDuration { get; set; }
        public TimeSpan DotVisibilityTime { get; set; }
        public TimeSpan TimeBetweenDots { get; set; }
        public double DotSize { get; set; }
        public int DotCount { get; set; }
    }
}
