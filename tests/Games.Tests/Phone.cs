using System;
using System.Collections.Generic;
using System.Linq;
using PhoneStandIn;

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
        public static string Text(string name) => PhoneHost.Find(name)?.GetType().GetProperty("Text")?.GetValue(PhoneHost.Find(name)) as string;
    }
}
