/*
 * Exercises the shared game framework: the game frame with its timer, score and lives, the game
 * loop with its collision events, and behaviours attached through Interaction.GetBehaviors. Some
 * tests navigate TestUi's pages with taps. Others build a Canvas in code, attach a GameLoop and
 * behaviours, add it to LayoutRoot, start the loop and advance it with TestUiTests.Frames.
 * Stepping frame by frame lets positions be compared exactly. Mover fetches the single
 * MovingCollidableBehavior on a named element to read its velocity and position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Windows.Media;
using System.Windows.Shapes;
using GameLogic.Controls;
using GameLogic.Dev;
using GameLogic.Logic;
using PhoneStandIn;
using Xunit;

namespace Games.Tests
{
    /// <summary>GameLogic's frame, loop and behaviours, driven through the 014 test bench.</summary>
    public class GameLogicTests
    {
        /// <summary>
        /// The cast throws if LayoutRoot is not a Panel. Tests add their code-built trees here so
        /// that they join the running page.
        /// </summary>
        static Panel Root => (Panel)PhoneHost.Find("LayoutRoot");
        static MovingCollidableBehavior Mover(string name) => Interaction.GetBehaviors(PhoneHost.Find(name)).OfType<MovingCollidableBehavior>().Single();

        [Fact]
        public void G2_frame_shows_timer_score_and_lives_and_the_countdown_at_0_ends_the_game()
        {
            Phone.Start<TestUi.App>();
            Phone.Do("tap TestGameContainer", "tap Start");
            Assert.Contains("#_timer", Phone.Screen);
            Assert.Contains("#_scores", Phone.Screen);
            Assert.Contains("#_lives", Phone.Screen);
            // Within 1.3 seconds the frame's countdown must reach 0 and navigate to the highscore
            // page.
            Phone.Do("wait 1.3");
            Assert.Equal("/GameLogic;component/Pages/HighscorePage.xaml", Phone.Page);
        }

        [Fact]
        public void G2_score_defeat_fires_once_the_score_falls_to_the_defeat_value()
        {
            Phone.Start<TestUi.App>();
            Phone.Do("tap TestScoreControl");
            var score = (ScoreControl)PhoneHost.Find("_scoreControl");
            score.IsDefeatCondition = true;
            score.StartValue = 10;
            // With a start value of 10, three takes of 3 leave 1 and raise no defeat. The fourth
            // brings the score to -2, and Defeat is reported.
            Assert.DoesNotContain("message: Defeat", Phone.Do("tap Reset", "tap -3", "tap -3", "tap -3"));
            Assert.Contains("message: Defeat", Phone.Do("tap -3"));
        }

        [Fact]
        public void G3_a_game_started_after_leaving_one_with_back_ends_once()
        {
            Phone.Start<TestUi.App>();
            Phone.Do("tap TestGameContainer", "tap Start", "back", "tap Start");
            // Leaving with back and starting again must leave only one running game: exactly one
            // highscore navigation within 1.5 seconds.
            Assert.Single(Regex.Matches(Phone.Do("wait 1.5"), "page: .*HighscorePage"));
        }

        [Fact]
        public void G5_app_bar_pause_play_and_cancel_reach_the_game()
        {
            Phone.Start<TestUi.App>();
            Phone.Do("tap TestGameContainer", "tap Start", "tap pause");
            Assert.StartsWith("Game paused.", Phone.Text("_status"));
            Phone.Do("tap play");
            Assert.StartsWith("Game started.", Phone.Text("_status"));
            Phone.Do("tap cancel");
            Assert.StartsWith("Game stopped.", Phone.Text("_status"));
        }

        [Fact]
        public void G7_T9_wall_normal_bounce_reflection_clamp_none_and_reset_to_start()
        {
            Phone.Start<TestUi.App>();
            Phone.Do("tap Logic", "tap CollisionTypeTest", "tap Start");
            var normals = new List<Vector2D>();
            // Subscribes before any frame runs, so the normals of _clamp's first collisions are
            // caught. e.CollisionInformation lists each contact with its Normal.
            new GameLoopFinder(PhoneHost.Find("_clamp")).GameLoop.Collision += (s, e) =>
                normals.AddRange(e.CollisionInformation.Where(c => c.CollidingElement.Name == "_clamp").Select(c => c.Normal));
            TestUiTests.Frames(8);

            // The first normal points straight up, (0, -1), within 0.05 on X and 0.01 on Y.
            Assert.InRange(normals[0].Y, -1, -0.99);
            Assert.InRange(normals[0].X, -0.05, 0.05);
            var clamp = Mover("_clamp");
            // All three movers go up at -10. After the wall, _clamp has stopped at Y 30, _bounce
            // goes down at almost 10, and _none keeps -10.
            Assert.Equal((0d, 0d, 30d), (clamp.Velocity.X, clamp.Velocity.Y, clamp.Y));
            var bounce = Mover("_bounce");
            Assert.InRange(bounce.Velocity.Y, 9.9, 10);
            Assert.Equal(-10, Mover("_none").Velocity.Y, 6);

            // Cancel puts each mover back at its start position and gives _bounce back its start
            // velocity of -10.
            Phone.Do("tap cancel");
            Assert.Equal((60d, 60d), (clamp.X, clamp.Y));
            Assert.Equal((160d, 60d), (bounce.X, bounce.Y));
            Assert.Equal(-10, bounce.Velocity.Y, 6);
            Assert.Equal((260d, 60d), (Mover("_none").X, Mover("_none").Y));
        }

        [Fact]
        public void G7_movers_attached_in_a_tree_built_in_code_and_one_started_later_move()
        {
            Phone.Start<TestUi.App>();
            var canvas = new Canvas { Width = 480, Height = 400 };
            var loop = new GameLoop();
            Interaction.GetBehaviors(canvas).Add(loop);
            // Local helper: adds a 20x20 rectangle at the given top to the panel. Its mover has
            // speed 10 and starts on its own only when autoStart is set.
            MovingCollidableBehavior Add(Panel panel, double top, bool autoStart)
            {
                var box = new Rectangle { Width = 20, Height = 20 };
                Canvas.SetTop(box, top);
                panel.Children.Add(box);
                var mover = new MovingCollidableBehavior { Speed = 10, AutoStart = autoStart };
                Interaction.GetBehaviors(box).Add(mover);
                return mover;
            }
            // On the canvas already; in a grid that joins the canvas later; started later.
            var onCanvas = Add(canvas, 0, true);
            var grid = new Grid();
            var inGrid = Add(grid, 0, true);
            Canvas.SetTop(grid, 100);
            // The grid joins the canvas only after its child's mover was attached. This covers a
            // mover whose tree is completed later.
            canvas.Children.Add(grid);
            var later = Add(canvas, 200, false);
            Root.Children.Add(canvas);
            loop.StartGameLoop();

            TestUiTests.Frames(3);
            // Three frames at speed 10 move each started mover 30 pixels on X. The one not started
            // stays at 0.
            Assert.Equal((30d, 30d, 0d), (onCanvas.X, inGrid.X, later.X));
            later.StartMoving();
            TestUiTests.Frames(3);
            // Once started, it too moves 10 per frame.
            Assert.Equal(30, later.X);
        }

        /// <summary>
        /// Records whether OnGameContainerInitialized ran.
        /// </summary>
        class ContainerProbe : GameContainerBehavior<FrameworkElement>
        {
            public bool Initialized;
            protected override void OnGameContainerInitialized() { Initialized = true; }
        }

        [Fact]
        public void G7_a_container_behavior_whose_container_is_found_at_once_is_initialized()
        {
            Phone.Start<TestUi.App>();
            var container = new GameContainer();
            // The container already has a parent when the behaviour is attached, so initialization
            // is checked straight after Add, with no frame run.
            new Grid().Children.Add(container);
            var probe = new ContainerProbe();
            Interaction.GetBehaviors(container).Add(probe);
            Assert.True(probe.Initialized);
        }

        [Fact]
        public void G8_follow_object_keeps_to_the_named_element_on_its_axis()
        {
            Phone.Start<TestUi.App>();
            var canvas = new Canvas { Width = 480, Height = 400 };
            var loop = new GameLoop();
            Interaction.GetBehaviors(canvas).Add(loop);
            var target = new Rectangle { Name = "_target", Width = 40, Height = 40 };
            var follower = new Rectangle { Width = 100, Height = 20 };
            Canvas.SetLeft(target, 300);
            Canvas.SetTop(follower, 350);
            canvas.Children.Add(target);
            canvas.Children.Add(follower);
            Interaction.GetBehaviors(follower).Add(new FollowObjectBehavior { FollowObject = "_target", FollowPosition = FollowObjectBehavior.PositionOptions.X });
            Root.Children.Add(canvas);
            loop.StartGameLoop();

            TestUiTests.Frames(1);
            // The follower is centred on the target: 300 + 40/2 - 100/2 = 270. Top stays 350
            // because only X is followed.
            Assert.Equal((270d, 350d), (Canvas.GetLeft(follower), Canvas.GetTop(follower)));
            Canvas.SetLeft(target, 0);
            TestUiTests.Frames(1);
            // Centring would give 0 + 20 - 50 = -30. The expected 0 shows the position is held
            // from going below 0.
            Assert.Equal(0, Canvas.GetLeft(follower));
        }

        [Fact]
        public void G9_a_release_on_the_element_after_a_press_beside_it_moves_nothing()
        {
            Phone.Start<TestUi.App>();
            var canvas = new Canvas { Width = 480, Height = 400, Background = new SolidColorBrush(Colors.Black) };
            var box = new Rectangle { Width = 40, Height = 40, Fill = new SolidColorBrush(Colors.Red) };
            Canvas.SetLeft(box, 200);
            Canvas.SetTop(box, 200);
            canvas.Children.Add(box);
            Interaction.GetBehaviors(box).Add(new MoveObjectOnPathBehavior());
            Root.Children.Add(canvas);
            var at = PhoneHost.Bounds(box);

            // Presses 100 pixels left of the box and releases 20 right and 20 down from its
            // corner, inside the 40x40 box. Invariant formatting keeps the decimal point. No error
            // line may appear, and the box must not move.
            var lines = Phone.Do(FormattableString.Invariant($"down {at.X - 100} {at.Y}"), FormattableString.Invariant($"up {at.X + 20} {at.Y + 20}"), "wait 0.1");
            Assert.DoesNotContain("error:", lines);
            Assert.Equal(at, PhoneHost.Bounds(box));
        }

        [Fact]
        public void G10_accelerometer_helper_shows_readings_relative_to_the_first_and_sums_them()
        {
            Phone.Start<TestUi.App>();
            var helper = new AccelerometerHelper { IsSensorEnabled = true };
            Root.Children.Add(helper);
            // X and Y are shown relative to the first reading: 0.75 - 0.25 = 0.5 and 0.5 - 0 =
            // 0.5. Z is -1 - -1 = 0.
            Phone.Do("tilt 0.25 0 -1", "tilt 0.5 0.25 -1", "tilt 0.75 0.5 -1");
            Assert.Equal((0.5, 0.5, 0d), (helper.X, helper.Y, helper.Z));
            // The sums add the relative readings. On X, 0 + 0.25 + 0.5 = 0.75, and Y gives the
            // same.
            Assert.Equal((0.75, 0.75, 0d), (helper.XSum, helper.YSum, helper.ZSum));
            Assert.Contains("\"0.75\"", Phone.Screen);
        }

        [Fact]
        public void G11_playgrounds_and_animating_frame_get_their_default_style()
        {
            Phone.Start<TestUi.App>();
            // Two Playground types from different namespaces plus AnimatingFrame. A non-null
            // Template after they join the tree shows that the default style was applied.
            var controls = new Control[] { new GameLogic.Controls.Playground(), new GameLogic.Tests.Playground(), new AnimatingFrame() };
            foreach (var c in controls) Root.Children.Add(c);
            Assert.All(controls, c => Assert.NotNull(c.Template));
        }
    }
}
