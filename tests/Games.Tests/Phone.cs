using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using GameLogic.Logic;
using PhoneStandIn;
using Xunit;

namespace Games.Tests
{
    /// <summary>Drives an app through the phone stand-in as a user would.</summary>
    static class Phone
    {
        public static void Start<TApp>(bool clean = true)
        {
            PhoneHost.Echo = null;
            PhoneHost.Launch(typeof(TApp));
            if (clean) { PhoneHost.ClearStorage(); PhoneHost.Launch(typeof(TApp)); }
        }

        public static string Do(params string[] lines) => string.Join("\n", lines.SelectMany(PhoneHost.Do));
        public static string Screen => PhoneHost.Screen();
        public static string Page => PhoneHost.Frame.CurrentSource.OriginalString;
        /// <summary>Where the named element is on the screen.</summary>
        public static Rect At(string name) => PhoneHost.Bounds(PhoneHost.Find(name));

        /// <summary>Runs frames until the condition holds or seconds x 60 frames have run.</summary>
        public static void Until(Func<bool> done, double seconds)
        {
            for (int i = 0; i < seconds * 20 && !done(); i++) Do("wait 0.05");
            Assert.True(done());
        }

        /// <summary>Drags the named element from its centre by (dx, dy) in five moves.</summary>
        public static void Drag(string name, double dx, double dy)
        {
            var r = At(name);
            double x = r.X + r.Width / 2, y = r.Y + r.Height / 2;
            var lines = new List<string> { FormattableString.Invariant($"down {x} {y}") };
            for (int i = 1; i <= 5; i++) lines.Add(FormattableString.Invariant($"move {x + dx * i / 5} {y + dy * i / 5}"));
            lines.Add(FormattableString.Invariant($"up {x + dx} {y + dy}"));
            Do(lines.ToArray());
        }

        /// <summary>Where moving elements hit the named element from now on, on the screen.</summary>
        public static List<Rect> Hits(string name)
        {
            var hits = new List<Rect>();
            var loop = new GameLoopFinder(PhoneHost.Find(name)).GameLoop;
            loop.Collision += (s, e) =>
            {
                var root = PhoneHost.Bounds(loop.RootElement);
                hits.AddRange(e.CollisionInformation.Where(c => c.HitElement.Name == name)
                    .Select(c => new Rect(c.CollisionRect.X + root.X, c.CollisionRect.Y + root.Y, c.CollisionRect.Width, c.CollisionRect.Height)));
            };
            return hits;
        }

        /// <summary>The first hit lies inside the rectangle where the piece is drawn.</summary>
        public static void AssertHitInside(List<Rect> hits, Rect drawn)
        {
            Assert.NotEmpty(hits);
            var hit = hits[0];
            Assert.True(hit.X >= drawn.X && hit.Y >= drawn.Y && hit.Right <= drawn.Right && hit.Bottom <= drawn.Bottom, hit + " is outside " + drawn);
        }

        /// <summary>The game fills the 480x800 frame, its bottom wall is on the screen, and the status row lies over it with its texts apart.</summary>
        public static void AssertFrame(string bottom)
        {
            Assert.Equal(new Rect(0, 0, 480, 800), At("_gameContent"));
            Assert.InRange(At(bottom).Y, 0, 800);
            Assert.InRange(At(bottom).Bottom, 0, 800);
            Assert.Equal(0, At("_livesText").Y);
            Assert.True(At("_livesText").X > At("_scoresText").Right);
        }

        public static string Text(string name) => PhoneHost.Find(name)?.GetType().GetProperty("Text")?.GetValue(PhoneHost.Find(name)) as string;
    }
}
