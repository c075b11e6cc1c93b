using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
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

        /// <summary>Runs frames until the condition holds or the seconds are up.</summary>
        public static void Until(Func<bool> done, double seconds)
        {
            for (int i = 0; i < seconds * 20 && !done(); i++) Do("wait 0.05");
            Assert.True(done());
        }

        public static string Text(string name) => PhoneHost.Find(name)?.GetType().GetProperty("Text")?.GetValue(PhoneHost.Find(name)) as string;
    }
}
