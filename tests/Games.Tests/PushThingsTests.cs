/*
 * Checks the physics pushing game: level navigation, gem matching after a drag, panning of the
 * game canvas, and the rule for gems in contact. UI tests launch Push_Things_Free.App and drive it
 * with taps and strokes. The ConGemTest theory calls GameController's non-public ConGemTest method
 * through reflection, with two PhysicsSprite gems built by Gem. It then reads the non-public
 * conGemMatch counter.
 */
using System;
using System.Reflection;
using System.Windows.Controls;
using FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using PhoneStandIn;
using Push_Things__WP7_;
using Spritehand.FarseerHelper;
using Xunit;

namespace Games.Tests
{
    public class PushThingsTests
    {
        /// <summary>
        /// The level page's cnvGame canvas, whose Left and Top hold the pan offset.
        /// </summary>
        static Canvas GameCanvas => (Canvas)PhoneHost.Page.FindName("cnvGame");

        static double Left(string name) => Canvas.GetLeft(PhoneHost.Find(name));

        [Fact]
        public void P1_menu_leads_to_the_level_selection()
        {
            Phone.Start<Push_Things_Free.App>();
            Phone.Do("tap Play");
            Assert.Equal("/GamePage.xaml", Phone.Page);
        }

        [Theory]
        [InlineData("but2", "/level2.xaml")]
        [InlineData("but5", "/level5.xaml")]
        [InlineData("but7", "/level7.xaml")]
        [InlineData("but14", "/sl2.xaml")]
        public void P2_P3_P4_level_opens_and_pushing_the_gems_together_matches(string button, string page)
        {
            Phone.Start<Push_Things_Free.App>();
            // Each button opens its own level page. The 0.1-second wait lets it load before the
            // page is compared.
            Phone.Do("tap Play", "tap " + button, "wait 0.1");
            Assert.Equal(page, Phone.Page);
            Assert.Null(PhoneHost.Find("txtMatch"));
            double pod = Left("pod"), gem = Left("conGem1");

            // A stroke from (70, 410) to (300, 410), held for 1.5 seconds, must push the pod over
            // 100 pixels right, carry the gem along and bring up txtMatch.
            Phone.Do("down 70 410", "move 300 410", "wait 1.5", "up 300 410");

            Assert.True(Left("pod") > pod + 100);
            Assert.True(Left("conGem1") > gem);
            Assert.NotNull(PhoneHost.Find("txtMatch"));

            // After the drag, a stroke away from the pod leaves it on the floor.
            Phone.Do("down 300 100", "move 350 100", "wait 1", "up 350 100");
            Assert.True(Canvas.GetTop(PhoneHost.Find("pod")) > 300);
        }

        [Fact]
        public void P5_ads_stand_in_place_and_show_nothing()
        {
            Phone.Start<Push_Things_Free.App>();
            Phone.Do("tap Play", "tap but2");
            Assert.Contains("AdControl #topAd", Phone.Screen);
            Assert.Contains("AdControl #botAd", Phone.Screen);
        }

        [Fact]
        public void Canvas_pans_near_the_left_and_top_edges_but_never_past_them()
        {
            Phone.Start<Push_Things_Free.App>();
            Phone.Do("tap Play", "tap but2");
            // Starts panned 15 pixels on both axes. Pointer moves around (300, 150) leave Top
            // unchanged.
            Canvas.SetLeft(GameCanvas, -15);
            Canvas.SetTop(GameCanvas, -15);
            Phone.Do("move 300 150", "move 300 150");
            Assert.Equal(-15.0, Canvas.GetTop(GameCanvas));

            Phone.Do("move 300 240", "move 100 50");
            // Moving to (100, 50) pans both axes by 10 toward the edge, from -15 to -5. Repeating
            // that move and then moving away leaves -5.
            Assert.Equal((-5.0, -5.0), (Canvas.GetLeft(GameCanvas), Canvas.GetTop(GameCanvas)));
            Phone.Do("move 100 50", "move 300 420");
            Assert.Equal((-5.0, -5.0), (Canvas.GetLeft(GameCanvas), Canvas.GetTop(GameCanvas)));
        }

        /// <summary>
        /// Builds a Body by writing its non-public Position, Width and Height fields. It then wraps
        /// the Body in a PhysicsSprite named "conGem" through the non-public constructor.
        /// </summary>
        static PhysicsSprite Gem(float x, float y, float w, float h)
        {
            var body = new Body();
            foreach (var (field, value) in new (string, object)[] { ("Position", new Vector2(x, y)), ("Width", w), ("Height", h) })
                typeof(Body).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(body, value);
            return (PhysicsSprite)Activator.CreateInstance(typeof(PhysicsSprite), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { "conGem", body }, null);
        }

        [Theory]
        [InlineData(20, 20, 80, 100, 20, 20, 1)]   // gem2 against gem1's left side
        [InlineData(20, 20, 120, 100, 20, 20, 1)]  // against its right side
        [InlineData(80, 20, 100, 80, 80, 20, 1)]   // on its top
        [InlineData(80, 20, 100, 70, 80, 20, 0)]   // 10 px above it
        [InlineData(20, 20, 100, 150, 20, 80, 1)]  // below it
        [InlineData(20, 20, 140, 150, 20, 80, 0)]  // below and off to the side
        public void ConGemTest_counts_a_gem_lying_against_a_side(float w1, float h1, float x2, float y2, float w2, float h2, int count)
        {
            // Gem1 sits at (100, 100) with the given size, and each row places gem2 against it or
            // apart from it. A new controller per row means the counter reflects this one call.
            var controller = new GameController();
            typeof(GameController).GetMethod("ConGemTest", BindingFlags.NonPublic | BindingFlags.Instance, new[] { typeof(PhysicsSprite), typeof(PhysicsSprite) })
                .Invoke(controller, new object[] { Gem(100, 100, w1, h1), Gem(x2, y2, w2, h2) });
            Assert.Equal(count, (int)typeof(GameController).GetField("conGemMatch", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(controller));
        }
    }
}
