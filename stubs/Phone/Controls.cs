// Stand-in for Silverlight's System.Windows.Controls: panels, text, templated controls, buttons,
// lists. Layout is plain (README.md); nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;

namespace System.Windows.Controls
{
    public enum Orientation { Vertical, Horizontal }

    public class UIElementCollection : Collection<UIElement>
    {
        readonly UIElement owner;
        internal UIElementCollection(UIElement owner) { this.owner = owner; }
        protected override void InsertItem(int index, UIElement item) { base.InsertItem(index, item); owner.AddChild(item); }
        protected override void RemoveItem(int index) { var e = this[index]; base.RemoveItem(index); owner.RemoveChild(e); }
        protected override void ClearItems() { var all = this.ToList(); base.ClearItems(); foreach (var e in all) owner.RemoveChild(e); }
        protected override void SetItem(int index, UIElement item) { owner.RemoveChild(this[index]); base.SetItem(index, item); owner.AddChild(item); }
    }

    [ContentProperty("Children")]
    public abstract class Panel : FrameworkElement
    {
        public static readonly DependencyProperty BackgroundProperty = DependencyProperty.Register("Background", typeof(Brush), typeof(Panel), null);
        public Brush Background { get => (Brush)GetValue(BackgroundProperty); set => SetValue(BackgroundProperty, value); }
        public UIElementCollection Children { get; }
        protected Panel() { Children = new UIElementCollection(this); }
        internal override IEnumerable<UIElement> VisualChildren => Children;
    }

    public class Canvas : Panel
    {
        public static readonly DependencyProperty LeftProperty = DependencyProperty.RegisterAttached("Left", typeof(double), typeof(Canvas), null);
        public static readonly DependencyProperty TopProperty = DependencyProperty.RegisterAttached("Top", typeof(double), typeof(Canvas), null);
        public static double GetLeft(UIElement e) => (double)e.GetValue(LeftProperty);
        public static void SetLeft(UIElement e, double v) => e.SetValue(LeftProperty, v);
        public static double GetTop(UIElement e) => (double)e.GetValue(TopProperty);
        public static void SetTop(UIElement e, double v) => e.SetValue(TopProperty, v);
        internal override Size NaturalSize() => new Size(0, 0);
    }

    public class StackPanel : Panel
    {
        public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register("Orientation", typeof(Orientation), typeof(StackPanel), null);
        public Orientation Orientation { get => (Orientation)GetValue(OrientationProperty); set => SetValue(OrientationProperty, value); }

        internal override Rect SlotOf(FrameworkElement child)
        {
            double at = 0;
            foreach (var c in Children.OfType<FrameworkElement>())
            {
                if (c == child) break;
                if (c.Visibility != Visibility.Visible) continue;
                at += Orientation == Orientation.Vertical ? c.ActualHeight + c.Margin.Top + c.Margin.Bottom : c.ActualWidth + c.Margin.Left + c.Margin.Right;
            }
            return Orientation == Orientation.Vertical ? new Rect(0, at, ActualWidth, child.ActualHeight + child.Margin.Top + child.Margin.Bottom)
                                                       : new Rect(at, 0, child.ActualWidth + child.Margin.Left + child.Margin.Right, ActualHeight);
        }

        internal override Size NaturalSize()
        {
            double w = 0, h = 0;
            foreach (var c in Children.OfType<FrameworkElement>().Where(c => c.Visibility == Visibility.Visible))
            {
                var cw = (double.IsNaN(c.Width) ? c.NaturalSize().Width : c.Width) + c.Margin.Left + c.Margin.Right;
                var ch = (double.IsNaN(c.Height) ? c.NaturalSize().Height : c.Height) + c.Margin.Top + c.Margin.Bottom;
                if (Orientation == Orientation.Vertical) { w = Math.Max(w, cw); h += ch; } else { h = Math.Max(h, ch); w += cw; }
            }
            return new Size(w, h);
        }
    }

    public class RowDefinition : DependencyObject
    {
        public GridLength Height { get; set; } = new GridLength(1, GridUnitType.Star);
        /// <summary>
        /// MinHeight and MaxHeight are stored, but Split never reads them, so rows are not clamped
        /// the way Silverlight clamps them; the same holds for MinWidth and MaxWidth.
        /// </summary>
        public double MinHeight { get; set; }
        public double MaxHeight { get; set; } = double.PositiveInfinity;
    }

    public class ColumnDefinition : DependencyObject
    {
        public GridLength Width { get; set; } = new GridLength(1, GridUnitType.Star);
        public double MinWidth { get; set; }
        public double MaxWidth { get; set; } = double.PositiveInfinity;
    }

    public class Grid : Panel
    {
        public static readonly DependencyProperty RowProperty = DependencyProperty.RegisterAttached("Row", typeof(int), typeof(Grid), null);
        public static readonly DependencyProperty ColumnProperty = DependencyProperty.RegisterAttached("Column", typeof(int), typeof(Grid), null);
        public static int GetRow(FrameworkElement e) => (int)e.GetValue(RowProperty);
        public static void SetRow(FrameworkElement e, int v) => e.SetValue(RowProperty, v);
        public static int GetColumn(FrameworkElement e) => (int)e.GetValue(ColumnProperty);
        public static void SetColumn(FrameworkElement e, int v) => e.SetValue(ColumnProperty, v);

        public List<RowDefinition> RowDefinitions { get; } = new List<RowDefinition>();
        public List<ColumnDefinition> ColumnDefinitions { get; } = new List<ColumnDefinition>();

        static double[] Split(double total, List<GridLength> defs, Func<int, double> autoSize)
        {
            var sizes = new double[Math.Max(1, defs.Count)];
            if (defs.Count == 0) { sizes[0] = total; return sizes; }
            double used = 0, stars = 0;
            for (int i = 0; i < defs.Count; i++)
            {
                if (defs[i].GridUnitType == GridUnitType.Pixel) sizes[i] = defs[i].Value;
                else if (defs[i].GridUnitType == GridUnitType.Auto) sizes[i] = autoSize(i);
                else { stars += defs[i].Value; continue; }
                used += sizes[i];
            }
            for (int i = 0; i < defs.Count; i++)
                if (defs[i].GridUnitType == GridUnitType.Star) sizes[i] = Math.Max(0, total - used) * defs[i].Value / stars;
            return sizes;
        }

        double AutoSize(int index, bool rows)
        {
            double max = 0;
            foreach (var c in Children.OfType<FrameworkElement>())
            {
                if (c.Visibility != Visibility.Visible || (rows ? GetRow(c) : GetColumn(c)) != index) continue;
                var n = c.NaturalSize();
                max = Math.Max(max, rows ? (double.IsNaN(c.Height) ? n.Height : c.Height) + c.Margin.Top + c.Margin.Bottom
                                         : (double.IsNaN(c.Width) ? n.Width : c.Width) + c.Margin.Left + c.Margin.Right);
            }
            return max;
        }

        /// <summary>Offset and size of the child's cell along one axis (one axis alone keeps nested grids linear).</summary>
        (double At, double Size) Cell(FrameworkElement child, bool rows)
        {
            var sizes = rows ? Split(ActualHeight, RowDefinitions.Select(r => r.Height).ToList(), i => AutoSize(i, true))
                             : Split(ActualWidth, ColumnDefinitions.Select(c => c.Width).ToList(), i => AutoSize(i, false));
            // Each child takes exactly one cell, since there is no RowSpan or ColumnSpan as
            // Silverlight has.
            int k = Math.Min(rows ? GetRow(child) : GetColumn(child), sizes.Length - 1);
            return (sizes.Take(k).Sum(), sizes[k]);
        }

        internal Rect CellRect(FrameworkElement child)
        {
            var c = Cell(child, false);
            var r = Cell(child, true);
            return new Rect(c.At, r.At, c.Size, r.Size);
        }

        internal double CellWidth(FrameworkElement child) => Cell(child, false).Size;
        internal double CellHeight(FrameworkElement child) => Cell(child, true).Size;
        internal override Rect SlotOf(FrameworkElement child) => CellRect(child);

        internal override Size NaturalSize()
        {
            if (RowDefinitions.Count == 0 && ColumnDefinitions.Count == 0) return base.NaturalSize();
            double h = RowDefinitions.Count == 0 ? base.NaturalSize().Height : RowDefinitions.Select((d, i) => d.Height.GridUnitType == GridUnitType.Pixel ? d.Height.Value : AutoSize(i, true)).Sum();
            double w = ColumnDefinitions.Count == 0 ? base.NaturalSize().Width : ColumnDefinitions.Select((d, i) => d.Width.GridUnitType == GridUnitType.Pixel ? d.Width.Value : AutoSize(i, false)).Sum();
            return new Size(w, h);
        }
    }

    [ContentProperty("Child")]
    public class Border : FrameworkElement
    {
        public static readonly DependencyProperty BackgroundProperty = DependencyProperty.Register("Background", typeof(Brush), typeof(Border), null);
        public static readonly DependencyProperty BorderBrushProperty = DependencyProperty.Register("BorderBrush", typeof(Brush), typeof(Border), null);
        public Brush Background { get => (Brush)GetValue(BackgroundProperty); set => SetValue(BackgroundProperty, value); }
        public Brush BorderBrush { get => (Brush)GetValue(BorderBrushProperty); set => SetValue(BorderBrushProperty, value); }
        UIElement child;
        public UIElement Child { get => child; set { RemoveChild(child); child = value; AddChild(value); } }
        internal override IEnumerable<UIElement> VisualChildren => child == null ? Enumerable.Empty<UIElement>() : new[] { child };
    }

    [ContentProperty("Text")]
    public class TextBlock : FrameworkElement
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(TextBlock), new PropertyMetadata(""));
        public static readonly DependencyProperty ForegroundProperty = DependencyProperty.Register("Foreground", typeof(Brush), typeof(TextBlock), null);
        public static readonly DependencyProperty FontSizeProperty = DependencyProperty.Register("FontSize", typeof(double), typeof(TextBlock), new PropertyMetadata(20.0));
        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value ?? ""); }
        public Brush Foreground { get => (Brush)GetValue(ForegroundProperty); set => SetValue(ForegroundProperty, value); }
        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public FontFamily FontFamily { get; set; }
        public TextWrapping TextWrapping { get; set; }
        public TextAlignment TextAlignment { get; set; }
        public double LineHeight { get; set; }
        internal override string ScreenText => Text;
        /// <summary>
        /// Size is a rough estimate, not a glyph measurement: half the font size per character
        /// wide, 1.3 times the font size tall, with wrapping ignored. For example, 10 characters at
        /// size 20 give 100 by 26.
        /// </summary>
        internal override Size NaturalSize() => new Size(Text.Length * FontSize * 0.5, string.IsNullOrEmpty(Text) ? 0 : FontSize * 1.3);
    }

    public class Control : FrameworkElement
    {
        public static readonly DependencyProperty TemplateProperty = DependencyProperty.Register("Template", typeof(ControlTemplate), typeof(Control), null);
        public static readonly DependencyProperty BackgroundProperty = DependencyProperty.Register("Background", typeof(Brush), typeof(Control), null);
        public static readonly DependencyProperty ForegroundProperty = DependencyProperty.Register("Foreground", typeof(Brush), typeof(Control), null);
        public static readonly DependencyProperty BorderBrushProperty = DependencyProperty.Register("BorderBrush", typeof(Brush), typeof(Control), null);
        public static readonly DependencyProperty FontSizeProperty = DependencyProperty.Register("FontSize", typeof(double), typeof(Control), new PropertyMetadata(20.0));
        public static readonly DependencyProperty FontFamilyProperty = DependencyProperty.Register("FontFamily", typeof(FontFamily), typeof(Control), null);
        public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.Register("IsEnabled", typeof(bool), typeof(Control), new PropertyMetadata(true));

        public ControlTemplate Template { get => (ControlTemplate)GetValue(TemplateProperty); set => SetValue(TemplateProperty, value); }
        public Brush Background { get => (Brush)GetValue(BackgroundProperty); set => SetValue(BackgroundProperty, value); }
        public Brush Foreground { get => (Brush)GetValue(ForegroundProperty); set => SetValue(ForegroundProperty, value); }
        public Brush BorderBrush { get => (Brush)GetValue(BorderBrushProperty); set => SetValue(BorderBrushProperty, value); }
        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public FontFamily FontFamily { get => (FontFamily)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
        public bool IsEnabled { get => (bool)GetValue(IsEnabledProperty); set => SetValue(IsEnabledProperty, value); }

        protected object DefaultStyleKey { get; set; }
        internal FrameworkElement templateRoot;
        bool defaultStyleApplied;

        internal override IEnumerable<UIElement> VisualChildren => templateRoot != null ? new[] { templateRoot } : ContentChildren;
        internal virtual IEnumerable<UIElement> ContentChildren => Enumerable.Empty<UIElement>();

        internal override void BeforeLoaded()
        {
            if (!defaultStyleApplied)
            {
                defaultStyleApplied = true;
                // The theme style is applied only when no Style is set, so an explicit Style
                // replaces it outright. In Silverlight the theme style still supplies any property
                // that the explicit Style leaves unset.
                if (Style == null && DefaultStyleKey is Type t) Themes.DefaultStyle(t)?.ApplyTo(this, true);
            }
            ApplyTemplate();
            base.BeforeLoaded();
        }

        public bool ApplyTemplate()
        {
            if (templateRoot != null || Template == null) return false;
            foreach (var c in ContentChildren.ToList()) RemoveChild(c);
            templateRoot = Template.LoadContent(this) as FrameworkElement;
            if (templateRoot == null) return false;
            templateRoot.parent = this;
            OnApplyTemplate();
            return true;
        }

        public virtual void OnApplyTemplate() { }

        protected DependencyObject GetTemplateChild(string childName)
            => templateRoot?.NameScope != null && templateRoot.NameScope.TryGetValue(childName, out var o) ? o as DependencyObject : null;

        internal override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == TemplateProperty && templateRoot != null)
            {
                var old = templateRoot; templateRoot = null; old.parent = null; old.GoDead();
                if (isLive && ApplyTemplate()) templateRoot.GoLive();
            }
        }
    }

    [ContentProperty("Content")]
    public class ContentControl : Control
    {
        public static readonly DependencyProperty ContentProperty = DependencyProperty.Register("Content", typeof(object), typeof(ContentControl), new PropertyMetadata(null, (d, e) => ((ContentControl)d).ContentChanged(e.OldValue, e.NewValue)));
        public object Content { get => GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
        internal ContentPresenter presenter;

        void ContentChanged(object old, object value)
        {
            if (templateRoot != null) { presenter?.Show(value); }
            else
            {
                if (old is UIElement o) RemoveChild(o);
                if (value is UIElement n) AddChild(n);
            }
            OnContentChanged(old, value);
        }

        protected virtual void OnContentChanged(object oldContent, object newContent) { }
        internal override IEnumerable<UIElement> ContentChildren => Content is UIElement u ? new[] { u } : Enumerable.Empty<UIElement>();
        internal override string ScreenText => Content as string ?? (Content != null && !(Content is UIElement) ? Content.ToString() : null);
        internal override Size NaturalSize()
        {
            var text = templateRoot == null ? ScreenText : null;
            // Plain text content is estimated like TextBlock plus 24 in each direction; for
            // example, "OK" at size 20 gives 44 by 50.
            return text == null ? base.NaturalSize() : new Size(text.Length * FontSize * 0.5 + 24, FontSize * 1.3 + 24);
        }
    }

    public class ContentPresenter : FrameworkElement
    {
        public static readonly DependencyProperty ContentProperty = DependencyProperty.Register("Content", typeof(object), typeof(ContentPresenter), new PropertyMetadata(null, (d, e) => ((ContentPresenter)d).Show(e.NewValue)));
        public object Content { get => GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
        UIElement shown;

        internal void Show(object content)
        {
            if (shown != null) { RemoveChild(shown); shown = null; }
            // A UIElement that already has a parent is moved here silently, where Silverlight
            // would throw for an element that is already the child of another.
            if (content is UIElement u)
            {
                (u.parent as UIElement)?.RemoveChild(u);
                shown = u; AddChild(u);
            }
        }

        internal override void BeforeLoaded()
        {
            if (shown == null && templatedParent is ContentControl cc && Content == null)
            {
                cc.presenter = this;
                Show(cc.Content);
            }
            base.BeforeLoaded();
        }

        internal override IEnumerable<UIElement> VisualChildren => shown != null ? new[] { shown } : Enumerable.Empty<UIElement>();
        internal override string ScreenText => shown == null ? (Content ?? (templatedParent as ContentControl)?.Content)?.ToString() : null;
    }

    public class UserControl : Control
    {
        UIElement content;
        public UIElement Content { get => content; set { RemoveChild(content); content = value; AddChild(value); } }
        internal override IEnumerable<UIElement> ContentChildren => content != null ? new[] { content } : Enumerable.Empty<UIElement>();
    }

    public class Button : ButtonBase { }


    public class HyperlinkButton : ButtonBase
    {
        public Uri NavigateUri { get; set; }
        public string TargetName { get; set; }
        protected override void OnClick()
        {
            base.OnClick();
            // TargetName is never read; navigation goes only through the nearest enclosing
            // PhoneApplicationPage.
            if (NavigateUri == null) return;
            for (var e = parent; e != null; e = e.parent)
                if (e is Microsoft.Phone.Controls.PhoneApplicationPage page) { page.NavigationService.Navigate(NavigateUri); return; }
        }
    }

    public class CheckBox : ToggleButton { }

    public class TextBox : Control
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(TextBox), new PropertyMetadata(""));
        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value ?? ""); }
        public bool IsReadOnly { get; set; }
        public bool AcceptsReturn { get; set; }
        public TextWrapping TextWrapping { get; set; }
        public TextAlignment TextAlignment { get; set; }
        public InputScope InputScope { get; set; }
        internal override string ScreenText => Text;
        /// <summary>
        /// A TextBox always reports 200 by 60, whatever its text or font.
        /// </summary>
        internal override Size NaturalSize() => new Size(200, 60);
    }


    public class ItemCollection : ObservableCollection<object> { }

    [ContentProperty("Items")]
    public class ItemsControl : Control
    {
        public ItemCollection Items { get; } = new ItemCollection();
        public DataTemplate ItemTemplate { get; set; }
        IEnumerable itemsSource;
        /// <summary>
        /// Items always stack vertically in this StackPanel; there is no ItemsPanel property to
        /// change that, unlike Silverlight.
        /// </summary>
        readonly StackPanel host = new StackPanel();
        internal readonly List<UIElement> containers = new List<UIElement>();

        public ItemsControl()
        {
            // While ItemsSource is set, changes to Items are silently ignored, and setting
            // ItemsSource while Items already holds entries does not throw as it does in
            // Silverlight.
            Items.CollectionChanged += (s, e) => { if (itemsSource == null) Rebuild(); };
            AddChild(host);
        }

        public IEnumerable ItemsSource
        {
            get => itemsSource;
            set
            {
                if (itemsSource is INotifyCollectionChanged old) old.CollectionChanged -= SourceChanged;
                itemsSource = value;
                if (value is INotifyCollectionChanged n) n.CollectionChanged += SourceChanged;
                Rebuild();
            }
        }

        void SourceChanged(object s, NotifyCollectionChangedEventArgs e) => Rebuild();

        internal IEnumerable<object> AllItems => itemsSource != null ? itemsSource.Cast<object>() : Items;

        internal virtual UIElement ContainerFor(object item)
        {
            if (item is UIElement u) return u;
            if (ItemTemplate != null)
            {
                var e = ItemTemplate.LoadContent(null) as FrameworkElement;
                if (e != null) e.DataContext = item;
                return e;
            }
            return new TextBlock { Text = item?.ToString() };
        }

        /// <summary>
        /// Every change discards and recreates all containers, and so all templated content,
        /// instead of updating only the changed items.
        /// </summary>
        internal void Rebuild()
        {
            foreach (var c in containers) (c.parent as UIElement)?.RemoveChild(c);
            host.Children.Clear();
            containers.Clear();
            foreach (var item in AllItems.ToList())
            {
                var c = ContainerFor(item);
                if (c == null) continue;
                (c.parent as UIElement)?.RemoveChild(c);
                containers.Add(c);
                host.Children.Add(c);
            }
            OnItemsChanged();
        }

        internal virtual void OnItemsChanged() { }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            var presenter = FindPresenter(templateRoot);
            if (presenter != null) { RemoveChild(host); presenter.Show(host); }
        }

        static ItemsPresenter FindPresenter(UIElement e)
        {
            if (e is ItemsPresenter p) return p;
            foreach (var c in e?.VisualChildren ?? Enumerable.Empty<UIElement>()) { var r = FindPresenter(c); if (r != null) return r; }
            return null;
        }

        internal override IEnumerable<UIElement> ContentChildren => new[] { host };
    }

    public class ItemsPresenter : FrameworkElement
    {
        UIElement shown;
        internal void Show(UIElement u) { shown = u; AddChild(u); }
        internal override IEnumerable<UIElement> VisualChildren => shown != null ? new[] { shown } : Enumerable.Empty<UIElement>();
    }

    public class SelectionChangedEventArgs : RoutedEventArgs
    {
        public IList AddedItems { get; }
        public IList RemovedItems { get; }
        public SelectionChangedEventArgs(IList removed, IList added) { RemovedItems = removed; AddedItems = added; }
    }
    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);

    public class ListBox : Selector
    {
        internal override UIElement ContainerFor(object item)
        {
            if (item is UIElement u && u.parent is ListBoxItem kept && kept.owner == this) return kept;
            var c = item as ListBoxItem ?? new ListBoxItem { Content = ItemTemplate == null ? item : base.ContainerFor(item), DataContext = item };
            c.owner = this;
            return c;
        }
    }

    public class ListBoxItem : ContentControl
    {
        internal Selector owner;
        internal override void OnMouse(string kind, MouseEventArgs e)
        {
            if (kind == "up" && owner != null) owner.SelectedIndex = owner.containers.IndexOf(this);
        }
    }

    /// <summary>Plays nothing: a sound prints `sound: name`.</summary>
    public class MediaElement : FrameworkElement
    {
        public Uri Source { get; set; }
        public bool AutoPlay { get; set; } = true;
        public double Volume { get; set; } = 0.5;
        public void Play() => PhoneStandIn.PhoneHost.Print("sound: " + Source?.OriginalString);
        /// <summary>
        /// Stop and Pause do nothing. Setting Source with AutoPlay true starts nothing either; only
        /// Play prints. In Silverlight, AutoPlay starts playback once the source opens.
        /// </summary>
        public void Stop() { }
        public void Pause() { }
    }

    public class ProgressBar : RangeBase { public bool IsIndeterminate { get; set; } }
}

namespace System.Windows.Controls.Primitives
{
    using System.Windows.Controls;

    public abstract class ButtonBase : ContentControl
    {
        public event RoutedEventHandler Click;
        public bool IsPressed { get; private set; }
        protected virtual void OnClick() => Click?.Invoke(this, new RoutedEventArgs { OriginalSource = this });
        internal void PerformClick() { if (IsEnabled) OnClick(); }
        internal void ClearPressed() => IsPressed = false;
        internal override void OnMouse(string kind, MouseEventArgs e)
        {
            if (kind == "down") { IsPressed = true; e.Handled = true; }
            else if (kind == "up" && IsPressed) { IsPressed = false; e.Handled = true; PerformClick(); }
        }
    }

    public class ToggleButton : ButtonBase
    {
        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register("IsChecked", typeof(bool?), typeof(ToggleButton), new PropertyMetadata(false, (d, e) => ((ToggleButton)d).CheckedChanged((bool?)e.NewValue)));
        public bool? IsChecked { get => (bool?)GetValue(IsCheckedProperty); set => SetValue(IsCheckedProperty, value); }
        public event RoutedEventHandler Checked;
        public event RoutedEventHandler Unchecked;
        void CheckedChanged(bool? v)
        {
            // A null IsChecked raises Unchecked here, where Silverlight raises Indeterminate; this
            // stub has no Indeterminate event and no IsThreeState.
            if (v == true) Checked?.Invoke(this, new RoutedEventArgs { OriginalSource = this });
            else Unchecked?.Invoke(this, new RoutedEventArgs { OriginalSource = this });
        }
        protected virtual void OnToggle() => IsChecked = IsChecked != true;
        protected override void OnClick() { OnToggle(); base.OnClick(); }
    }

    public abstract class RangeBase : Control
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(double), typeof(RangeBase), null);
        /// <summary>
        /// Value is not clamped, since there is no Minimum or Maximum as Silverlight's RangeBase
        /// has.
        /// </summary>
        public double Value { get => (double)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }
    }

    public abstract class Selector : ItemsControl
    {
        int selectedIndex = -1;
        public event SelectionChangedEventHandler SelectionChanged;
        public int SelectedIndex
        {
            get => selectedIndex;
            set
            {
                if (value == selectedIndex) return;
                var old = SelectedItem;
                selectedIndex = value;
                var items = AllItems.ToList();
                SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(old == null ? new object[0] : new[] { old }, SelectedItem == null ? new object[0] : new[] { SelectedItem }));
            }
        }
        public object SelectedItem
        {
            get { var items = AllItems.ToList(); return selectedIndex >= 0 && selectedIndex < items.Count ? items[selectedIndex] : null; }
            set => SelectedIndex = AllItems.ToList().IndexOf(value);
        }
        /// <summary>
        /// When the selected item falls off the end, the index resets to -1 without raising
        /// SelectionChanged, which Silverlight would raise. A removal before the selection leaves
        /// the index pointing at a different item, where Silverlight keeps the same item selected.
        /// </summary>
        internal override void OnItemsChanged() { if (selectedIndex >= AllItems.Count()) selectedIndex = -1; }
    }

}
