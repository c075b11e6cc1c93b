// Stand-in for Silverlight's System.Windows core: dependency properties, threading, basic values.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Threading;

namespace System.Windows
{
    /// <summary>
    /// Dependency properties go into one shared list and are found by a static field named after
    /// them or by name and owner type. Each DependencyObject keeps its own values in a dictionary;
    /// for a property marked Inherits it walks InheritanceParent before using the metadata default.
    /// SetValue converts the value through XamlValues, stores it, and, when the value changed,
    /// raises OnPropertyChanged and then the metadata callback. Queued dispatcher work and due
    /// timer ticks run only when RunQueued and RunDue are called, each through PhoneHost.Guard.
    /// </summary>
    public delegate void PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e);

    public class PropertyMetadata
    {
        public object DefaultValue { get; }
        public PropertyChangedCallback PropertyChangedCallback { get; }
        public PropertyMetadata(object defaultValue) : this(defaultValue, null) { }
        public PropertyMetadata(PropertyChangedCallback callback) : this(null, callback) { }
        public PropertyMetadata(object defaultValue, PropertyChangedCallback callback) { DefaultValue = defaultValue; PropertyChangedCallback = callback; }
    }

    public class DependencyPropertyChangedEventArgs : EventArgs
    {
        public DependencyProperty Property { get; }
        public object OldValue { get; }
        public object NewValue { get; }
        public DependencyPropertyChangedEventArgs(DependencyProperty p, object o, object n) { Property = p; OldValue = o; NewValue = n; }
    }

    public sealed class DependencyProperty
    {
        static readonly List<DependencyProperty> all = new List<DependencyProperty>();
        public string Name { get; }
        public Type PropertyType { get; }
        public Type OwnerType { get; }
        public bool IsAttached { get; }
        internal bool Inherits;
        internal PropertyMetadata Metadata;

        DependencyProperty(string name, Type type, Type owner, PropertyMetadata meta, bool attached)
        {
            Name = name; PropertyType = type; OwnerType = owner; Metadata = meta; IsAttached = attached;
            lock (all) all.Add(this);
        }

        public static DependencyProperty Register(string name, Type propertyType, Type ownerType, PropertyMetadata typeMetadata)
            => new DependencyProperty(name, propertyType, ownerType, typeMetadata, false);

        public static DependencyProperty RegisterAttached(string name, Type propertyType, Type ownerType, PropertyMetadata defaultMetadata)
            => new DependencyProperty(name, propertyType, ownerType, defaultMetadata, true);

        internal object DefaultValue
        {
            get
            {
                var d = Metadata?.DefaultValue;
                if (d == null && PropertyType.IsValueType) return Activator.CreateInstance(PropertyType);
                return d;
            }
        }

        /// <summary>Finds the property a XAML name or property path means on the given type.</summary>
        internal static DependencyProperty Find(Type type, string name)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var f = t.GetField(name + "Property", BindingFlags.Public | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy);
                if (f != null && f.GetValue(null) is DependencyProperty dp) return dp;
            }
            lock (all) return all.FirstOrDefault(p => p.Name == name && p.OwnerType.IsAssignableFrom(type));
        }

        public override string ToString() => OwnerType.Name + "." + Name;
    }

    public abstract class DependencyObject
    {
        internal readonly Dictionary<DependencyProperty, object> values = new Dictionary<DependencyProperty, object>();
        public Dispatcher Dispatcher => Dispatcher.Current;

        /// <summary>Parent used for inherited values (DataContext).</summary>
        internal virtual DependencyObject InheritanceParent => null;

        public object GetValue(DependencyProperty dp)
        {
            if (values.TryGetValue(dp, out var v)) return v;
            if (dp.Inherits)
                for (var p = InheritanceParent; p != null; p = p.InheritanceParent)
                    if (p.values.TryGetValue(dp, out v)) return v;
            return dp.DefaultValue;
        }

        public void SetValue(DependencyProperty dp, object value)
        {
            var old = GetValue(dp);
            value = Xaml.XamlValues.Convert(value, dp.PropertyType);
            values[dp] = value;
            if (!Equals(old, value)) Changed(dp, old, value);
        }

        void Changed(DependencyProperty dp, object old, object value)
        {
            OnPropertyChanged(new DependencyPropertyChangedEventArgs(dp, old, value));
            dp.Metadata?.PropertyChangedCallback?.Invoke(this, new DependencyPropertyChangedEventArgs(dp, old, value));
        }

        internal virtual void OnPropertyChanged(DependencyPropertyChangedEventArgs e) { }
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);
    public class RoutedEventArgs : EventArgs
    {
        public object OriginalSource { get; internal set; }
    }

    public enum Visibility { Visible, Collapsed }
    public enum HorizontalAlignment { Left, Center, Right, Stretch }
    public enum VerticalAlignment { Top, Center, Bottom, Stretch }
    public enum TextAlignment { Center, Left, Right, Justify }
    public enum TextWrapping { NoWrap, Wrap }
    public enum GridUnitType { Auto, Pixel, Star }

    public struct Thickness
    {
        public double Left, Top, Right, Bottom;
        public Thickness(double u) { Left = Top = Right = Bottom = u; }
        public Thickness(double l, double t, double r, double b) { Left = l; Top = t; Right = r; Bottom = b; }
    }

    public struct GridLength
    {
        public double Value { get; }
        public GridUnitType GridUnitType { get; }
        public GridLength(double v) : this(v, GridUnitType.Pixel) { }
        public GridLength(double v, GridUnitType t) { Value = v; GridUnitType = t; }
        public static GridLength Auto => new GridLength(1, GridUnitType.Auto);
    }

    public struct Point
    {
        public double X { get; set; }
        public double Y { get; set; }
        public Point(double x, double y) { X = x; Y = y; }
        public override string ToString() => X + "," + Y;
        public static bool operator ==(Point a, Point b) => a.X == b.X && a.Y == b.Y;
        public static bool operator !=(Point a, Point b) => !(a == b);
        public override bool Equals(object o) => o is Point p && p == this;
        public override int GetHashCode() => X.GetHashCode() ^ Y.GetHashCode();
    }

    public struct Size
    {
        public double Width { get; set; }
        public double Height { get; set; }
        public Size(double w, double h) { Width = w; Height = h; }
    }

    public struct Rect
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public Rect(double x, double y, double w, double h) { X = x; Y = y; Width = w; Height = h; }
        public Rect(Point a, Point b) { X = Math.Min(a.X, b.X); Y = Math.Min(a.Y, b.Y); Width = Math.Abs(a.X - b.X); Height = Math.Abs(a.Y - b.Y); }
        public Rect(Point p, Size s) : this(p.X, p.Y, s.Width, s.Height) { }
        public double Left => X;
        public double Top => Y;
        public double Right => X + Width;
        public double Bottom => Y + Height;
        public static Rect Empty => new Rect { X = double.PositiveInfinity, Y = double.PositiveInfinity, Width = double.NegativeInfinity, Height = double.NegativeInfinity };
        public bool Contains(Point p) => p.X >= X && p.X <= X + Width && p.Y >= Y && p.Y <= Y + Height;
        public void Intersect(Rect r)
        {
            double l = Math.Max(Left, r.Left), t = Math.Max(Top, r.Top), rr = Math.Min(Right, r.Right), b = Math.Min(Bottom, r.Bottom);
            if (rr < l || b < t) { this = Empty; return; }
            X = l; Y = t; Width = rr - l; Height = b - t;
        }
        public override string ToString() => $"{X},{Y},{Width},{Height}";
        public static bool operator ==(Rect a, Rect b) => a.X == b.X && a.Y == b.Y && a.Width == b.Width && a.Height == b.Height;
        public static bool operator !=(Rect a, Rect b) => !(a == b);
        public override bool Equals(object o) => o is Rect r && r == this;
        public override int GetHashCode() => X.GetHashCode() ^ Y.GetHashCode();
    }

    public struct Duration
    {
        public TimeSpan TimeSpan { get; }
        public bool HasTimeSpan { get; }
        public Duration(TimeSpan t) { TimeSpan = t; HasTimeSpan = true; }
        public static Duration Automatic => new Duration();
        /// <summary>
        /// Automatic and Forever both give the default value here, so the two cannot be told apart,
        /// while Silverlight keeps them as distinct kinds of Duration.
        /// </summary>
        public static Duration Forever => new Duration();
        public static implicit operator Duration(TimeSpan t) => new Duration(t);
    }

    public enum MessageBoxButton { OK, OKCancel }
    public enum MessageBoxResult { None = 0, OK = 1, Cancel = 2, Yes = 6, No = 7 }

    /// <summary>Prints the message as a device line and answers OK.</summary>
    public static class MessageBox
    {
        public static MessageBoxResult Show(string text) => Show(text, null, MessageBoxButton.OK);
        public static MessageBoxResult Show(string text, string caption, MessageBoxButton button)
        {
            // No dialog is shown and nothing waits for the user: the answer is OK for any button
            // set, whereas Silverlight blocks and can return Cancel under OKCancel.
            PhoneStandIn.PhoneHost.Print("message: " + text);
            return MessageBoxResult.OK;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class TemplatePartAttribute : Attribute
    {
        public string Name { get; set; }
        public Type Type { get; set; }
    }

}

namespace System.ComponentModel
{
    public static class DesignerProperties
    {
        public static bool IsInDesignTool => false;
        public static bool GetIsInDesignMode(System.Windows.DependencyObject element) => false;
    }
}

namespace System.Windows.Threading
{
    /// <summary>The one UI thread: work queued here runs at the start of the next frame.</summary>
    public class Dispatcher
    {
        internal static Dispatcher Current = new Dispatcher();
        internal readonly Queue<Action> queue = new Queue<Action>();
        /// <summary>
        /// BeginInvoke returns nothing here, whereas Silverlight's returns a DispatcherOperation.
        /// </summary>
        public void BeginInvoke(Action a) { lock (queue) queue.Enqueue(a); }
        public void BeginInvoke(Delegate d, params object[] args) { lock (queue) queue.Enqueue(() => d.DynamicInvoke(args)); }

        internal void RunQueued()
        {
            while (true)
            {
                Action a;
                lock (queue) { if (queue.Count == 0) return; a = queue.Dequeue(); }
                PhoneStandIn.PhoneHost.Guard(a);
            }
        }
    }

    public class DispatcherTimer
    {
        internal static readonly List<DispatcherTimer> running = new List<DispatcherTimer>();
        DateTime due;
        public TimeSpan Interval { get; set; }
        public bool IsEnabled { get; private set; }
        public event EventHandler Tick;
        public void Start() { due = DateTime.Now + Interval; IsEnabled = true; if (!running.Contains(this)) running.Add(this); }
        public void Stop() { IsEnabled = false; running.Remove(this); }

        internal static void RunDue()
        {
            var now = DateTime.Now;
            foreach (var t in running.ToArray())
                if (t.IsEnabled && now >= t.due)
                {
                    t.due = now + t.Interval;
                    PhoneStandIn.PhoneHost.Guard(() => t.Tick?.Invoke(t, EventArgs.Empty));
                }
        }
    }
}

namespace System.Windows.Ink
{
    /// <summary>
    /// Empty here, whereas Silverlight's Stroke carries StylusPoints and DrawingAttributes.
    /// </summary>
    public class Stroke { }
}
