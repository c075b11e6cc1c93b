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
            Phone.AssertFrame("_playerGoal");
            var start = Phone.At("_puck");
            Phone.Do("wait 0.2");
            Assert.True(Phone.At("_puck").X > start.X && Phone.At("_puck").Y < start.Y);
            // Up and right to the right wall, back from it, up to the top and down again.
            double maxX = 0;
            Phone.Until(() => { maxX = Math.Max(maxX, Phone.At("_puck").X); return Phone.At("_puck").X < maxX - 20; }, 3);
            Assert.InRange(maxX, 420, 445);
            double minY = 800;
            Phone.Until(() => { minY = Math.Min(minY, Phone.At("_puck").Y); return Phone.At("_puck").Y > minY + 20; }, 3);
            Assert.InRange(minY, 50, 74);
            Assert.Equal("3", Phone.Text("_livesText"));
        }

        [Fact]
        public void A2_the_dragged_mallet_keeps_its_shape_and_the_puck_turns_where_it_is_drawn()
        {
            Play();
            // Into the puck's first way, up and right from the centre.
            Phone.Drag("_player", 100, -360);
            var mallet = Phone.At("_player");
            Assert.Equal(new Rect(310, 270, 60, 60), mallet);
            var hits = Phone.Hits("_player");
            Phone.Until(() => hits.Count > 0, 2);
            Phone.AssertHitInside(hits, mallet);
            Assert.Equal("3", Phone.Text("_livesText"));
        }

        [Fact]
        public void A3_goals_score_or_cost_a_life_and_no_lives_end_on_the_highscore_page()
        {
            Play();
            // Below the goal line, out of the puck's way: every goal on the player's side is a miss.
            Phone.Drag("_player", -200, 120);
            Phone.Until(() => Phone.Text("_scoresText") == "1", 3);
            Assert.Equal("3", Phone.Text("_livesText"));
            Phone.Until(() => Phone.Text("_livesText") == "2", 10);
            Phone.Until(() => Phone.Page == "/GameLogic;component/Pages/HighscorePage.xaml", 25);
        }
    }
}
