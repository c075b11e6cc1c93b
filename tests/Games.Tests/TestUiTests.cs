/*
 * Walks through the TestUi app's list and sample pages. It covers the list's two tabs and
 * navigation, the life, score and timer controls, the highscore entry panel, the full
 * menu-to-highscore game flow, and movement along a drawn path. Frames is shared with
 * GameLogicTests for stepping the game loop one frame at a time. Checks read texts through
 * Phone.Text, screen-dump lines and element rectangles after taps, strokes and waits.
 */
using System.Linq;
using System.Windows;
using PhoneStandIn;
using Xunit;

namespace Games.Tests
{
    public class TestUiTests
    {
        /// <summary>Runs frames one after another, so the game loop's steps do not hang on real time.</summary>
        internal static void Frames(int n) { for (int i = 0; i < n; i++) PhoneHost.RunFrame(); }

        [Fact]
        public void T1_test_list_has_both_tabs_each_entry_opens_and_back_returns()
        {
            Phone.Start<TestUi.App>();
            Assert.Contains("\"Controls\"", Phone.Screen);
            Assert.Contains("\"TestTimerControl\"", Phone.Screen);
            // DrawPathControl is not in the list.
            Assert.DoesNotContain("DrawPathControl", Phone.Screen);
            Phone.Do("tap TestLifeControl");
            Assert.Equal("/Tests/Controls/TestLifeControl.xaml", Phone.Page);
            // Back followed by a second tap opens the same page again, so leaving it does not
            // break navigation to it.
            Phone.Do("back", "tap TestLifeControl");
            Assert.Equal("/Tests/Controls/TestLifeControl.xaml", Phone.Page);
            Phone.Do("back", "tap Logic");
            Assert.Equal("/MainPage.xaml", Phone.Page);
            Assert.Contains("\"CollisionTypeTest\"", Phone.Screen);
            Assert.DoesNotContain("\"TestLifeControl\"", Phone.Screen);
            Phone.Do("tap FollowMouseTest");
            // FollowMouseTest opens the shared menu page, and two backs return through it to the
            // test list.
            Assert.Equal("/GameLogic;component/Pages/MenuPage.xaml", Phone.Page);
            Phone.Do("back", "back");
            Assert.Equal("/MainPage.xaml", Phone.Page);
        }

        [Fact]
        public void T2_life_control_counts_down_to_no_more_lives_and_resets()
        {
            Phone.Start<TestUi.App>();
            // Two takes of one life leave 1, so the start value is 3. _statusText shows the last
            // change, -1.
            Phone.Do("tap TestLifeControl", "tap -1", "tap -1");
            Assert.Equal("1", Phone.Text("_livesText"));
            Assert.Equal("-1", Phone.Text("_statusText"));
            // The third take reaches 0 and reports the message. After Reset to 3, +1 gives 4.
            Assert.Contains("message: No more lives left!", Phone.Do("tap -1"));
            Phone.Do("tap Reset", "tap +1");
            Assert.Equal("4", Phone.Text("_livesText"));
        }

        [Fact]
        public void T3_score_control_adds_15_takes_3_and_resets()
        {
            Phone.Start<TestUi.App>();
            Phone.Do("tap TestScoreControl", "tap +15", "tap -3");
            // 15 - 3 = 12, and _scoreStatus shows the last change.
            Assert.Equal("12", Phone.Text("_scoresText"));
            Assert.Equal("-3", Phone.Text("_scoreStatus"));
            Phone.Do("tap Reset");
            Assert.Equal("0", Phone.Text("_scoresText"));
        }

        [Fact]
        public void T4_timer_counts_down_pauses_takes_seconds_and_ends_in_time_over()
        {
            Phone.Start<TestUi.App>();
            Phone.Do("tap TestTimerControl", "tap Start");
            Assert.Equal("Status: Started", Phone.Text("_status"));
            Phone.Do("wait 1.2");
            var paused = Phone.Text("_timerText");
            // An ordinal compare works because the text has the fixed-width form hh:mm:ss. After
            // 1.2 seconds it must be below 00:00:30.
            Assert.True(string.CompareOrdinal(paused, "00:00:30") < 0, paused);
            Phone.Do("tap Pause", "wait 1.2");
            Assert.Equal("Status: Paused", Phone.Text("_status"));
            // While paused for 1.2 seconds the text must not change.
            Assert.Equal(paused, Phone.Text("_timerText"));
            Phone.Do("tap +10s");
            Assert.Equal("Status: TimeChanged", Phone.Text("_status"));
            // Substring(6) takes the seconds part, for example 00:00:29 becoming 00:00:39.
            Assert.Equal(int.Parse(paused.Substring(6)) + 10, int.Parse(Phone.Text("_timerText").Substring(6)));
            // After +10 about 38 or 39 seconds remain, so four takes of 10 pass zero. That raises
            // Time Over and the DefeatValueReached status.
            Assert.Contains("message: Time Over", Phone.Do("tap -10s", "tap -10s", "tap -10s", "tap -10s"));
            Assert.Equal("Status: DefeatValueReached", Phone.Text("_status"));
        }

        [Fact]
        public void T5_a_ranking_score_offers_the_entry_panel_with_its_rank()
        {
            Phone.Start<TestUi.App>();
            Phone.Do("tap TestHighscores");
            Assert.DoesNotContain("#_newEntryPanel", Phone.Screen);
            // Phone.Start cleared storage, so a score of 120 ranks first and brings up the entry
            // panel.
            Phone.Do("type _scoreTextBox 120", "tap Go");
            Assert.Contains("#_newEntryPanel", Phone.Screen);
            Assert.Equal("1", Phone.Text("_rankTextBlock"));
        }

        [Fact]
        public void T6_game_container_plays_menu_game_game_over_highscore()
        {
            Phone.Start<TestUi.App>();
            Phone.Do("tap TestGameContainer");
            Assert.Equal("/GameLogic;component/Pages/MenuPage.xaml", Phone.Page);
            // +50 +50 -50 leaves 50. +1 life on the starting 3 gives 4, so the four -1 life taps
            // that follow end the game.
            Phone.Do("tap Start", "tap +50 scores", "tap +50 scores", "tap -50 scores", "tap +1 life");
            Assert.Equal("50", Phone.Text("_scoresText"));
            Assert.Equal("4", Phone.Text("_livesText"));
            Phone.Do("tap -1 life", "tap -1 life", "tap -1 life", "tap -1 life");
            Assert.Equal("/GameLogic;component/Pages/HighscorePage.xaml", Phone.Page);
            // The 50 points rank first, because Phone.Start cleared the stored list.
            Assert.Equal("1", Phone.Text("_rankTextBlock"));
            Phone.Do("type _playerTextBox Ada", "tap Continue");
            Assert.Contains("1 - Ada - 50", Phone.Screen);
        }

        [Fact]
        public void T7_the_rectangle_travels_a_stroke_drawn_with_down_move_up()
        {
            Phone.Start<TestUi.App>();
            Phone.Do("tap MoveObjectOnPathTest", "down 100 300", "move 150 300", "move 200 300", "up 200 300");
            // Right after the stroke, the ellipse's centre X is on the stroke's second point, 150,
            // to 0 decimal places. After 0.8 seconds the centre has reached the last point, (200,
            // 300).
            Assert.Equal(150, Phone.At("_ellipse").X + Phone.At("_ellipse").Width / 2, 0);
            Phone.Do("wait 0.8");
            Assert.Equal(new Point(200, 300), new Point(Phone.At("_ellipse").X + Phone.At("_ellipse").Width / 2, Phone.At("_ellipse").Y + Phone.At("_ellipse").Height / 2));
            // A stroke released over the rectangle still ends: it starts at the stroke's first point.
            Phone.Do("down 100 500", "move 150 500", "up 200 300");
            Assert.Equal(new Point(150, 500), new Point(Phone.At("_ellipse").X + Phone.At("_ellipse").Width / 2, Phone.At("_ellipse").Y + Phone.At("_ellipse").Height / 2));
        }

        [Fact]
        public void T8_G9_a_rectangle_with_the_behaviour_travels_the_path_drawn_from_it()
        {
            Phone.Start<TestUi.App>();
            Phone.Do("tap MoveOnPathBehaviorTest");
            var start = Phone.At("_rect1");
            Assert.Equal(new Rect(40, 250, 50, 50), start);
            // The stroke starts at _rect1's centre, (65, 275). After 0.8 seconds that centre is on
            // the last point, (150, 300), giving Left 125 and Top 275.
            Phone.Do("down 65 275", "move 100 300", "move 150 300", "up 150 300", "wait 0.8");
            Assert.Equal(new Rect(125, 275, 50, 50), Phone.At("_rect1"));
            // The other rectangle, _rect, stays at (40, 100).
            Assert.Equal(new Rect(40, 100, 50, 50), Phone.At("_rect"));
        }

        [Fact]
        public void T10_single_collision_and_follow_mouse_show_their_games()
        {
            Phone.Start<TestUi.App>();
            Phone.Do("tap Logic", "tap SingleCollisionTest", "tap Start");
            Assert.Contains("SingleCollisionGame", Phone.Screen);
            Assert.Contains("#_topBorder", Phone.Screen);
            Phone.Start<TestUi.App>();
            Phone.Do("tap Logic", "tap FollowMouseTest", "tap Start");
            // Right after start, the screen dump lists _moveMe at (215, 375), 50x50.
            Assert.Contains("Rectangle #_moveMe @215,375 50x50", Phone.Screen);
        }
    }
}
