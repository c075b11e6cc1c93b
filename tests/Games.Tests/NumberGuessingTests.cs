/*
 * Plays the number-guessing app through its menu, level choice, guess box and highscore page.
 * Solve drives the guess box by binary search and counts the wrong guesses. The tests expect the
 * final score to be 10 minus that count, consistent with N2, where one wrong guess costs a point.
 * G3 also relaunches the app without clearing storage to check that the highscore entry was saved.
 */
using System;
using System.Linq;
using PhoneStandIn;
using Xunit;

namespace Games.Tests
{
    public class NumberGuessingTests
    {
        /// <summary>Guesses by halving the range until the game says the number was right.</summary>
        static int Solve(int max)
        {
            // For max 10 the first guess is (1 + 10) / 2 = 5. A "zu hoch" answer narrows the range
            // to 1..4 and the next guess is 2; otherwise it becomes 6..10 and the next guess is 8.
            int low = 1, high = max, wrong = 0;
            while (true)
            {
                int guess = (low + high) / 2;
                Phone.Do("type _input " + guess, "tap _enter");
                var status = Phone.Text("_status");
                // A null status means _status was not found, and it ends the search just as a
                // status starting with "Richtig" does.
                if (status == null || status.StartsWith("Richtig")) return wrong;
                wrong++;
                // Only "zu hoch" lowers the top; any other wrong status raises the bottom. The
                // range halves each round, so at most four guesses cover 1 to 10.
                if (status.Contains("zu hoch")) high = guess - 1; else low = guess + 1;
            }
        }

        [Fact]
        public void G1_menu_offers_start_highscores_and_about()
        {
            Phone.Start<NumberGuessing.Phone.App>();
            Assert.Equal("/GameLogic;component/Pages/MenuPage.xaml", Phone.Page);
            Assert.Contains("\"Start\"", Phone.Screen);
            Assert.Contains("\"Highscores\"", Phone.Screen);
            Assert.Contains("\"About\"", Phone.Screen);
            // This game's menu has no Settings entry.
            Assert.DoesNotContain("\"Settings\"", Phone.Screen);
        }

        [Fact]
        public void N1_level_choice_shows_the_range_in_the_game_frame()
        {
            Phone.Start<NumberGuessing.Phone.App>();
            Phone.Do("tap Start");
            Assert.Contains("#_scores", Phone.Screen);
            Assert.DoesNotContain("#_timer", Phone.Screen);
            Assert.DoesNotContain("#_lives", Phone.Screen);
            // The level button's caption carries the range, and the challenge text repeats it.
            Phone.Do("tap Leicht (1 - 10)");
            Assert.Equal("Rate eine Zahl zwischen 1 und 10", Phone.Text("_challenge"));
        }

        [Fact]
        public void N2_wrong_guess_costs_a_point_and_text_is_ignored()
        {
            Phone.Start<NumberGuessing.Phone.App>();
            Phone.Do("tap Start", "tap Mittel (1 - 100)", "type _input abc", "tap _enter");
            // Non-numeric input only brings up a prompt and keeps the score at 0. Then 0, below
            // the range, is reported as too low and costs one point.
            Assert.Equal("Bitte gib eine Zahl ein", Phone.Text("_status"));
            Assert.Equal("0", Phone.Text("_scoresText"));
            Phone.Do("type _input 0", "tap _enter");
            Assert.Contains("zu niedrig", Phone.Text("_status"));
            Assert.Equal("-1", Phone.Text("_scoresText"));
        }

        [Fact]
        public void G3_right_guess_ends_on_the_highscore_page_and_the_entry_persists()
        {
            Phone.Start<NumberGuessing.Phone.App>();
            Phone.Do("tap Start", "tap Leicht (1 - 10)");
            var wrong = Solve(10);
            Assert.Equal("/GameLogic;component/Pages/HighscorePage.xaml", Phone.Page);
            Assert.Equal("1", Phone.Text("_rankTextBlock"));
            Phone.Do("type _playerTextBox Ada", "key _playerTextBox Enter");
            // Pressing Enter in the name box confirms the entry and hides the entry panel.
            Assert.Contains("1 - Ada - " + (10 - wrong) + " - ", Phone.Screen);
            Assert.DoesNotContain("#_newEntryPanel", Phone.Screen);

            // Passing clean: false keeps storage, so the entry written above must show in the
            // Highscores list after a fresh launch.
            Phone.Start<NumberGuessing.Phone.App>(clean: false);
            Phone.Do("tap Highscores");
            Assert.Contains("1 - Ada - " + (10 - wrong), Phone.Screen);
        }

        [Fact]
        public void G4_about_shows_the_game_credits()
        {
            Phone.Start<NumberGuessing.Phone.App>();
            Phone.Do("tap About");
            Assert.Equal("Number Guessing", Phone.Text("_gameName"));
            Assert.Equal("Erika Mustermann", Phone.Text("_developerName"));
            Assert.Equal("Example Corp", Phone.Text("_companyName"));
        }

        [Fact]
        public void G6_back_on_the_highscore_page_returns_to_the_menu()
        {
            Phone.Start<NumberGuessing.Phone.App>();
            Phone.Do("tap Start", "tap Leicht (1 - 10)");
            Solve(10);
            // Continue leaves the entry panel. Back on the highscore page must then lead to the
            // menu.
            Phone.Do("tap Continue", "back");
            Assert.Equal("/GameLogic;component/Pages/MenuPage.xaml", Phone.Page);
        }
    }
}
