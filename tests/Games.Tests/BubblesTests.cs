/*
 * Drives the Bubbles app. Tests read the bubbles straight from the playground's Grid, recolour an
 * Easy 5x5 board to a known layout and tap single bubbles. They then check the score, the bubble
 * count, where each original bubble ended up, and whether the game moves on to the highscore page.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using Bubbles;
using PhoneStandIn;
using Xunit;

namespace Games.Tests
{
    public class BubblesTests
    {
        /// <summary>
        /// Read afresh on every access, so removed bubbles drop out and moved ones report their new
        /// cell.
        /// </summary>
        static List<Bubble> Bubbles => ((Grid)((PlayGround)PhoneHost.Find("_playground")).Content).Children.OfType<Bubble>().ToList();
        /// <summary>
        /// Gives null for an empty cell; two bubbles in one cell would make SingleOrDefault throw.
        /// </summary>
        static Bubble At(int column, int row) => Bubbles.SingleOrDefault(b => Grid.GetColumn(b) == column && Grid.GetRow(b) == row);

        static string Tap(Bubble b)
        {
            var r = PhoneHost.Bounds(b);
            // The tap lands on the bubble's centre, rounded to whole pixels. The returned output
            // is "" or the pop sound line.
            var p = $"{r.X + r.Width / 2:0} {r.Y + r.Height / 2:0}";
            return Phone.Do("down " + p, "up " + p);
        }

        /// <summary>Starts an Easy (5x5) game and colours it row by row from the top (B R Y G O); returns board[row][column]. (c,r) in comments is At(c, r).</summary>
        static List<List<Bubble>> StartEasy(params string[] rows)
        {
            Phone.Start<Bubbles.Phone.App>();
            Phone.Do("tap Settings", "tap Easy", "tap Start");
            var colours = new Dictionary<char, Color> { ['B'] = Colors.Blue, ['R'] = Colors.Red, ['Y'] = Colors.Yellow, ['G'] = Colors.Green, ['O'] = Colors.Orange };
            // The board keeps references to the original bubbles, indexed [row][column], so later
            // asserts can follow each bubble after it falls or shifts.
            var board = Enumerable.Range(0, 5).Select(r => Enumerable.Range(0, 5).Select(c => At(c, r)).ToList()).ToList();
            for (var r = 0; r < 5; r++)
                for (var c = 0; c < 5; c++)
                    board[r][c].BubbleColor = colours[rows[r][c]];
            return board;
        }

        [Fact]
        public void B3_settings_levels_set_the_board_size()
        {
            foreach (var (level, size) in new[] { ("Normal", 10), ("Easy", 5), ("Hard", 15) })
            {
                Phone.Start<Bubbles.Phone.App>();
                Assert.Contains("\"Settings\"", Phone.Screen);
                Phone.Do("tap Settings");
                Assert.Equal("Bubbles", Phone.Text("ApplicationTitle"));
                Assert.Contains("\"Easy\"", Phone.Screen);
                Assert.Contains("\"Hard\"", Phone.Screen);
                Phone.Do("tap " + level);
                Assert.Equal("/GameLogic;component/Pages/MenuPage.xaml", Phone.Page);
                Phone.Do("tap Start");
                Assert.Equal(size * size, Bubbles.Count);
                var board = PhoneHost.Bounds((Grid)((PlayGround)PhoneHost.Find("_playground")).Content);
                // The board is 480 by 480 at every level, so bubble size shrinks as the grid
                // grows.
                Assert.Equal((480d, 480d), (board.Width, board.Height));
                Assert.All(Bubbles, b => Assert.Equal(PhoneHost.Bounds(b).Width, PhoneHost.Bounds(b).Height, 6));
                Assert.Equal(size - 1, Bubbles.Max(Grid.GetColumn));
                Assert.Equal(size - 1, Bubbles.Max(Grid.GetRow));
            }
        }

        [Fact]
        public void B1_a_pair_scores_4_the_rest_fall_and_shift_right_and_a_lone_bubble_stays()
        {
            var board = StartEasy("BRYGO", "YGOBR", "OBRYG", "RYGOB", "ROBRB");
            // The red at (2,2) has blue, yellow, orange and green neighbours. As a lone bubble,
            // tapping it removes nothing, plays nothing and scores nothing.
            Assert.Equal("", Tap(board[2][2]));
            Assert.Equal(25, Bubbles.Count);
            Assert.Equal("0", Phone.Text("_scoresText"));

            // The blues at (4,4) and (4,3) form a pair: two bubbles score 2² = 4, leaving 23.
            Assert.Equal("sound: bubblepop.wma", Tap(board[4][4]));
            Assert.Equal(23, Bubbles.Count);
            Assert.Null(board[4][4].Parent);
            Assert.Null(board[3][4].Parent);
            Assert.Equal("4", Phone.Text("_scoresText"));
            // Column 4 falls by two; rows 0 and 1, now short of a bubble on the right, shift right.
            Assert.Same(board[0][4], At(4, 2));
            Assert.Same(board[2][4], At(4, 4));
            Assert.Same(board[0][3], At(4, 0));
            Assert.Same(board[0][0], At(1, 0));
            Assert.Null(At(0, 0));
            Assert.Same(board[2][0], At(0, 2));
            // The reds at (0,3) and (0,4) are still a group, so the game goes on.
            Assert.Equal("/GameLogic;component/Pages/GamePage.xaml", Phone.Page);
        }

        [Fact]
        public void Group_is_every_connected_bubble_of_the_colour_and_scores_its_square()
        {
            // Six reds wind from (2,2) down to (2,4), left to (0,4) and up to (0,3), round the yellow at (1,3).
            var board = StartEasy("BRYGO", "YGOBR", "OBRYG", "RYROB", "RRRGY");
            // The six reds score 6² = 36, leaving 19. The yellow above the removed (1,4) falls
            // into that cell.
            Tap(board[2][2]);
            Assert.Equal("36", Phone.Text("_scoresText"));
            Assert.Equal(19, Bubbles.Count);
            Assert.Same(board[3][1], At(1, 4));
        }

        [Fact]
        public void B2_the_game_ends_on_the_highscore_page_when_no_group_is_left()
        {
            var board = StartEasy("BRYGG", "YGOBR", "OBRYG", "RYGOB", "GOBRY");
            // Removing the green pair at (3,0) and (4,0) scores 4 and leaves no same-coloured
            // neighbours, so the game ends with rank 1.
            Tap(board[0][3]);
            Assert.Equal("/GameLogic;component/Pages/HighscorePage.xaml", Phone.Page);
            Assert.Equal("1", Phone.Text("_rankTextBlock"));
            Assert.Equal(4, GameLogic.Controls.GameContainer.LastPoints);
        }
    }
}
