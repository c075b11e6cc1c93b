/*
 * Plays the dot-catching app through the Phone helper. Each test launches App, taps Start in the
 * menu and then the game's _start button. It finds the dot by matching DotLine against the screen
 * dump, which gives the dot's position and size. CatchNextDot is the shared step: it waits for a
 * dot, parses it and taps it. This lets tests count scores, finish level 1 after four catches,
 * check level 2's smaller dot, and let the timer run out to reach the highscore page.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using CatchTheDot.Phone;
using Xunit;

namespace Games.Tests
{
    public class CatchTheDotTests
    {
        static readonly Regex DotLine = new Regex(@"Dot @([-\d.]+),([-\d.]+) ([\d.]+)x");

        /// <summary>Waits for the next dot, taps it near its bottom (its centre may lie under the
        /// status row) and returns its size.</summary>
        static double CatchNextDot()
        {
            Phone.Do("wait 2.5");
            var m = DotLine.Match(Phone.Screen);
            Assert.True(m.Success, "no dot on screen");
            double x = double.Parse(m.Groups[1].Value), y = double.Parse(m.Groups[2].Value), size = double.Parse(m.Groups[3].Value);
            // Taps the horizontal centre, 5 pixels above the bottom edge. For a dot at (100, 40)
            // of size 95.5 that is (147.75, 130.5).
            Phone.Do($"down {x + size / 2} {y + size - 5}", $"up {x + size / 2} {y + size - 5}");
            return size;
        }

        [Fact]
        public void C1_start_shows_the_timer_and_the_start_button_starts_level_1()
        {
            Phone.Start<App>();
            Phone.Do("tap Start");
            Assert.Equal("00:00:30", Phone.Text("_timerText"));
            Assert.Contains("#_start", Phone.Screen);
            Phone.Do("tap _start", "wait 2.5");
            Assert.DoesNotContain("#_start", Phone.Screen);
            Assert.Single(DotLine.Matches(Phone.Screen));
            Assert.Contains("95.5x95.5", Phone.Screen);
        }

        [Fact]
        public void C2_each_dot_scores_one_and_four_finish_level_1_then_level_2_has_smaller_dots()
        {
            Phone.Start<App>();
            Phone.Do("tap Start", "tap _start");
            for (int i = 1; i <= 4; i++)
            {
                CatchNextDot();
                Assert.Equal(i.ToString(), Phone.Text("_scoresText"));
            }
            Assert.Equal("Super, nächstes Level", Phone.Text("_infoText"));
            Assert.DoesNotMatch(DotLine, Phone.Screen);
            Phone.Do("tap _start");
            // Level 2's dot measures 91, which is 4.5 less than level 1's 95.5 checked in C1.
            Assert.Equal(91, CatchNextDot());
        }

        [Fact]
        public void C3_the_30_second_timer_ends_the_game_with_the_score()
        {
            Phone.Start<App>();
            Phone.Do("tap Start", "tap _start");
            CatchNextDot();
            // Together with the 2.5 seconds waited inside CatchNextDot, this runs the game past
            // the 30 seconds the timer showed at the start.
            Phone.Do("wait 28.5");
            Assert.Equal("/GameLogic;component/Pages/HighscorePage.xaml", Phone.Page);
            Phone.Do("type _playerTextBox Ada", "tap Continue");
            Assert.Contains("1 - Ada - 1 - ", Phone.Screen);
        }
    }
}
