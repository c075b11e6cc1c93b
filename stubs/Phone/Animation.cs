// Stand-in for Silverlight's System.Windows.Media.Animation and the VisualStateManager: storyboards
// run on the phone stand-in's frames, interpolating their values over real time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows.Markup;

namespace System.Windows
{
    public sealed class PropertyPath
    {
        public string Path { get; }
        public PropertyPath(string path) { Path = path; }
        public PropertyPath(object parameter) { Path = parameter is DependencyProperty dp ? dp.Name : parameter?.ToString(); }

        static readonly Regex Segment = new Regex(@"\((?:(\w+):)?(\w+)\.(\w+)\)|(\w+)|\[(\d+)\]");

        /// <summary>Walks the path on the target: the object and the property its last step names.</summary>
        internal (object Owner, object Property) Resolve(object target)
        {
            object owner = target, prop = null;
            var steps = Segment.Matches(Path).Cast<Match>().ToList();
            for (int i = 0; i < steps.Count; i++)
            {
                var m = steps[i];
                if (m.Groups[5].Success) { owner = ((IList)Get(owner, prop))[int.Parse(m.Groups[5].Value)]; prop = null; continue; }
                if (prop != null) { owner = Get(owner, prop); prop = null; }
                if (m.Groups[4].Success) prop = Find(owner.GetType(), null, m.Groups[4].Value);
                else prop = Find(owner.GetType(), m.Groups[2].Value, m.Groups[3].Value);
            }
            return (owner, prop);
        }

        static object Find(Type type, string ownerName, string name)
        {
            if (ownerName != null)
            {
                var ownerType = Xaml.XamlTypes.FindDefault(ownerName);
                if (ownerType != null && typeof(DependencyObject).IsAssignableFrom(ownerType))
                {
                    var f = ownerType.GetField(name + "Property", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
                    if (f?.GetValue(null) is DependencyProperty dp) return dp;
                }
            }
            var d = typeof(DependencyObject).IsAssignableFrom(type) ? DependencyProperty.Find(type, name) : null;
            return (object)d ?? type.GetProperty(name);
        }

        internal static object Get(object owner, object prop)
            => prop is DependencyProperty dp ? ((DependencyObject)owner).GetValue(dp) : ((PropertyInfo)prop).GetValue(owner);

        internal static void Set(object owner, object prop, object value)
        {
            if (prop is DependencyProperty dp) ((DependencyObject)owner).SetValue(dp, value);
            else ((PropertyInfo)prop).SetValue(owner, Xaml.XamlValues.Convert(value, ((PropertyInfo)prop).PropertyType));
        }

        internal static Type TypeOf(object prop) => prop is DependencyProperty dp ? dp.PropertyType : ((PropertyInfo)prop).PropertyType;
    }
}

namespace System.Windows.Media.Animation
{

    /// <summary>
    /// This stub accepts only a count or Forever. Silverlight's RepeatBehavior also takes a
    /// TimeSpan (HasDuration), which cannot be expressed here.
    /// </summary>
    public struct RepeatBehavior
    {
        public double Count { get; }
        public bool HasCount => Count > 0;
        public bool IsForever { get; private set; }
        public RepeatBehavior(double count) { Count = count; IsForever = false; }
        public static RepeatBehavior Forever => new RepeatBehavior { IsForever = true };
    }

    public struct KeyTime
    {
        public TimeSpan TimeSpan { get; }
        KeyTime(TimeSpan t) { TimeSpan = t; }
        public static KeyTime FromTimeSpan(TimeSpan t) => new KeyTime(t);
        public static implicit operator KeyTime(TimeSpan t) => new KeyTime(t);
    }

    public abstract class Timeline : DependencyObject
    {
        public Duration Duration { get; set; } = Duration.Automatic;
        public bool AutoReverse { get; set; }
        public RepeatBehavior RepeatBehavior { get; set; } = new RepeatBehavior(1);
        public event EventHandler Completed;
        internal void RaiseCompleted() => Completed?.Invoke(this, EventArgs.Empty);

        internal virtual TimeSpan NaturalDuration => Duration.HasTimeSpan ? Duration.TimeSpan : TimeSpan.FromSeconds(1);

        /// <summary>Length of one run including repeats; null for Forever.</summary>
        internal TimeSpan? TotalLength
        {
            get
            {
                if (RepeatBehavior.IsForever) return null;
                var once = NaturalDuration.TotalSeconds * (AutoReverse ? 2 : 1);
                return TimeSpan.FromSeconds(once * Math.Max(1, RepeatBehavior.Count));
            }
        }

        /// <summary>Progress (0..1) within the current iteration at the given time since Begin.</summary>
        internal double Progress(TimeSpan elapsed)
        {
            var t = elapsed.TotalSeconds;
            var d = NaturalDuration.TotalSeconds;
            if (t <= 0) return 0;
            if (d <= 0) return 1;
            var period = d * (AutoReverse ? 2 : 1);
            var count = RepeatBehavior.IsForever ? double.PositiveInfinity : Math.Max(1, RepeatBehavior.Count);
            if (t >= period * count) return AutoReverse ? 0 : 1;
            var inPeriod = t % period;
            return inPeriod <= d ? inPeriod / d : 2 - inPeriod / d;
        }
    }

    public class TimelineCollection : Collection<Timeline> { }

    [ContentProperty("Children")]
    public sealed class Storyboard : Timeline
    {
        public static readonly DependencyProperty TargetNameProperty = DependencyProperty.RegisterAttached("TargetName", typeof(string), typeof(Storyboard), null);
        public static readonly DependencyProperty TargetPropertyProperty = DependencyProperty.RegisterAttached("TargetProperty", typeof(PropertyPath), typeof(Storyboard), null);

        public static void SetTargetName(Timeline e, string name) => e.SetValue(TargetNameProperty, name);
        public static string GetTargetName(Timeline e) => (string)e.GetValue(TargetNameProperty);
        public static void SetTargetProperty(Timeline e, PropertyPath path) => e.SetValue(TargetPropertyProperty, path);
        public static PropertyPath GetTargetProperty(Timeline e) => (PropertyPath)e.GetValue(TargetPropertyProperty);

        internal static readonly List<Storyboard> active = new List<Storyboard>();
        public TimelineCollection Children { get; } = new TimelineCollection();
        internal FrameworkElement nameScope;
        DateTime started;
        TimeSpan pausedAt;
        bool paused, done;
        readonly List<(AnimationBase Anim, object Owner, object Prop, object Base)> bound = new List<(AnimationBase, object, object, object)>();

        internal override TimeSpan NaturalDuration
            => Duration.HasTimeSpan ? Duration.TimeSpan : Children.Select(c => c.TotalLength ?? TimeSpan.MaxValue).DefaultIfEmpty(TimeSpan.Zero).Max();

        public void Begin()
        {
            StopInternal(false);
            foreach (var a in Children.OfType<AnimationBase>())
            {
                var target = ResolveName(GetTargetName(a) ?? GetTargetName(this));
                var path = GetTargetProperty(a) ?? GetTargetProperty(this);
                if (target == null || path == null) throw new InvalidOperationException("Cannot resolve the target of a storyboard animation: " + GetTargetName(a));
                var (owner, prop) = path.Resolve(target);
                bound.Add((a, owner, prop, PropertyPath.Get(owner, prop)));
            }
            started = DateTime.Now;
            paused = false; done = false;
            if (!active.Contains(this)) active.Add(this);
            Apply(TimeSpan.Zero);
        }

        DependencyObject ResolveName(string name)
        {
            if (name == null) return null;
            if (nameScope?.FindName(name) is DependencyObject d) return d;
            return PhoneStandIn.PhoneHost.FindByName(name);
        }

        public void Stop() => StopInternal(true);

        void StopInternal(bool restore)
        {
            active.Remove(this);
            if (restore) foreach (var b in bound) PropertyPath.Set(b.Owner, b.Prop, b.Base);
            bound.Clear();
            paused = false;
        }

        public void Pause() { if (!paused && active.Contains(this)) { paused = true; pausedAt = DateTime.Now - started; } }
        public void Resume() { if (paused) { paused = false; started = DateTime.Now - pausedAt; } }

        void Apply(TimeSpan elapsed)
        {
            foreach (var b in bound)
                PropertyPath.Set(b.Owner, b.Prop, b.Anim.ValueAt(b.Anim.Progress(elapsed), b.Base, PropertyPath.TypeOf(b.Prop)));
        }

        void Finish()
        {
            active.Remove(this);
            if (done) return;
            done = true;
            foreach (var b in bound) b.Anim.RaiseCompleted();
            RaiseCompleted();
        }

        internal static void Tick()
        {
            foreach (var s in active.ToList())
            {
                if (s.paused) continue;
                var elapsed = DateTime.Now - s.started;
                PhoneStandIn.PhoneHost.Guard(() =>
                {
                    s.Apply(elapsed);
                    var total = s.TotalLength;
                    if (total != null && elapsed >= total.Value) s.Finish();
                });
            }
        }
    }

    public abstract class AnimationBase : Timeline
    {
        internal abstract object ValueAt(double progress, object baseValue, Type type);
    }

    public class DoubleAnimation : AnimationBase
    {
        public double? From { get; set; }
        public double? To { get; set; }
        internal override object ValueAt(double p, object baseValue, Type type)
        {
            double b = Convert.ToDouble(baseValue ?? 0.0), from = From ?? b, to = To ?? b;
            return from + (to - from) * p;
        }
    }

    /// <summary>Key frames: the value at a time is found between the two frames around it.</summary>
    public abstract class KeyFrameAnimation<TFrame> : AnimationBase where TFrame : KeyFrame
    {
        public Collection<TFrame> KeyFrames { get; } = new Collection<TFrame>();
        internal override TimeSpan NaturalDuration
            => Duration.HasTimeSpan ? Duration.TimeSpan : KeyFrames.Select(k => k.KeyTime.TimeSpan).DefaultIfEmpty(TimeSpan.Zero).Max();

        internal override object ValueAt(double p, object baseValue, Type type)
        {
            var t = NaturalDuration.TotalSeconds * p;
            object prevValue = baseValue; double prevTime = 0;
            foreach (var k in KeyFrames.OrderBy(k => k.KeyTime.TimeSpan))
            {
                var kt = k.KeyTime.TimeSpan.TotalSeconds;
                var value = Xaml.XamlValues.Convert(k.RawValue, type);
                if (t < kt) return k.Interpolate(prevValue, value, kt > prevTime ? (t - prevTime) / (kt - prevTime) : 1);
                prevValue = value; prevTime = kt;
            }
            return prevValue;
        }
    }

    public abstract class KeyFrame : DependencyObject
    {
        public KeyTime KeyTime { get; set; }
        internal abstract object RawValue { get; }
        internal virtual object Interpolate(object from, object to, double p) => p >= 1 ? to : from;
    }

    public abstract class DoubleKeyFrame : KeyFrame
    {
        public double Value { get; set; }
        internal override object RawValue => Value;
    }
    public class LinearDoubleKeyFrame : DoubleKeyFrame
    {
        internal override object Interpolate(object from, object to, double p) => Convert.ToDouble(from ?? 0.0) + (Convert.ToDouble(to) - Convert.ToDouble(from ?? 0.0)) * p;
    }

    [ContentProperty("KeyFrames")]
    public class DoubleAnimationUsingKeyFrames : KeyFrameAnimation<DoubleKeyFrame> { }


    public abstract class ObjectKeyFrame : KeyFrame
    {
        public object Value { get; set; }
        internal override object RawValue => Value;
    }
    public class DiscreteObjectKeyFrame : ObjectKeyFrame { }
    [ContentProperty("KeyFrames")]
    public class ObjectAnimationUsingKeyFrames : KeyFrameAnimation<ObjectKeyFrame> { }
}

namespace System.Windows
{
    using System.Windows.Media.Animation;

    [ContentProperty("Storyboard")]
    public class VisualState : DependencyObject
    {
        public string Name { get; set; }
        public Storyboard Storyboard { get; set; }
    }

    [ContentProperty("States")]
    public class VisualStateGroup : DependencyObject
    {
        public string Name { get; set; }
        public List<VisualState> States { get; } = new List<VisualState>();
        public VisualState CurrentState { get; internal set; }
    }

    public class VisualStateManager : DependencyObject
    {
        public static readonly DependencyProperty VisualStateGroupsProperty = DependencyProperty.RegisterAttached("VisualStateGroups", typeof(List<VisualStateGroup>), typeof(VisualStateManager), null);

        public static IList GetVisualStateGroups(FrameworkElement obj)
        {
            var list = (List<VisualStateGroup>)obj.GetValue(VisualStateGroupsProperty);
            if (list == null) obj.SetValue(VisualStateGroupsProperty, list = new List<VisualStateGroup>());
            return list;
        }

        /// <summary>
        /// This stub ignores useTransitions and has no VisualTransition support, so the new state's
        /// storyboard begins at once. Silverlight, when useTransitions is true, first plays the
        /// group's transition between the old and new states.
        /// </summary>
        public static bool GoToState(Control control, string stateName, bool useTransitions)
        {
            var root = control.templateRoot ?? (control as UserControl)?.Content as FrameworkElement;
            if (root == null) return false;
            foreach (VisualStateGroup g in GetVisualStateGroups(root))
            {
                var state = g.States.FirstOrDefault(s => s.Name == stateName);
                if (state == null) continue;
                var old = g.CurrentState;
                if (old == state) return true;
                old?.Storyboard?.Stop();
                g.CurrentState = state;
                if (state.Storyboard != null)
                {
                    state.Storyboard.nameScope ??= root;
                    state.Storyboard.Begin();
                }
                return true;
            }
            return false;
        }
    }
}
