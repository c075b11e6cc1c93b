/*
 * Plays the colour-memory app by watching which pad lights up and tapping the pads back in order.
 * Watch polls the screen dump every 0.1 seconds. It treats a Bumper line followed two lines later
 * by the _text TextBlock as the lit pad, and records each change to a new lit pad. Tests start the
 * game, tap back what Watch recorded and check the round message and score, or tap a different pad
 * to lose.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using GameLogic.Controls;
using Xunit;

namespace Games.Tests
{
    public class ColorReminderTests
    {
        /// <summary>Waits until n pads have flashed and the last flash is over; returns the pads in order.</summary>
        static List<string> Watch(int n)
        {
            var seen = new List<string>();
            string lit = null;
            // Keeps polling until n pads were seen and none is lit any more, giving up after 100
            // polls, about 10 seconds. The same pad lit twice with no unlit poll between would be
            // recorded once.
            for (int i = 0; i < 100 && (seen.Count < n || lit != null); i++)
            {
                Phone.Do("wait 0.1");
                var m = Regex.Match(Phone.Screen, @"Bumper #(_bumper\d)[^\n]*\n[^\n]*\n\s*TextBlock #_text");
                var now = m.Success ? m.Groups[1].Value : null;
                if (now != null && now != lit) seen.Add(now);
                lit = now;
            }
            // Lets the last flash end before the caller starts tapping.
            Phone.Do("wait 0.3");
            return seen;
        }

        static void StartGame()
        {
            Phone.Start<ColorReminder.Phone.App>();
            Phone.Do("tap Start");
        }

        [Fact]
        public void R1_start_says_lets_go_then_one_pad_flashes()
        {
            StartGame();
            Assert.Equal("Let's go", Phone.Text("_message"));
            Assert.Single(Watch(1));
        }

        [Fact]
        public void R2_repeating_the_sequence_scores_a_point_and_plays_a_longer_one()
        {
            StartGame();
            foreach (var pad in Watch(1)) Phone.Do("tap " + pad);
            Assert.Equal("Round: 2", Phone.Text("_message"));
            Assert.Equal("1", Phone.Text("_scoresText"));
            Phone.Do("wait 0.5");
            var sequence = Watch(2);
            Assert.Equal(2, sequence.Count);
            foreach (var pad in sequence) Phone.Do("tap " + pad);
            Assert.Equal("Round: 3", Phone.Text("_message"));
            Assert.Equal("2", Phone.Text("_scoresText"));
        }

        [Fact]
        public void R3_a_wrong_pad_loses_and_ends_on_the_highscore_page()
        {
            StartGame();
            var shown = Watch(1).Single();
            // Any pad other than the one shown is wrong: _bumper1 when _bumper0 flashed, otherwise
            // _bumper0.
            Phone.Do("tap " + (shown == "_bumper0" ? "_bumper1" : "_bumper0"));
            Assert.Equal("/GameLogic;component/Pages/HighscorePage.xaml", Phone.Page);
            // Reads the message from the game control itself, because the page has already
            // switched to the highscore page.
            Assert.Equal("You lose.", ((TextBlock)GameContainer.GameControlStatic.FindName("_message")).Text);
        }
    }
}
