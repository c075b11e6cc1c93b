using System;
using System.Linq;
using System.Windows;
using System.Windows.Interactivity;
using GameLogic.Controls;
using GameLogic.Logic;
using PhoneStandIn;
using Xunit;

namespace Games.Tests
{
    public class DemoEndTests
    {
        static double Speed => Interaction.GetBehaviors(PhoneHost.Find("_ball")).OfType<MovingCollidableBehavior>().Single().Velocity.Length;

        static void Play()
        {
            Phone.Start<Demo_End.App>();
            Phone.Do("tap Start");
        }

        [Fact]
        public void E1_game_start_sets_the_ball_moving_and_it_bounces_off_the_walls()
        {
            Play();
            var start = Phone.At("_ball");
            Phone.Do("wait 0.2");
            Assert.True(Phone.At("_ball").X > start.X && Phone.At("_ball").Y > start.Y);
            // Down and right onto the paddle, then up to the right wall and back from it.
            double maxX = 0;
            Phone.Until(() => { maxX = Math.Max(maxX, Phone.At("_ball").X); return Phone.At("_ball").X < maxX - 20; }, 5);
            Assert.InRange(maxX, 430, 465);
            Assert.Equal("3", Phone.Text("_livesText"));
        }

        [Fact]
        public void E2_the_finger_moves_the_paddle()
        {
            Play();
            var p = Phone.At("_player");
            var y = (int)(p.Y + p.Height / 2);
            Phone.Do($"down {(int)(p.X + p.Width / 2)} {y}", $"move 200 {y}", $"move 150 {y}", $"move 100 {y}", $"up 100 {y}");
            Phone.Do("wait 1");
            var now = Phone.At("_player");
            Assert.Equal(100, now.X + now.Width / 2, tolerance: 2);
            Assert.Equal(y, now.Y + now.Height / 2, tolerance: 2);
        }

        [Fact]
        public void E3_a_paddle_hit_scores_and_speeds_the_ball_up()
        {
            Play();
            Assert.Equal(5, Speed, 6);
            Phone.Until(() => Phone.Text("_scoresText") == "1", 3);
            Assert.Equal(5.5, Speed, 6);
            Assert.True(Phone.At("_ball").Y < Phone.At("_player").Y);
        }

        [Fact]
        public void E3_each_score_adds_ten_percent_speed_while_it_is_under_15()
        {
            Play();
            Phone.Do("tap pause");
            var speeds = new[] { 5.0, 5.5, 6.05, 6.655, 7.3205, 8.05255, 8.857805, 9.7435855, 10.71794405, 11.789738455, 12.9687123005, 14.26558353055, 15.692141883605 };
            foreach (var expected in speeds)
            {
                Assert.Equal(expected, Speed, 6);
                GameContainer.Game.OnScoresChanged(1);
            }
            Assert.Equal(15.692141883605, Speed, 6);
            Assert.Equal(speeds.Length.ToString(), Phone.Text("_scoresText"));
        }

        [Fact]
        public void E4_a_miss_costs_a_life_and_no_lives_end_on_the_highscore_page()
        {
            Play();
            // Out of the ball's way: every fall is a miss.
            Phone.Do("down 240 656", "move 400 656", "up 400 656", "wait 1");
            Phone.Until(() => Phone.Text("_livesText") == "2", 6);
            Phone.Do("wait 0.3");
            Assert.Equal("2", Phone.Text("_livesText"));
            Phone.Until(() => Phone.Page == "/GameLogic;component/Pages/HighscorePage.xaml", 20);
        }

        [Fact]
        public void About_shows_the_game_name()
        {
            Phone.Start<Demo_End.App>();
            Phone.Do("tap About");
            Assert.Equal("SillyTestGame", Phone.Text("_gameName"));
        }
    }
}
