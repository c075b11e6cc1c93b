using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Windows.Shapes;
using GameLogic.Controls;
using GameLogic.Logic;
using PhoneStandIn;
using Xunit;

namespace Games.Tests
{
    /// <summary>GameLogic's frame, loop and behaviours, driven through the 014 test bench.</summary>
    public class GameLogicTests
    {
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
            Assert.DoesNotContain("message: Defeat", Phone.Do("tap Reset", "tap -3", "tap -3", "tap -3"));
            Assert.Contains("message: Defeat", Phone.Do("tap -3"));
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
            new GameLoopFinder(PhoneHost.Find("_clamp")).GameLoop.Collision += (s, e) =>
                normals.AddRange(e.CollisionInformation.Where(c => c.CollidingElement.Name == "_clamp").Select(c => c.Normal));
            TestUiTests.Frames(8);

            Assert.InRange(normals[0].Y, -1, -0.99);
            Assert.InRange(normals[0].X, -0.05, 0.05);
            var clamp = Mover("_clamp");
            Assert.Equal((0d, 0d, 30d), (clamp.Velocity.X, clamp.Velocity.Y, clamp.Y));
            var bounce = Mover("_bounce");
            Assert.InRange(bounce.Velocity.Y, 9.9, 10);
            Assert.Equal(-10, Mover("_none").Velocity.Y, 6);

            Phone.Do("tap cancel");
            Assert.Equal((60d, 60d), (clamp.X, clamp.Y));
            Assert.Equal((160d, 60d), (bounce.X, bounce.Y));
            Assert.Equal(-10, bounce.Velocity.Y, 6);
            Assert.Equal((260d, 60d), (Mover("_none").X, Mover("_none").Y));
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
            Assert.Equal((230d, 350d), (Canvas.GetLeft(follower), Canvas.GetTop(follower)));
            Canvas.SetLeft(target, 0);
            TestUiTests.Frames(1);
            Assert.Equal(0, Canvas.GetLeft(follower));
        }

        [Fact]
        public void G10_accelerometer_helper_shows_readings_relative_to_the_first_and_sums_them()
        {
            Phone.Start<TestUi.App>();
            var helper = new AccelerometerHelper { IsSensorEnabled = true };
            Root.Children.Add(helper);
            Phone.Do("tilt 0.25 0 -1", "tilt 0.5 0.25 -1", "tilt 0.75 0.5 -1");
            Assert.Equal((0.5, 0.5, 0d), (helper.X, helper.Y, helper.Z));
            Assert.Equal((0.75, 0.75, 0d), (helper.XSum, helper.YSum, helper.ZSum));
            Assert.Contains("\"0.75\"", Phone.Screen);
        }

        [Fact]
        public void G11_playgrounds_and_animating_frame_get_their_default_style()
        {
            Phone.Start<TestUi.App>();
            var controls = new Control[] { new GameLogic.Controls.Playground(), new GameLogic.Tests.Playground(), new AnimatingFrame() };
            foreach (var c in controls) Root.Children.Add(c);
            Assert.All(controls, c => Assert.NotNull(c.Template));
        }
    }
}
