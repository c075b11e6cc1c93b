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
            Phone.Do("tap _startGame");
            Assert.DoesNotContain("#_gameReadyMessage", Phone.Screen);
        }

        [Fact]
        public void D2_boxes_move_and_turn_back_at_the_wall()
        {
            Play();
            // _enemy4 heads down and right, 40 pixels from the right wall.
            double maxX = Phone.At("_enemy4").X;
            for (int i = 0; i < 50 && Phone.At("_enemy4").X >= maxX - 10; i++)
            {
                Phone.Do("wait 0.1");
                maxX = Math.Max(maxX, Phone.At("_enemy4").X);
            }
            Assert.Equal("3", Phone.Text("_livesText"));
            Assert.True(maxX > 330 + 20);
            Assert.True(Phone.At("_enemy4").X < maxX - 10);
            Assert.True(Phone.At("_enemy4").Y > 626);
        }

        [Fact]
        public void D3_a_stroke_from_the_player_moves_it()
        {
            Play();
            Phone.Do("down 240 426", "move 240 480", "move 240 540", "up 240 540", "wait 0.5");
            Assert.True(Phone.At("_player").Y > 430);
        }

        [Fact]
        public void D4_a_hit_costs_a_life_and_continue_resets_and_plays_on()
        {
            Play();
            UntilHit();
            Assert.Equal("2", Phone.Text("_livesText"));
            Phone.Do("tap Continue");
            Assert.Null(PhoneHost.Find("_continue"));
            Assert.Equal(new Rect(60, 106, 60, 60), Phone.At("_enemy1"));
            Phone.Do("wait 0.3");
            Assert.NotEqual(new Rect(60, 106, 60, 60), Phone.At("_enemy1"));
        }

        [Fact]
        public void D5_out_of_lives_ends_on_the_highscore_page()
        {
            Play();
            UntilHit();
            Phone.Do("tap Continue");
            UntilHit();
            Phone.Do("tap Continue");
            for (int i = 0; i < 100 && Phone.Page.EndsWith("GamePage.xaml"); i++) Phone.Do("wait 0.2");
            Assert.Equal("/GameLogic;component/Pages/HighscorePage.xaml", Phone.Page);
        }

        [Fact]
        public void G4_about_shows_the_game_credits()
        {
            Phone.Start<Dodger.Phone.App>();
            Phone.Do("tap About");
            Assert.Equal("Dodger", Phone.Text("_gameName"));
            Assert.Equal("Jane Doe", Phone.Text("_developerName"));
            Assert.Equal("Contoso Games Ltd.", Phone.Text("_companyName"));
        }
    }
}
