// The phone itself, headless: starts an app as the phone would, runs frames (60 a second, at least
// real time), and takes the input lines that README.md lists, from standard input or from a test.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Threading;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Xna.Framework.Input.Touch;

namespace PhoneStandIn
{
    public static class PhoneHost
    {
        static readonly TimeSpan FrameTime = TimeSpan.FromMilliseconds(1000.0 / 60);
        static bool closed;
        static UIElement pressed;
        static bool inBack, navigatedDuringBack;

        /// <summary>Every line printed since the app started.</summary>
        public static List<string> Output { get; } = new List<string>();
        public static TextWriter Echo { get; set; } = Console.Out;
        public static Application App => Application.Current;
        public static PhoneApplicationFrame Frame { get; private set; }
        public static PhoneApplicationPage Page => Frame?.Content as PhoneApplicationPage;
        public static bool Closed => closed;
        internal static string LastResourceName;

        public static void Print(string line)
        {
            lock (Output) Output.Add(line);
            Echo?.WriteLine(line);
        }

        /// <summary>Starts the app from the command line and reads lines until quit or end of input.</summary>
        public static int Run(Type appType, string[] args)
        {
            Launch(appType);
            string line;
            while (!closed && (line = Console.In.ReadLine()) != null) Do(line);
            if (!closed) Quit();
            return 0;
        }

        /// <summary>Creates the App, raises Launching and navigates to /MainPage.xaml.</summary>
        public static void Launch(Type appType)
        {
            Reset();
            var app = (Application)Activator.CreateInstance(appType);
            Frame = (PhoneApplicationFrame)appType.GetProperty("RootFrame")?.GetValue(app);
            if (Frame == null) { Frame = new PhoneApplicationFrame(); app.RootVisual = Frame; }
            Service(app)?.RaiseLaunching();
            // The first page is always /MainPage.xaml here, while a phone opens whatever
            // NavigationPage the app's WMAppManifest.xml names as its default task.
            Frame.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
            Settle();
        }

        static PhoneApplicationService Service(Application app) => app.ApplicationLifetimeObjects.OfType<PhoneApplicationService>().FirstOrDefault();

        static void Reset()
        {
            closed = false; pressed = null;
            lock (Output) Output.Clear();
            lock (Dispatcher.Current.queue) Dispatcher.Current.queue.Clear();
            DispatcherTimer.running.Clear();
            Storyboard.active.Clear();
            CompositionTarget.Reset();
            InputState.Captured = null;
            IsolatedStorageSettings.Reset();
            Microsoft.Devices.Sensors.Accelerometer.started.Clear();
            TouchPanel.current = null;
            Application.Current = null;
        }

        /// <summary>Deletes everything the current app keeps in isolated storage (for tests).</summary>
        public static void ClearStorage()
        {
            using var store = IsolatedStorageFile.GetUserStoreForApplication();
            foreach (var f in store.GetFileNames()) store.DeleteFile(f);
            IsolatedStorageSettings.Reset();
        }

        public static void Quit()
        {
            if (closed) return;
            closed = true;
            if (App != null) Guard(() => Service(App)?.RaiseClosing());
            Guard(IsolatedStorageSettings.SaveLoaded);
            DispatcherTimer.running.Clear();
            Storyboard.active.Clear();
            CompositionTarget.Reset();
        }

        internal static void Pending(Action a)
        {
            if (inBack) navigatedDuringBack = true;
            Dispatcher.Current.BeginInvoke(a);
        }

        /// <summary>Runs an action as the UI thread would: an exception goes to Application.UnhandledException, else prints.</summary>
        internal static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e)
            {
                if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
                if (App != null && App.RaiseUnhandled(e)) return;
                // When the app's handler leaves the exception unhandled, the error is printed and
                // the session carries on, whereas on a phone an exception not marked handled in
                // Application.UnhandledException closes the app.
                Print("error: " + e.GetType().Name + ": " + e.Message);
                if (Environment.GetEnvironmentVariable("PHONE_TRACE") != null) Print(e.StackTrace);
            }
        }

        /// <summary>One frame: queued work, due timers, storyboards, CompositionTarget.Rendering, then layout.</summary>
        public static void RunFrame()
        {
            Dispatcher.Current.RunQueued();
            DispatcherTimer.RunDue();
            Storyboard.Tick();
            Guard(CompositionTarget.Raise);
            Dispatcher.Current.RunQueued();
            Layout();
        }

        static void Layout() => Guard(() => (App?.RootVisual as FrameworkElement)?.ArrangePass());

        /// <summary>Runs queued work (navigation, BeginInvoke) without letting time pass.</summary>
        public static void Settle()
        {
            for (int i = 0; i < 20; i++)
            {
                bool empty;
                lock (Dispatcher.Current.queue) empty = Dispatcher.Current.queue.Count == 0;
                if (empty) break;
                Dispatcher.Current.RunQueued();
            }
            Layout();
        }

        /// <summary>Runs max(1, seconds x 60) frames, no faster than 60 a second of real time.</summary>
        public static void Wait(double seconds)
        {
            var start = DateTime.Now;
            int frames = Math.Max(1, (int)Math.Round(seconds * 60));
            for (int i = 1; i <= frames && !closed; i++)
            {
                RunFrame();
                var left = start + i * FrameTime - DateTime.Now;
                if (left > TimeSpan.Zero) Thread.Sleep((int)Math.Ceiling(left.TotalMilliseconds));
            }
        }

        /// <summary>Carries out one input line; returns what it printed.</summary>
        public static List<string> Do(string line)
        {
            int before;
            lock (Output) before = Output.Count;
            var parts = line.Trim().Split(' ', 2);
            var verb = parts[0];
            var rest = parts.Length > 1 ? parts[1].Trim() : "";
            Guard(() =>
            {
                switch (verb)
                {
                    case "": break;
                    case "screen": Print(Screen()); break;
                    case "tap": Tap(rest); break;
                    case "type": { var a = rest.Split(' ', 2); Type(a[0], a.Length > 1 ? a[1] : ""); break; }
                    case "key": { var a = rest.Split(' '); KeyPress(a[0], (Key)Enum.Parse(typeof(Key), a[1], true)); break; }
                    case "down": Pointer("down", Num(rest, 0), Num(rest, 1)); break;
                    case "move": Pointer("move", Num(rest, 0), Num(rest, 1)); break;
                    case "up": Pointer("up", Num(rest, 0), Num(rest, 1)); break;
                    case "tilt": Microsoft.Devices.Sensors.Accelerometer.Feed(Num(rest, 0), Num(rest, 1), Num(rest, 2)); break;
                    case "back": Back(); break;
                    case "wait": Wait(Num(rest, 0)); break;
                    case "quit": Quit(); break;
                    default: Print("unknown: " + line); break;
                }
            });
            Settle();
            lock (Output) return Output.Skip(before).ToList();
        }

        static double Num(string s, int i) => double.Parse(s.Split(' ', StringSplitOptions.RemoveEmptyEntries)[i], System.Globalization.CultureInfo.InvariantCulture);

        public static void Back()
        {
            var page = Page;
            inBack = true; navigatedDuringBack = false;
            bool cancel;
            try { cancel = page != null && page.PressBack(); }
            finally { inBack = false; }
            if (cancel || navigatedDuringBack) return;
            if (Frame.CanGoBack) Frame.GoBack();
            else Quit();
        }

        // ---- the tree as the screen shows it ----

        static IEnumerable<UIElement> Visible(UIElement root)
        {
            if (root == null || root.Visibility != Visibility.Visible) yield break;
            yield return root;
            foreach (var c in root.VisualChildren)
                foreach (var d in Visible(c)) yield return d;
        }

        public static Rect Bounds(UIElement e)
        {
            var fe = (FrameworkElement)e;
            return new MatrixTransform { Matrix = e.ToRoot() }.TransformBounds(new Rect(0, 0, fe.ActualWidth, fe.ActualHeight));
        }

        public static string Screen()
        {
            var sb = new StringBuilder();
            void Walk(UIElement e, int depth)
            {
                if (e.Visibility != Visibility.Visible) return;
                var fe = (FrameworkElement)e;
                var b = Bounds(e);
                sb.Append(' ', depth * 2).Append(e.GetType().Name);
                if (!string.IsNullOrEmpty(fe.Name)) sb.Append(" #").Append(fe.Name);
                sb.Append(FormattableString.Invariant($" @{b.X:0.#},{b.Y:0.#} {b.Width:0.#}x{b.Height:0.#}"));
                var text = fe.ScreenText;
                if (!string.IsNullOrEmpty(text)) sb.Append(" \"").Append(text).Append('"');
                sb.AppendLine();
                foreach (var c in e.VisualChildren) Walk(c, depth + 1);
            }
            if (App?.RootVisual != null) Walk(App.RootVisual, 0);
            if (Page?.ApplicationBar is IApplicationBar bar && bar.IsVisible)
                foreach (ApplicationBarMenuItem i in bar.MenuItems)
                    sb.Append("AppBar \"").Append(i.Text).AppendLine("\"");
            return sb.ToString().TrimEnd();
        }

        /// <summary>The visible element with that x:Name, or else with that text.</summary>
        public static FrameworkElement Find(string nameOrText)
        {
            var all = Visible(App?.RootVisual).OfType<FrameworkElement>().ToList();
            return all.FirstOrDefault(e => e.Name == nameOrText) ?? all.LastOrDefault(e => e.ScreenText == nameOrText);
        }

        internal static DependencyObject FindByName(string name)
        {
            var all = AllElements(App?.RootVisual).OfType<FrameworkElement>();
            return all.Select(e => e.NameScope != null && e.NameScope.TryGetValue(name, out var o) ? o as DependencyObject : null).FirstOrDefault(o => o != null)
                ?? all.FirstOrDefault(e => e.Name == name);
        }

        static IEnumerable<UIElement> AllElements(UIElement root)
        {
            if (root == null) yield break;
            yield return root;
            foreach (var c in root.VisualChildren) foreach (var d in AllElements(c)) yield return d;
        }

        static bool HitTestable(UIElement e) => e switch
        {
            Panel p => p.Background != null,
            Control c => c.Background != null,
            Border b => b.Background != null,
            Shape s => s.Fill != null,
            TextBlock t => !string.IsNullOrEmpty(t.Text),
            _ => false,
        };

        internal static IEnumerable<UIElement> HitTestAll(Point p, UIElement root)
        {
            if (root == null || root.Visibility != Visibility.Visible || !root.IsHitTestVisible) yield break;
            foreach (var c in root.VisualChildren.Reverse())
                foreach (var h in HitTestAll(p, c)) yield return h;
            if (HitTestable(root) && Bounds(root).Contains(p)) yield return root;
        }

        public static UIElement HitTest(Point p) => HitTestAll(p, App?.RootVisual).FirstOrDefault();

        // ---- input ----

        static void Bubble(UIElement target, Action<UIElement> raise, Func<bool> handled)
        {
            for (var e = target; e != null && !handled(); e = e.parent) raise(e);
        }

        public static void Tap(string nameOrText)
        {
            var bar = Page?.ApplicationBar;
            // A menu item is clicked by its text straight away, even while the bar is collapsed or
            // hidden, whereas on a phone the menu items can only be tapped after the bar has been
            // expanded.
            var item = bar?.MenuItems.OfType<ApplicationBarMenuItem>().FirstOrDefault(i => i.Text == nameOrText);
            if (item != null) { item.PerformClick(); return; }
            var target = Find(nameOrText) ?? throw new InvalidOperationException("nothing on screen is called " + nameOrText);
            var b = Bounds(target);
            var p = new Point(b.X + b.Width / 2, b.Y + b.Height / 2);
            Press(target, p);
            Release(target, p);
        }

        static void Press(UIElement target, Point p)
        {
            pressed = target;
            InputState.Position = p;
            TouchPanel.Feed(p, TouchLocationState.Pressed);
            var e = new MouseButtonEventArgs(p) { OriginalSource = target };
            Bubble(target, el => el.RaiseMouse("down", e), () => e.Handled);
            var m = new ManipulationStartedEventArgs { OriginalSource = target };
            Bubble(target, el => el.RaiseManipulation(m), () => m.Handled);
        }

        static void Release(UIElement target, Point p)
        {
            InputState.Position = p;
            TouchPanel.Feed(p, TouchLocationState.Released);
            var to = InputState.Captured ?? target;
            var e = new MouseButtonEventArgs(p) { OriginalSource = to };
            Bubble(to, el => el.RaiseMouse("up", e), () => e.Handled);
            if (pressed != null)
            {
                var m = new ManipulationCompletedEventArgs { OriginalSource = pressed };
                Bubble(pressed, el => el.RaiseManipulation(m), () => m.Handled);
            }
            foreach (var bb in AllElements(App?.RootVisual).OfType<ButtonBase>()) bb.ClearPressed();
            InputState.Captured?.ReleaseMouseCapture();
            pressed = null;
        }

        static void Pointer(string kind, double x, double y)
        {
            var p = new Point(x, y);
            var hit = HitTest(p);
            switch (kind)
            {
                case "down": if (hit != null) Press(hit, p); else { pressed = null; TouchPanel.Feed(p, TouchLocationState.Pressed); } break;
                case "up": Release(hit, p); break;
                case "move":
                    InputState.Position = p;
                    TouchPanel.Feed(p, TouchLocationState.Moved);
                    var to = InputState.Captured ?? hit;
                    var e = new MouseEventArgs(p) { OriginalSource = to };
                    Bubble(to, el => el.RaiseMouse("move", e), () => e.Handled);
                    break;
            }
        }

        public static void Type(string name, string text)
        {
            var box = Find(name) as TextBox ?? throw new InvalidOperationException("no text box " + name);
            // The text is set in a single assignment, with no focus change, on-screen keyboard or
            // key events, unlike typing on a phone.
            box.Text = text;
        }

        public static void KeyPress(string name, Key key)
        {
            var target = Find(name) ?? throw new InvalidOperationException("nothing on screen is called " + name);
            var down = new KeyEventArgs(key) { OriginalSource = target };
            Bubble(target, el => el.RaiseKey(true, down), () => down.Handled);
            var up = new KeyEventArgs(key) { OriginalSource = target };
            Bubble(target, el => el.RaiseKey(false, up), () => up.Handled);
        }
    }
}
