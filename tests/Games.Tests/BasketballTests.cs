/*
 * Drives the Basketball app through the Phone harness and checks what it shows. Each test starts
 * the app, sends command strings (taps, drags, waits, back, quit) and reads the screen dump, the
 * current page and the text each command returns. Helpers parse the dump: At reads an element's
 * top-left corner from its "#name @x,y" entry, and Texts collects the quoted strings between two
 * named entries. Leaderboard tests run StartServer before starting the app, so the app's
 * ClientConfig already points at the port the server listens on, and they stop the server in
 * finally.
 */
extern alias LeaderboardStandIn;
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using Basketball;
using Basketball.Helpers;
using PhoneStandIn;
using Xunit;
using LeaderboardServer = LeaderboardStandIn::LeaderboardService.LeaderboardServer;

namespace Games.Tests
{
    public class BasketballTests
    {
        /// <summary>Starts the leaderboard stand-in on a free port and points the app's ClientConfig at it.</summary>
        static LeaderboardServer StartServer()
        {
            // Binding to port 0 makes the operating system pick a free loopback port; the probe is
            // stopped at once so the server can bind that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var config = Path.Combine(AppContext.BaseDirectory, "ServiceReferences.ClientConfig");
            File.WriteAllText(config, Regex.Replace(File.ReadAllText(config), @"http://127\.0\.0\.1:\d+/", "http://127.0.0.1:" + port + "/"));
            var server = new LeaderboardServer(port);
            server.Start();
            return server;
        }

        /// <summary>Runs frames until done holds (the server answers on another thread).</summary>
        static void WaitUntil(Func<bool> done)
        {
            // At most 50 frames of 0.1 s, about 5 s of app time. If done never holds it returns
            // quietly, and the caller's next assertion reports the failure.
            for (int i = 0; i < 50 && !done(); i++) Phone.Do("wait 0.1");
        }

        /// <summary>The texts the screen shows between two named elements, e.g. a list's rows.</summary>
        static string Texts(string from, string to)
        {
            var screen = Phone.Screen;
            // The search for the end element starts at the start element, so it finds the first
            // one after it. If either name is absent, IndexOf gives -1 and Substring throws.
            int start = screen.IndexOf("#" + from), end = screen.IndexOf("#" + to, start);
            // Only quoted strings count, so "1 Bob 120 2 Cid 75 3 Ann 40" comes from rank, name
            // and score texts of three rows, in screen order.
            return string.Join(" ", Regex.Matches(screen.Substring(start, end - start), "\"([^\"]*)\"").Select(m => m.Groups[1].Value));
        }

        /// <summary>The screen line of the menu's animated ball.</summary>
        static string Shot() => Phone.Screen.Split('\n').First(l => l.Contains("#ellipseShot"));

        /// <summary>Screen position (top left) of the named element.</summary>
        static (double X, double Y) At(string name)
        {
            // The coordinates may be negative or fractional and are parsed with the invariant
            // culture. An absent name leaves the groups empty, and double.Parse throws.
            var m = Regex.Match(Phone.Screen, "#" + name + " @([-\\d.]+),([-\\d.]+)");
            return (double.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture), double.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Flicks the ball so that its top just reaches the scoring sensor's centre from below: the
        /// finger's offset from the ball sets the launch speed (offset / 70 as force on the ball).
        /// </summary>
        static void ShootAtHoop()
        {
            var ball = At("basketball");
            var hoop = At("basketDetect");
            // bx and by are the ball's centre (its corner plus 30). apexY is the height the centre
            // should peak at, and toX is the x it should have there.
            double bx = ball.X + 30, by = ball.Y + 30, apexY = hoop.Y + 30, toX = hoop.X + 50;
            // With 500 px/s² downward, v² = 2·g·h gives the upward speed, t is the time to the
            // apex, and vx covers the sideways gap in that time. Example: a 400 px rise gives vy ≈
            // 632.5 and t ≈ 1.265 s; a 100 px gap then gives vx ≈ 79.
            double vy = Math.Sqrt(2 * 500 * (by - apexY)), t = vy / 500, vx = (toX - bx) / t;
            // The press lands at the velocity scaled by 0.42 from the ball's centre, above it and
            // toward the hoop. In the example that is about (+33, −266).
            Drag(bx + vx * 0.42, by - vy * 0.42);
        }

        static void Drag(double x, double y)
        {
            var at = x.ToString(CultureInfo.InvariantCulture) + " " + y.ToString(CultureInfo.InvariantCulture);
            // Down, move and up all hit the same point with 0.1 s frames between them, so a throw
            // depends only on where the finger is relative to the ball, not on a swipe path.
            Phone.Do("down " + at, "wait 0.1", "move " + at, "wait 0.1", "up " + at);
        }

        [Fact]
        public void K1_first_start_stores_the_id_menu_animates_and_play_opens_the_mode_panel()
        {
            Phone.Start<App>();
            // The first start stores an id in the application settings. The restart with clean:
            // false keeps that storage, so the same id must still be there.
            var id = (string)IsolatedStorageSettings.ApplicationSettings["id"];
            Phone.Do("quit");
            Phone.Start<App>(clean: false);
            Assert.Equal(id, IsolatedStorageSettings.ApplicationSettings["id"]);
            var ball = Shot();
            Phone.Do("wait 0.3");
            // Two screen lines of the menu ball taken 0.3 s apart differ only if it moves.
            Assert.NotEqual(ball, Shot());
            Assert.DoesNotContain("#btnChallenge", Phone.Screen);
            Phone.Do("tap Play");
            Assert.Contains("#btnPractice", Phone.Screen);
            Phone.Do("back");
            Assert.DoesNotContain("#btnPractice", Phone.Screen);
            Assert.Equal("/MainPage.xaml", Phone.Page);
        }

        [Fact]
        public void K2_sound_toggle_turns_the_bounce_sound_on_and_off()
        {
            Phone.Start<App>();
            Phone.Do("tap radSoundOn");
            // Each tap on radSoundOn flips the sound, first on and then off. The 2.5 s wait lets
            // the practice ball fall and bounce, and the bounce prints a "sound: " line only while
            // sound is on.
            Assert.Contains("sound: ", Phone.Do("tap Play", "tap Practice", "wait 2.5"));
            Phone.Do("back", "tap radSoundOn");
            Assert.DoesNotContain("sound: ", Phone.Do("tap Play", "tap Practice", "wait 2.5"));
        }

        [Fact]
        public void K3_info_page_tasks_overlays_and_back()
        {
            Phone.Start<App>();
            Phone.Do("tap About");
            Assert.Equal("/InfoPage.xaml", Phone.Page);
            Assert.Contains("task: marketplace review", Phone.Do("tap btnRate"));
            Assert.Contains("task: e-mail to support@lanvefen.example", Phone.Do("tap btnSupport"));
            Assert.Contains("task: marketplace search LanveFen", Phone.Do("tap btnDevelop"));
            Phone.Do("tap btnHowToPlay", "tap btnReleaseNotes");
            Assert.Equal("browser: http://mobile.twitter.com/LanveFen", Phone.Do("tap btnTwitter"));
            // Each back closes the most recently opened overlay, in reverse order: release notes,
            // how to play, then the Twitter panel. Only the last back leaves the page.
            Phone.Do("back");
            Assert.DoesNotContain("#gridReleaseNotes", Phone.Screen);
            Assert.Contains("#gridHowToPlay", Phone.Screen);
            Phone.Do("back");
            Assert.DoesNotContain("#gridHowToPlay", Phone.Screen);
            Assert.Contains("#gridTwitter", Phone.Screen);
            Phone.Do("back");
            Assert.DoesNotContain("#gridTwitter", Phone.Screen);
            Phone.Do("back");
            Assert.Equal("/MainPage.xaml", Phone.Page);
        }

        [Fact]
        public void K7_leaderboards_list_local_scores_and_submit_the_best_online()
        {
            var server = StartServer();
            try
            {
                Phone.Start<App>();
                Phone.Do("tap Leaderboards");
                Assert.Contains("#lblNoLocalScores", Phone.Screen);
                Assert.Contains("message: You don't have any local scores!", Phone.Do("tap Submit"));
                // A stored previousScore alone, with no saved local score entries, still counts as
                // having no local scores.
                IsolatedStorageSettings.ApplicationSettings["previousScore"] = "40";
                Assert.Contains("message: You don't have any local scores!", Phone.Do("tap Submit"));

                ReadWrite.SaveLocalScore("Ann", 40);
                ReadWrite.SaveLocalScore("Bob", 120);
                ReadWrite.SaveLocalScore("Cid", 75);
                // Score strings are kept encoded (K6 decodes one with EncDec.Decrypt), so the
                // first list entry does not hold plain text.
                Assert.NotEqual("40", App.HighScoreList[0].Score);
                // Reopening the page rebuilds the list, ranked by score from highest down.
                Phone.Do("back", "tap Leaderboards");
                Assert.DoesNotContain("#lblNoLocalScores", Phone.Screen);
                Assert.Equal("1 Bob 120 2 Cid 75 3 Ann 40", Texts("lstLocalHighScores", "btnSubmit"));

                // Submit sends the best local score, Bob's 120. The server answers on another
                // thread, so the reopened page is polled until the player's name arrives.
                Phone.Do("tap Submit", "wait 0.5", "back", "tap Leaderboards");
                WaitUntil(() => Phone.Text("lblPlayerName") == "Bob");
                Assert.Equal("Bob", Phone.Text("lblPlayerName"));
                Assert.Equal("120", Phone.Text("lblPlayerScore"));
                Assert.StartsWith("1 Bob 120 You", Texts("lstOnlineHighScores", "lblRank"));
            }
            finally { server.Stop(); }
        }

        [Fact]
        public void K7_without_the_server_the_local_list_still_shows()
        {
            var server = StartServer();
            // The config still names the chosen port, but nothing listens there, so the online
            // request fails. The page must still open, list local scores and show "None" as the
            // player.
            server.Stop();
            Phone.Start<App>();
            ReadWrite.SaveLocalScore("Ann", 40);
            Phone.Do("tap Leaderboards", "wait 0.5");
            Assert.Equal("/LeaderboardsPage.xaml", Phone.Page);
            Assert.Equal("1 Ann 40", Texts("lstLocalHighScores", "btnSubmit"));
            Assert.Equal("None", Phone.Text("lblPlayerName"));
        }

        [Fact]
        public void K4_practice_throw_moves_the_ball_a_miss_gives_a_new_one_and_reset()
        {
            Phone.Start<App>();
            Phone.Do("tap Play", "tap Practice", "wait 2.5");
            Assert.Contains("#basketDetect", Phone.Screen);
            var ball = At("basketball");
            // Pressing 200 px above the ball's centre throws it upward. After 0.3 s its top must
            // be more than 50 px higher.
            Drag(ball.X + 30, ball.Y - 200);
            Phone.Do("wait 0.3");
            Assert.True(At("basketball").Y < ball.Y - 50);
            Assert.Contains("#btnReset", Phone.Screen);
            Phone.Do("tap btnReset");
            // Reset puts the ball back with its top at y 730 and hides the reset button.
            Assert.Equal(730, At("basketball").Y);
            Assert.DoesNotContain("#btnReset", Phone.Screen);
            var hoop = At("basketDetect");
            Phone.Do("wait 0.6");
            ball = At("basketball");
            Drag(ball.X + 30, ball.Y);
            // The press at 240,400 comes while the thrown ball is still flying. The hoop must not
            // move, since only a basket moves it (as K6 shows).
            Phone.Do("wait 0.1", "down 240 400", "wait 2.5");
            Assert.Equal(hoop, At("basketDetect"));
            Assert.NotEqual(ball, At("basketball"));
            // The press came while the ball flew, so its release throws nothing.
            ball = At("basketball");
            Phone.Do("up 240 400", "wait 0.5");
            Assert.Equal(ball, At("basketball"));

            // A ball thrown out through the top is replaced at once and the next throw goes.
            for (int i = 0; i < 30 && Math.Abs(At("basketball").X + 30 - (hoop.X + 40)) < 115; i++)
            {
                ball = At("basketball");
                Drag(ball.X + 30, ball.Y);
                Phone.Do("tap btnReset", "wait 0.6");
            }
            // The loop above throws and resets, at most 30 times, until the ball's centre is 115
            // px or more sideways from hoop.X + 40, so the straight-up throw below misses the
            // hoop.
            ball = At("basketball");
            // A press 470 px above the centre throws the ball out through the top. Within 1.2 s a
            // new ball sits at y 730, the hoop is unchanged, and a normal throw works again.
            Drag(ball.X + 30, ball.Y - 470);
            Phone.Do("wait 1.2");
            Assert.Equal(hoop, At("basketDetect"));
            ball = At("basketball");
            Assert.Equal(730, ball.Y);
            Drag(ball.X + 30, ball.Y - 200);
            Phone.Do("wait 0.3");
            Assert.True(At("basketball").Y < ball.Y - 50);
        }

        [Fact]
        public void K5_tutorial_walks_three_levels_to_the_end_panel()
        {
            Phone.Start<App>();
            Phone.Do("tap Play", "tap Tutorial", "wait 2.5");
            Assert.Contains("#grid1", Phone.Screen);
            ShootAtHoop();
            Phone.Do("wait 1.5");
            Assert.Contains("#grid2", Phone.Screen);
            ShootAtHoop();
            Phone.Do("wait 1.5");
            Assert.Contains("#grid3", Phone.Screen);
            // The third level ends with a throw from a fixed point and a reset, not an aimed
            // basket.
            Drag(300, 500);
            Phone.Do("wait 0.2", "tap btnReset");
            Assert.Contains("Tutorial complete!", Phone.Screen);
        }

        [Fact]
        public void K6_challenge_a_clean_basket_scores_2_and_the_score_is_saved()
        {
            // RoundSeconds is static, so it is shortened to 6 s for a quick round and set back to
            // 60 in finally. Without that, later tests would run with the short round.
            GamePage.RoundSeconds = 6;
            try
            {
                Phone.Start<App>();
                Phone.Do("tap Play", "tap Challenge", "wait 2.5");
                var hoop = At("basketDetect");
                ShootAtHoop();
                Phone.Do("wait 1.5");
                // A scored basket moves the hoop. The round then ends on its own, and the test
                // waits for the save panel.
                Assert.NotEqual(hoop, At("basketDetect"));
                WaitUntil(() => Phone.Screen.Contains("#gridSave"));
                Assert.Equal("Score: 2", Phone.Text("lblFinalScore"));
                Phone.Do("type txtName Dee", "tap btnSave");
                Assert.Equal("/MainPage.xaml", Phone.Page);
                // The saved entry decodes to "2", the points of one clean basket.
                Assert.Equal("2", EncDec.Decrypt(App.HighScoreList.Single(h => h.Name == "Dee").Score));
                Phone.Do("tap Leaderboards");
                Assert.Equal("1 Dee 2", Texts("lstLocalHighScores", "btnSubmit"));
            }
            finally { GamePage.RoundSeconds = 60; }
        }
    }
}
