// Stand-in for Silverlight's navigation and the phone's frame, pages, shell and application bar.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Navigation;

namespace System.Windows.Navigation
{
    public enum NavigationMode { New, Back, Forward, Refresh }

    public class NavigationEventArgs : EventArgs
    {
        public Uri Uri { get; }
        public object Content { get; }
        public NavigationMode NavigationMode { get; }
        public NavigationEventArgs(Uri uri, object content, NavigationMode mode) { Uri = uri; Content = content; NavigationMode = mode; }
    }

    public class NavigatingCancelEventArgs : CancelEventArgs
    {
        public Uri Uri { get; }
        public NavigationMode NavigationMode { get; }
        public NavigatingCancelEventArgs(Uri uri, NavigationMode mode) { Uri = uri; NavigationMode = mode; }
    }

    public class NavigationFailedEventArgs : EventArgs
    {
        public Exception Exception { get; }
        public Uri Uri { get; }
        public bool Handled { get; set; }
        public NavigationFailedEventArgs(Uri uri, Exception e) { Uri = uri; Exception = e; }
    }

    public delegate void NavigatedEventHandler(object sender, NavigationEventArgs e);
    public delegate void NavigatingCancelEventHandler(object sender, NavigatingCancelEventArgs e);
    public delegate void NavigationFailedEventHandler(object sender, NavigationFailedEventArgs e);

    public sealed class NavigationContext
    {
        public IDictionary<string, string> QueryString { get; } = new Dictionary<string, string>();
    }

    public sealed class NavigationService
    {
        readonly Microsoft.Phone.Controls.PhoneApplicationFrame frame;
        internal NavigationService(Microsoft.Phone.Controls.PhoneApplicationFrame f) { frame = f; }
        public bool Navigate(Uri source) => frame.Navigate(source);
        public void GoBack() => frame.GoBack();
        public bool CanGoBack => frame.CanGoBack;
        public Uri CurrentSource => frame.CurrentSource;
        public Uri Source => frame.CurrentSource;
        public event NavigatedEventHandler Navigated { add => frame.Navigated += value; remove => frame.Navigated -= value; }
        public event NavigatingCancelEventHandler Navigating { add => frame.Navigating += value; remove => frame.Navigating -= value; }
        public event NavigationFailedEventHandler NavigationFailed { add => frame.NavigationFailed += value; remove => frame.NavigationFailed -= value; }
    }
}

namespace System.Windows.Controls
{
    public class Page : UserControl
    {
        public NavigationService NavigationService { get; internal set; }
        public NavigationContext NavigationContext { get; internal set; } = new NavigationContext();
        public string Title { get; set; }
        protected virtual void OnNavigatedTo(NavigationEventArgs e) { }
        protected virtual void OnNavigatedFrom(NavigationEventArgs e) { }
        internal void CallNavigatedTo(NavigationEventArgs e) => OnNavigatedTo(e);
        internal void CallNavigatedFrom(NavigationEventArgs e) => OnNavigatedFrom(e);
    }

    public class Frame : ContentControl
    {
        public event NavigatedEventHandler Navigated;
        public event NavigatingCancelEventHandler Navigating;
        public event NavigationFailedEventHandler NavigationFailed;
        public Uri CurrentSource { get; private set; }
        public Uri Source { get => CurrentSource; set => Navigate(value); }
        internal readonly List<(Uri Uri, Page Page)> back = new List<(Uri, Page)>();
        public bool CanGoBack => back.Count > 0;

        /// <summary>Creates the page that the XAML at the URI names, shows it, and keeps the back stack.</summary>
        public bool Navigate(Uri source)
        {
            PhoneStandIn.PhoneHost.Pending(() => Go(source, NavigationMode.New, null));
            return true;
        }

        public void GoBack()
        {
            if (back.Count == 0) throw new InvalidOperationException("Cannot go back");
            PhoneStandIn.PhoneHost.Pending(() =>
            {
                var (uri, page) = back[back.Count - 1];
                Go(uri, NavigationMode.Back, page);
            });
        }

        void Go(Uri source, NavigationMode mode, Page existing)
        {
            var old = Content as Page;
            var navigating = new NavigatingCancelEventArgs(source, mode);
            Navigating?.Invoke(this, navigating);
            if (navigating.Cancel) return;
            Page page = existing;
            try
            {
                if (page == null)
                {
                    var (doc, asm) = PhoneStandIn.Resources.ReadXaml(source, null);
                    var cls = (string)doc.Root.Attribute(System.Xml.Linq.XName.Get("Class", Xaml.XamlTypes.X));
                    var type = asm.GetType(cls) ?? throw new InvalidOperationException("No page class " + cls);
                    page = (Page)Activator.CreateInstance(type);
                }
            }
            catch (Exception ex)
            {
                var inner = ex is TargetInvocationException tie ? tie.InnerException : ex;
                var failed = new NavigationFailedEventArgs(source, inner);
                NavigationFailed?.Invoke(this, failed);
                if (!failed.Handled) throw inner;
                return;
            }
            if (mode == NavigationMode.Back) back.RemoveAt(back.Count - 1);
            else if (old != null) back.Add((CurrentSource, old));
            page.NavigationService = ((Microsoft.Phone.Controls.PhoneApplicationFrame)this).Service;
            page.NavigationContext = new NavigationContext();
            var q = source.OriginalString.IndexOf('?');
            if (q >= 0)
                foreach (var pair in source.OriginalString.Substring(q + 1).Split('&'))
                {
                    var eq = pair.IndexOf('=');
                    if (eq > 0) page.NavigationContext.QueryString[Uri.UnescapeDataString(pair.Substring(0, eq))] = Uri.UnescapeDataString(pair.Substring(eq + 1));
                }
            var args = new NavigationEventArgs(source, page, mode);
            old?.CallNavigatedFrom(args);
            CurrentSource = source;
            deferLive = true;
            try { Content = page; } finally { deferLive = false; }
            PhoneStandIn.PhoneHost.Print("page: " + source.OriginalString);
            Navigated?.Invoke(this, args);
            page.CallNavigatedTo(args);
            if (isLive) page.GoLive();
        }
    }
}

namespace Microsoft.Phone.Controls
{
    public enum SupportedPageOrientation { Portrait = 1, Landscape = 2, PortraitOrLandscape = 3 }
    public enum PageOrientation { None = 0, Portrait = 1, Landscape = 2, PortraitUp = 5, PortraitDown = 9, LandscapeLeft = 18, LandscapeRight = 34 }

    public class PhoneApplicationFrame : Frame
    {
        internal NavigationService Service { get; }
        public PhoneApplicationFrame() { Service = new NavigationService(this); }
        internal override Size NaturalSize() => new Size(480, 800);
    }

    public class PhoneApplicationPage : Page
    {
        public Microsoft.Phone.Shell.IApplicationBar ApplicationBar { get; set; }
        public SupportedPageOrientation SupportedOrientations { get; set; }
        public PageOrientation Orientation { get; set; }
        public event EventHandler<CancelEventArgs> BackKeyPress;
        protected virtual void OnBackKeyPress(CancelEventArgs e) { }

        /// <summary>The hardware Back key: raises BackKeyPress and OnBackKeyPress; true when cancelled.</summary>
        internal bool PressBack()
        {
            var e = new CancelEventArgs();
            BackKeyPress?.Invoke(this, e);
            OnBackKeyPress(e);
            return e.Cancel;
        }
    }

    public class WebBrowser : Control
    {
        /// <summary>
        /// Always reads null here; the phone's WebBrowser gives the address it is showing. Setting
        /// it only prints the address, as Navigate does.
        /// </summary>
        public Uri Source { get => null; set => Navigate(value); }
        public void Navigate(Uri uri) => PhoneStandIn.PhoneHost.Print("browser: " + uri?.OriginalString);
    }

    [ContentProperty("Items")]
    public class Pivot : System.Windows.Controls.Primitives.Selector
    {
        public object Title { get; set; }
        /// <summary>The header row: one TextBlock per item; tapping one selects its item.</summary>
        readonly StackPanel headers = new StackPanel { Orientation = Orientation.Horizontal, VerticalAlignment = VerticalAlignment.Top };
        public Pivot() { SelectionChanged += (s, e) => Show(); AddChild(headers); }
        internal override UIElement ContainerFor(object item) => item as PivotItem ?? new PivotItem { Content = item };
        internal override void OnItemsChanged()
        {
            headers.Children.Clear();
            foreach (var c in containers)
            {
                var h = new TextBlock { Text = (c as PivotItem)?.Header?.ToString() ?? "", FontSize = 40, Margin = new Thickness(10, 0, 10, 0), VerticalAlignment = VerticalAlignment.Top };
                h.MouseLeftButtonUp += (s, e) => SelectedIndex = headers.Children.IndexOf(h);
                headers.Children.Add(h);
            }
            if (SelectedIndex < 0 && Items.Count > 0) SelectedIndex = 0;
            Show();
        }
        void Show() { for (int i = 0; i < containers.Count; i++) containers[i].Visibility = i == SelectedIndex ? Visibility.Visible : Visibility.Collapsed; }
        internal override IEnumerable<UIElement> VisualChildren => new UIElement[] { headers }.Concat(base.VisualChildren);
        internal override Rect SlotOf(FrameworkElement child)
        {
            var top = headers.NaturalSize().Height;
            return child == headers ? new Rect(0, 0, ActualWidth, top) : new Rect(0, top, ActualWidth, Math.Max(0, ActualHeight - top));
        }
        internal override string ScreenText => Title?.ToString();
    }

    public class PivotItem : ContentControl
    {
        public object Header { get; set; }
    }
}

namespace Microsoft.Phone.Shell
{
    public interface IApplicationBar
    {
        bool IsVisible { get; set; }
        System.Collections.IList MenuItems { get; }
    }

    public class ApplicationBar : DependencyObject, IApplicationBar
    {
        public bool IsVisible { get; set; } = true;
        public bool IsMenuEnabled { get; set; } = true;
        public System.Collections.IList MenuItems { get; } = new List<object>();
    }

    public class ApplicationBarMenuItem : DependencyObject
    {
        public string Text { get; set; }
        public bool IsEnabled { get; set; } = true;
        public event EventHandler Click;
        internal void PerformClick() { if (IsEnabled) Click?.Invoke(this, EventArgs.Empty); }
    }

    public static class SystemTray
    {
        public static readonly DependencyProperty IsVisibleProperty = DependencyProperty.RegisterAttached("IsVisible", typeof(bool), typeof(SystemTray), null);
        public static bool IsVisible { get; set; }
        public static void SetIsVisible(DependencyObject e, bool v) => e.SetValue(IsVisibleProperty, v);
        public static bool GetIsVisible(DependencyObject e) => (bool)e.GetValue(IsVisibleProperty);
    }

    public class LaunchingEventArgs : EventArgs { }
    public class ClosingEventArgs : EventArgs { }
    public class ActivatedEventArgs : EventArgs { }
    public class DeactivatedEventArgs : EventArgs { }

    public class PhoneApplicationService
    {
        public static PhoneApplicationService Current { get; private set; }
        public PhoneApplicationService() { Current = this; }
        public event EventHandler<LaunchingEventArgs> Launching;
        public event EventHandler<ClosingEventArgs> Closing;
        /// <summary>
        /// Activated and Deactivated have no raising method in this class, so they never fire here;
        /// on the phone they fire when the app resumes or leaves the foreground.
        /// </summary>
        public event EventHandler<ActivatedEventArgs> Activated;
        public event EventHandler<DeactivatedEventArgs> Deactivated;
        internal void RaiseLaunching() => Launching?.Invoke(this, new LaunchingEventArgs());
        internal void RaiseClosing() => Closing?.Invoke(this, new ClosingEventArgs());
    }
}
