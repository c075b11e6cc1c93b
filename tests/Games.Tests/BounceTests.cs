/*
 * Drives the Bounce app through the Phone harness. Tests start a game, sample the ball, paddle and
 * enemy rectangles frame by frame, drag the paddle and follow the lives counter through Continue
 * overlays to the highscore page. Phone.At returns each element's rectangle, so positions and
 * sizes are compared together.
 */
using System;
using System.Windows;
using PhoneStandIn;
using Xunit;

namespace Games.Tests
{
    public class BounceTests
    {
        /// <summary>
        /// The paddle's rectangle at the start of a game and again after each Continue.
        /// </summary>
        static readonly Rect PaddleStart = new Rect(190, 740, 100, 20);

        /// <summary>Starts the app and taps Start in the menu and on the Start overlay.</summary>
        static void Play()
        {
            Phone.Start<Bounce.Phone.App>();
            Phone.Do("tap Start", "tap _startGameBtn");
        }

        /// <summary>Runs the game until the ball has reached the bottom (the Continue overlay shows).</summary>
        static void UntilMiss()
        {
            // Polls for up to 5 s; PhoneHost.Find gives null while the Continue overlay is absent.
            Phone.Until(() => PhoneHost.Find("_continueGameBtn") != null, 5);
        }

        [Fact]
        public void Bo1_start_overlay_starts_the_ball()
        {
            Phone.Start<Bounce.Phone.App>();
            Phone.Do("tap Start");
            Assert.Contains("#_startGameBtn", Phone.Screen);
            Phone.AssertFrame("_bottom");
            var start = Phone.At("_ball");
            Phone.Do("wait 0.2");
            // Until the start overlay is tapped, the ball stays where it is.
            Assert.Equal(start, Phone.At("_ball"));
            Phone.Do("tap _startGameBtn", "wait 0.2");
            Assert.DoesNotContain("#_gameReady", Phone.Screen);
            Assert.True(Phone.At("_ball").X > start.X && Phone.At("_ball").Y > start.Y);
        }

        [Fact]
        public void Bo2_ball_bounces_off_the_walls_and_paddle_and_the_enemy_follows_it()
        {
            Play();
            // The ball heads down and right, turns at the right wall, lands on the paddle and goes
            // up to the top wall; the enemy keeps its centre on the ball's: its x at the ball's x less
            // 40 (inside 0..380).
            double maxX = 0, maxY = 0, lastY = Phone.At("_ball").Y;
            // 400 frames of 0.01 s, about 4 s. The loop stops at the first frame where the ball
            // moves down again after being above y 20, which is its turn at the top wall.
            for (int i = 0; i < 400; i++)
            {
                Phone.Do("wait 0.01");
                var ball = Phone.At("_ball");
                // The enemy's x is the ball's x minus 40, clamped to 0..380 and checked to 3
                // decimals. Example: ball at 450 gives 410, clamped to 380; ball at 30 gives −10,
                // clamped to 0.
                Assert.Equal(Math.Min(Math.Max(ball.X - 40, 0), 380), Phone.At("_enemy").X, 3);
                Assert.Equal(60, Phone.At("_enemy").Y);
                maxX = Math.Max(maxX, ball.X);
                maxY = Math.Max(maxY, ball.Y);
                if (ball.Y > lastY && lastY < 20) break;
                lastY = ball.Y;
            }
            // The turning points: the right wall near x 450, the paddle near y 719 and the top
            // wall near y 10.
            Assert.InRange(maxX, 444, 456);
            Assert.InRange(maxY, 714, 724);
            Assert.InRange(lastY, 5, 14);
            Assert.Equal("3", Phone.Text("_livesText"));
        }

        [Fact]
        public void Bo3_the_dragged_paddle_keeps_its_shape_and_the_ball_turns_where_it_is_drawn()
        {
            Play();
            Assert.Equal(PaddleStart, Phone.At("_paddle"));
            Phone.Drag("_paddle", -40, 0);
            var paddle = Phone.At("_paddle");
            Assert.Equal(new Rect(150, 740, 100, 20), paddle);
            var hits = Phone.Hits("_paddle");
            Phone.Until(() => hits.Count > 0, 3);
            Phone.AssertHitInside(hits, paddle);
        }

        [Fact]
        public void Bo4_the_paddle_stays_in_its_range_a_miss_costs_a_life_and_no_lives_end_the_game()
        {
            Play();
            Phone.Drag("_paddle", -200, 40);
            // A drag of (−200, +40) from (190, 740) would reach (−10, 780), but the paddle stops
            // at (10, 750), the ends of its range.
            Assert.Equal(new Rect(10, 750, 100, 20), Phone.At("_paddle"));
            UntilMiss();
            Assert.Equal("2", Phone.Text("_livesText"));
            for (int life = 1; life >= 0; life--)
            {
                Phone.Do("tap Continue");
                Assert.Null(PhoneHost.Find("_continueGameBtn"));
                Assert.Equal(PaddleStart, Phone.At("_paddle"));
                Phone.Do("wait 0.01");
                Assert.Equal(new Point(Math.Min(Math.Max(Phone.At("_ball").X - 40, 0), 380), 60), new Point(Phone.At("_enemy").X, Phone.At("_enemy").Y));
                Phone.Drag("_paddle", -200, 0);
                // The last miss may open the highscore page before the lives text reaches 0, so
                // either outcome ends the wait.
                Phone.Until(() => Phone.Text("_livesText") == life.ToString() || Phone.Page.EndsWith("HighscorePage.xaml"), 5);
            }
            Assert.Equal("/GameLogic;component/Pages/HighscorePage.xaml", Phone.Page);
        }
    }
}
