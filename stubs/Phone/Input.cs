// Stand-in for Silverlight's input events and the phone's device APIs (XNA touch and sound,
// accelerometer, launchers, ads, settings). Device-like calls print a line instead of acting.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace System.Windows.Input
{
    public class MouseEventArgs : RoutedEventArgs
    {
        readonly Point position;
        public bool Handled { get; set; }
        public MouseEventArgs(Point p) { position = p; }
        public Point GetPosition(UIElement relativeTo)
        {
            if (relativeTo == null) return position;
            var m = relativeTo.ToRoot(); m.Invert();
            return m.Transform(position);
        }
    }

    public class MouseButtonEventArgs : MouseEventArgs { public MouseButtonEventArgs(Point p) : base(p) { } }
    public delegate void MouseEventHandler(object sender, MouseEventArgs e);
    public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);

    public enum Key
    {
        None, Back, Tab, Enter, Shift, Ctrl, Alt, CapsLock, Escape, Space, PageUp, PageDown, End, Home, Left, Up, Right, Down, Insert, Delete,
        D0, D1, D2, D3, D4, D5, D6, D7, D8, D9, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        NumPad0, NumPad1, NumPad2, NumPad3, NumPad4, NumPad5, NumPad6, NumPad7, NumPad8, NumPad9, Multiply, Add, Subtract, Decimal, Divide, Unknown
    }

    public class KeyEventArgs : RoutedEventArgs
    {
        public Key Key { get; }
        public bool Handled { get; set; }
        public KeyEventArgs(Key key) { Key = key; }
    }
    public delegate void KeyEventHandler(object sender, KeyEventArgs e);


    public class InputScope { }

    public class ManipulationStartedEventArgs : RoutedEventArgs { public bool Handled { get; set; } }

    public class ManipulationCompletedEventArgs : RoutedEventArgs { public bool Handled { get; set; } }
}

namespace System.Windows.Documents
{
    public abstract class Inline : DependencyObject { }
}

namespace System.IO.IsolatedStorage
{
    /// <summary>Application settings kept in a file of the app's isolated storage.</summary>
    public sealed class IsolatedStorageSettings : Dictionary<string, object>
    {
        const string File = "__ApplicationSettings";
        static IsolatedStorageSettings current;
        public static IsolatedStorageSettings ApplicationSettings => current ??= Load();

        internal static void Reset() => current = null;
        // The phone saves the settings when the app closes.
        internal static void SaveLoaded() => current?.Save();

        public bool Contains(string key) => ContainsKey(key);

        static IsolatedStorageSettings Load()
        {
            var s = new IsolatedStorageSettings();
            using var store = IsolatedStorageFile.GetUserStoreForApplication();
            if (!store.FileExists(File)) return s;
            using var reader = new StreamReader(store.OpenFile(File, FileMode.Open));
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                var parts = line.Split('\t');
                if (parts.Length != 3) continue;
                var type = Type.GetType(parts[1]);
                if (type != null) s[parts[0]] = Convert.ChangeType(Uri.UnescapeDataString(parts[2]), type, CultureInfo.InvariantCulture);
            }
            return s;
        }

        /// <summary>
        /// Only values that implement IConvertible are written, so any other value is gone after
        /// the next load; the phone's settings serialize every value with the
        /// DataContractSerializer.
        /// </summary>
        public void Save()
        {
            using var store = IsolatedStorageFile.GetUserStoreForApplication();
            using var writer = new StreamWriter(store.OpenFile(File, FileMode.Create));
            foreach (var kv in this)
                if (kv.Value is IConvertible c)
                    writer.WriteLine(kv.Key + "\t" + kv.Value.GetType().FullName + "\t" + Uri.EscapeDataString(c.ToString(CultureInfo.InvariantCulture)));
        }
    }
}

namespace Microsoft.Phone.Tasks
{
    public enum MarketplaceContentType { Applications = 1, Music = 2 }

    public class MarketplaceReviewTask { public void Show() => PhoneStandIn.PhoneHost.Print("task: marketplace review"); }
    public class MarketplaceSearchTask
    {
        public MarketplaceContentType ContentType { get; set; }
        public string SearchTerms { get; set; }
        public void Show() => PhoneStandIn.PhoneHost.Print("task: marketplace search " + SearchTerms);
    }
    public class EmailComposeTask
    {
        public string To { get; set; }
        public string Cc { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public void Show() => PhoneStandIn.PhoneHost.Print("task: e-mail to " + To + " \"" + Subject + "\"");
    }
}

namespace Microsoft.Devices.Sensors
{
    public class AccelerometerReadingEventArgs : EventArgs
    {
        public double X { get; internal set; }
        public double Y { get; internal set; }
        public double Z { get; internal set; }
        public DateTimeOffset Timestamp { get; internal set; }
    }

    /// <summary>Reads what the host's `tilt x y z` line gives.</summary>
    public class Accelerometer : IDisposable
    {
        internal static readonly List<Accelerometer> started = new List<Accelerometer>();
        public event EventHandler<AccelerometerReadingEventArgs> ReadingChanged;
        public void Start() { if (!started.Contains(this)) started.Add(this); }
        public void Stop() => started.Remove(this);
        public void Dispose() => Stop();
        internal static void Feed(double x, double y, double z)
        {
            var e = new AccelerometerReadingEventArgs { X = x, Y = y, Z = z, Timestamp = DateTimeOffset.Now };
            foreach (var a in started.ToList()) a.ReadingChanged?.Invoke(a, e);
        }
    }
}

namespace Microsoft.Advertising.Mobile.UI
{
    /// <summary>Shows nothing: there is no ad service here.</summary>
    public class AdControl : Control
    {
        public string ApplicationId { get; set; }
        public string AdUnitId { get; set; }
    }
}

namespace Microsoft.Xna.Framework
{
    public struct Vector2
    {
        public float X, Y;
        public Vector2(float x, float y) { X = x; Y = y; }
        public static Vector2 Zero => new Vector2(0, 0);
        public static Vector2 UnitY => new Vector2(0, 1);
        public float Length() => (float)Math.Sqrt(X * X + Y * Y);
        public static float Dot(Vector2 a, Vector2 b) => a.X * b.X + a.Y * b.Y;
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.X + b.X, a.Y + b.Y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.X - b.X, a.Y - b.Y);
        public static Vector2 operator -(Vector2 a) => new Vector2(-a.X, -a.Y);
        public static Vector2 operator *(Vector2 a, float f) => new Vector2(a.X * f, a.Y * f);
        public static Vector2 operator *(float f, Vector2 a) => a * f;
        public static Vector2 operator /(Vector2 a, float f) => new Vector2(a.X / f, a.Y / f);
        public static bool operator ==(Vector2 a, Vector2 b) => a.X == b.X && a.Y == b.Y;
        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
        public override bool Equals(object o) => o is Vector2 v && v == this;
        public override int GetHashCode() => X.GetHashCode() ^ Y.GetHashCode();
        public override string ToString() => $"{{X:{X} Y:{Y}}}";
    }

    /// <summary>
    /// Empty here; in XNA this call dispatches the framework's queued messages, which Silverlight
    /// apps call each frame for XNA audio to work.
    /// </summary>
    public static class FrameworkDispatcher { public static void Update() { } }
}

namespace Microsoft.Xna.Framework.Audio
{
    /// <summary>Plays nothing: Play prints `sound: name`.</summary>
    public class SoundEffect : IDisposable
    {
        public string Name { get; set; }
        /// <summary>
        /// The stream is never read, so any stream gives a sound, named after the host's last
        /// resource or else the file name; XNA decodes wave data from the stream.
        /// </summary>
        public static SoundEffect FromStream(Stream stream)
        {
            var name = (stream as FileStream)?.Name is string f ? Path.GetFileName(f) : "sound";
            return new SoundEffect { Name = PhoneStandIn.PhoneHost.LastResourceName ?? name };
        }
        public bool Play() { PhoneStandIn.PhoneHost.Print("sound: " + Name); return true; }
        public void Dispose() { }
    }
}

namespace Microsoft.Xna.Framework.Input.Touch
{
    public enum TouchLocationState { Invalid, Released, Pressed, Moved }

    public struct TouchLocation
    {
        public int Id { get; internal set; }
        public Vector2 Position { get; internal set; }
        public TouchLocationState State { get; internal set; }
    }

    public class TouchCollection : List<TouchLocation> { }

    /// <summary>Sees the same finger as the mouse events: the host's down/move/up lines.</summary>
    public static class TouchPanel
    {
        internal static TouchLocation? current;

        /// <summary>
        /// Reports at most one touch, always with Id 1, and a Pressed touch turns into Moved at the
        /// same position once it has been read; XNA's panel reports every finger on the screen.
        /// </summary>
        public static TouchCollection GetState()
        {
            var c = new TouchCollection();
            if (current is TouchLocation t)
            {
                c.Add(t);
                if (t.State == TouchLocationState.Released) current = null;
                else if (t.State == TouchLocationState.Pressed) current = new TouchLocation { Id = t.Id, Position = t.Position, State = TouchLocationState.Moved };
            }
            return c;
        }

        internal static void Feed(System.Windows.Point p, TouchLocationState state)
            => current = new TouchLocation { Id = 1, Position = new Vector2((float)p.X, (float)p.Y), State = state };
    }
}
