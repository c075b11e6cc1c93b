using System;
using System.Windows;
using PhoneStandIn;
using Xunit;

namespace Games.Tests
{
    public class AirHockeyTests
    {
        static void Play()
        {
            Phone.Start<AirHockey.Phone.App>();
            Phone.Do("tap Start");
        }

        [Fact]
        public void A1_the_puck_moves_and_bounces_off_the_wall_and_the_goal_line()
        {
            Play();
            var start = Phone.At("_puck");
            Phone.Do("wait 0.2");
            Assert.True(Phone.At("_puck").X > start.X && Phone.At("_puck").Y < start.Y);
            // Up and right to the right wall, back from it, up to the top and down again.
            double maxX = 0;
            Phone.Until(() => { maxX = Math.Max(maxX, Phone.At("_puck").X); return Phone.At("_puck").X < maxX - 20; }, 3);
            Assert.InRange(maxX, 420, 445);
            double minY = 800;
            Phone.Until(() => { minY = Math.Min(minY, Phone.At("_puck").Y); return Phone.At("_puck").Y > minY + 20; }, 3);
            Assert.InRange(minY, 26, 50);
            Assert.Equal("3", Phone.Text("_livesText"));
        }

        [Fact]
        public void A2_the_finger_moves_the_mallet()
        {
            Play();
            var p = Phone.At("_player");
            var y = (int)(p.Y + p.Height / 2);
            Phone.Do($"down {(int)(p.X + p.Width / 2)} {y}", $"move 200 {y}", $"move 150 {y}", $"move 100 {y}", $"up 100 {y}");
            Phone.Do("wait 1.5");
            var now = Phone.At("_player");
            Assert.Equal(100, now.X + now.Width / 2, tolerance: 2);
            Assert.Equal(y, now.Y + now.Height / 2, tolerance: 2);
        }

        [Fact]
        public void A3_goals_score_or_cost_a_life_and_no_lives_end_on_the_highscore_page()
        {
            Play();
            Phone.Until(() => Phone.Text("_scoresText") == "1", 3);
            Assert.Equal("3", Phone.Text("_livesText"));
            Phone.Until(() => Phone.Text("_livesText") == "2", 12);
            Phone.Until(() => Phone.Page == "/GameLogic;component/Pages/HighscorePage.xaml", 12);
        }

        [Fact]
        public void About_shows_the_game_credits()
        {
            Phone.Start<AirHockey.Phone.App>();
            Phone.Do("tap About");
            Assert.Equal("AirHockey", Phone.Text("_gameName"));
            Assert.Equal("Jonas Brenner", Phone.Text("_developerName"));
            Assert.Equal("Example Games GmbH", Phone.Text("_companyName"));
        }
    }
}
