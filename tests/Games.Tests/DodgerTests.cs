/*
 * Checks the box-dodging game: the start overlay, box movement, hits on the player, and the cycle
 * of lives and Continue. Play launches the app and taps through both Start buttons. UntilHit runs
 * frames until the _continue element exists, which marks a lost life. Tests move the player by
 * dragging it and compare element rectangles with exact positions.
 */
using System;
using System.Windows;
using PhoneStandIn;
using Xunit;

namespace Games.Tests
{
    public class DodgerTests
    {
        /// <summary>Starts the app and taps Start in the menu and on the Start overlay.</summary>
        static void Play()
        {
            Phone.Start<Dodger.Phone.App>();
            Phone.Do("tap Start", "tap _startGame");
        }

        /// <summary>Runs the game until a box has taken a life (the Continue overlay shows).</summary>
        static void UntilHit()
        {
            Phone.Until(() => PhoneHost.Find("_continue") != null, 20);
        }

        [Fact]
        public void D1_start_overlay_hides_on_start()
        {
            Phone.Start<Dodger.Phone.App>();
            Phone.Do("tap Start");
            Assert.Contains("#_gameReadyMessage", Phone.Screen);
            Phone.AssertFrame("_bottom");
            Phone.Do("tap _startGame");
            Assert.DoesNotContain("#_gameReadyMessage", Phone.Screen);
        }

        [Fact]
        public void D2_boxes_move_and_turn_back_at_the_wall()
        {
            Play();
            // _enemy4 heads down and right, 40 pixels from the right wall.
            double maxX = Phone.At("_enemy4").X;
            // Stops once _enemy4 is 10 pixels left of its furthest X, or after 50 polls of 0.1
            // seconds.
            for (int i = 0; i < 50 && Phone.At("_enemy4").X >= maxX - 10; i++)
            {
                Phone.Do("wait 0.1");
                maxX = Math.Max(maxX, Phone.At("_enemy4").X);
            }
            Assert.Equal("3", Phone.Text("_livesText"));
            Assert.True(maxX > 330 + 20);
            Assert.True(Phone.At("_enemy4").X < maxX - 10);
            Assert.True(Phone.At("_enemy4").Y > 600);
        }

        [Fact]
        public void D3_the_dragged_player_keeps_its_shape_and_is_hit_where_it_is_drawn()
        {
            Play();
            // From the start position (215, 375), a drag of 120 down puts the 50x50 player at
            // (215, 495).
            Phone.Drag("_player", 0, 120);
            var player = Phone.At("_player");
            Assert.Equal(new Rect(215, 495, 50, 50), player);
            var hits = Phone.Hits("_player");
            UntilHit();
            Phone.AssertHitInside(hits, player);
        }

        [Fact]
        public void D4_D5_a_hit_costs_a_life_continue_resets_and_out_of_lives_ends_on_the_highscore_page()
        {
            Play();
            Phone.Drag("_player", -100, 0);
            UntilHit();
            Assert.Equal("2", Phone.Text("_livesText"));
            Phone.Do("tap Continue");
            Assert.Null(PhoneHost.Find("_continue"));
            // Continue restores the start layout at once: _enemy1 at (60, 80) and the player at
            // (215, 375). The 0.3-second wait then shows that the boxes move again.
            Assert.Equal(new Rect(60, 80, 60, 60), Phone.At("_enemy1"));
            Assert.Equal(new Rect(215, 375, 50, 50), Phone.At("_player"));
            Phone.Do("wait 0.3");
            Assert.NotEqual(new Rect(60, 80, 60, 60), Phone.At("_enemy1"));
            UntilHit();
            Phone.Do("tap Continue");
            // After the second hit and Continue, waits up to 20 seconds of frames for the
            // highscore page.
            Phone.Until(() => Phone.Page == "/GameLogic;component/Pages/HighscorePage.xaml", 20);
        }
    }
}
