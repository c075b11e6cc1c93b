/*
 * Checks the ball-and-paddle demo: the ball's motion, bounces off walls and paddle, scoring and
 * lives. Speed reads the velocity length of the one MovingCollidableBehavior on _ball. Phone.Until
 * runs frames until a condition on score, lives or page holds. Each test starts the app from the
 * menu, then either watches the ball's rectangle on screen or moves the paddle by dragging it.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Interactivity;
using GameLogic.Logic;
using PhoneStandIn;
using Xunit;

namespace Games.Tests
{
    public class DemoEndTests
    {
        /// <summary>
        /// Single throws if _ball has no MovingCollidableBehavior or has more than one.
        /// </summary>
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
            Phone.AssertFrame("_bottom");
            var start = Phone.At("_ball");
            Phone.Do("wait 0.2");
            Assert.True(Phone.At("_ball").X > start.X && Phone.At("_ball").Y > start.Y);
            // Down and right onto the paddle, then up to the right wall and back from it.
            double maxX = 0;
            // Tracks the furthest X the ball reaches and stops once it is 20 pixels back from that
            // point. If the ball never turns within 5 seconds, Until fails.
            Phone.Until(() => { maxX = Math.Max(maxX, Phone.At("_ball").X); return Phone.At("_ball").X < maxX - 20; }, 5);
            Assert.InRange(maxX, 430, 465);
            Assert.Equal("3", Phone.Text("_livesText"));
        }

        [Fact]
        public void E2_the_dragged_paddle_keeps_its_shape_and_the_ball_turns_where_it_is_drawn()
        {
            Play();
            Phone.Drag("_player", -40, 0);
            var paddle = Phone.At("_player");
            Assert.Equal(new Rect(150, 670, 100, 20), paddle);
            var hits = Phone.Hits("_player");
            Phone.Until(() => Phone.Text("_scoresText") == "1", 3);
            Phone.AssertHitInside(hits, paddle);
        }

        [Fact]
        public void E3_a_paddle_hit_scores_and_speeds_the_ball_up()
        {
            Play();
            // Compared to 6 decimal places. After one paddle hit the speed is 5.5, which is 10%
            // more.
            Assert.Equal(5, Speed, 6);
            Phone.Until(() => Phone.Text("_scoresText") == "1", 3);
            Assert.Equal(5.5, Speed, 6);
            Assert.True(Phone.At("_ball").Y < Phone.At("_player").Y);
        }

        [Fact]
        public void E4_a_miss_costs_a_life_and_no_lives_end_on_the_highscore_page()
        {
            Play();
            // Below the bottom wall, out of the ball's way: every fall is a miss.
            Phone.Drag("_player", 0, 80);
            Phone.Until(() => Phone.Text("_livesText") == "2", 6);
            // The extra 0.3 seconds checks that one fall costs exactly one life, not more.
            Phone.Do("wait 0.3");
            Assert.Equal("2", Phone.Text("_livesText"));
            Phone.Until(() => Phone.Page == "/GameLogic;component/Pages/HighscorePage.xaml", 25);
        }
    }
}
