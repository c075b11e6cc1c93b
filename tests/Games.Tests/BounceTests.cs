using System;
using System.Windows;
using PhoneStandIn;
using Xunit;

namespace Games.Tests
{
    public class BounceTests
    {
        /// <summary>Starts the app and taps Start in the menu and on the Start overlay.</summary>
        static void Play()
        {
            Phone.Start<Bounce.Phone.App>();
            Phone.Do("tap Start", "tap _startGameBtn");
        }

        /// <summary>Draws a stroke from the paddle's middle to the left edge.</summary>
        static void DrawPaddleLeft()
        {
            var p = Phone.At("_paddle");
            var y = (int)(p.Y + p.Height / 2);
            Phone.Do($"down {(int)(p.X + p.Width / 2)} {y}", $"move 140 {y}", $"move 100 {y}", $"move 60 {y}", $"up 60 {y}");
        }

        /// <summary>Runs the game until the ball has reached the bottom (the Continue overlay shows).</summary>
        static void UntilMiss()
        {
            Phone.Until(() => PhoneHost.Find("_continueGameBtn") != null, 5);
        }

        [Fact]
        public void Bo1_start_overlay_starts_the_ball()
        {
            Phone.Start<Bounce.Phone.App>();
            Phone.Do("tap Start");
            Assert.Contains("#_startGameBtn", Phone.Screen);
            var start = Phone.At("_ball");
            Phone.Do("wait 0.2");
            Assert.Equal(start, Phone.At("_ball"));
            Phone.Do("tap _startGameBtn", "wait 0.2");
            Assert.DoesNotContain("#_gameReady", Phone.Screen);
            Assert.True(Phone.At("_ball").X > start.X && Phone.At("_ball").Y > start.Y);
        }

        [Fact]
        public void Bo2_ball_bounces_off_wall_paddle_and_enemy_which_follows_it()
        {
            Play();
            // The ball heads down and right, turns at the right wall, lands on the paddle and
            // goes up to the enemy, which keeps its x at the ball's x less 60 (inside 0..380).
            double maxX = 0, maxY = 0, minY = 800;
            for (int i = 0; i < 500 && minY > 110; i++)
            {
                Phone.Do("wait 0.01");
                var ball = Phone.At("_ball");
                Assert.Equal(Math.Min(Math.Max(ball.X - 60, 0), 380), Phone.At("_enemy").X, 3);
                maxX = Math.Max(maxX, ball.X);
                if (ball.X < maxX - 100) { maxY = Math.Max(maxY, ball.Y); minY = Math.Min(minY, ball.Y); }
            }
            Assert.InRange(maxX, 440, 456);
            Assert.InRange(maxY, 700, 750);
            Assert.InRange(minY, 95, 110);
            Phone.Do("wait 0.3");
            Assert.True(Phone.At("_ball").Y > minY);
            Assert.Equal("3", Phone.Text("_livesText"));
        }

        [Fact]
        public void Bo3_paddle_moves_by_finger()
        {
            Play();
            Assert.Equal(190, Phone.At("_paddle").X);
            DrawPaddleLeft();
            Phone.Do("wait 1");
            Assert.True(Phone.At("_paddle").X < 150);
        }

        [Fact]
        public void Bo4_miss_costs_a_life_and_no_lives_end_the_game()
        {
            Play();
            DrawPaddleLeft();
            UntilMiss();
            Assert.Equal("2", Phone.Text("_livesText"));
            for (int life = 1; life >= 0; life--)
            {
                Phone.Do("tap Continue");
                Assert.Null(PhoneHost.Find("_continueGameBtn"));
                DrawPaddleLeft();
                for (int i = 0; i < 50 && Phone.Text("_livesText") != life.ToString(); i++) Phone.Do("wait 0.1");
            }
            Assert.Equal("/GameLogic;component/Pages/HighscorePage.xaml", Phone.Page);
        }
    }
}
