// Stand-in for Silverlight's element tree: UIElement, FrameworkElement, the tree walk that applies
// templates and raises Loaded/Unloaded, and plain layout on a 480x800 screen (README.md); no drawing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace System.Windows
{
    /// <summary>
    /// Elements form a tree linked through parent. AddChild and RemoveChild take a subtree live or
    /// dead through GoLive and GoDead, which refresh bindings on the way down and fire Loaded and
    /// Unloaded on children before their parent. Sizes are worked out on each read of ActualWidth
    /// and ActualHeight from Width, alignment, margins and the parent's slot. ToRoot chains
    /// OffsetInParent and render transforms up to the root for TransformToVisual. ArrangePass calls
    /// ArrangeOverride parents first, and pointer capture and position sit in InputState.
    /// </summary>
    public abstract class UIElement : DependencyObject
    {
        public static readonly DependencyProperty VisibilityProperty = DependencyProperty.Register("Visibility", typeof(Visibility), typeof(UIElement), null);
        public static readonly DependencyProperty OpacityProperty = DependencyProperty.Register("Opacity", typeof(double), typeof(UIElement), new PropertyMetadata(1.0));
        public static readonly DependencyProperty RenderTransformProperty = DependencyProperty.Register("RenderTransform", typeof(Transform), typeof(UIElement), null);
        public static readonly DependencyProperty RenderTransformOriginProperty = DependencyProperty.Register("RenderTransformOrigin", typeof(Point), typeof(UIElement), null);
        public static readonly DependencyProperty IsHitTestVisibleProperty = DependencyProperty.Register("IsHitTestVisible", typeof(bool), typeof(UIElement), new PropertyMetadata(true));

        public Visibility Visibility { get => (Visibility)GetValue(VisibilityProperty); set => SetValue(VisibilityProperty, value); }
        public double Opacity { get => (double)GetValue(OpacityProperty); set => SetValue(OpacityProperty, value); }
        public Transform RenderTransform { get => (Transform)GetValue(RenderTransformProperty); set => SetValue(RenderTransformProperty, value); }
        public Point RenderTransformOrigin { get => (Point)GetValue(RenderTransformOriginProperty); set => SetValue(RenderTransformOriginProperty, value); }
        public bool IsHitTestVisible { get => (bool)GetValue(IsHitTestVisibleProperty); set => SetValue(IsHitTestVisibleProperty, value); }

        public event MouseButtonEventHandler MouseLeftButtonDown;
        public event MouseButtonEventHandler MouseLeftButtonUp;
        public event MouseEventHandler MouseMove;
        public event MouseEventHandler LostMouseCapture;
        public event KeyEventHandler KeyDown;
        public event KeyEventHandler KeyUp;
        public event EventHandler<ManipulationStartedEventArgs> ManipulationStarted;
        public event EventHandler<ManipulationCompletedEventArgs> ManipulationCompleted;

        internal UIElement parent;
        internal bool isLive, deferLive;

        internal virtual IEnumerable<UIElement> VisualChildren => Enumerable.Empty<UIElement>();
        internal override DependencyObject InheritanceParent => parent;

        /// <summary>
        /// Takes capture with no conditions and always returns true, whereas Silverlight can refuse
        /// capture and return false.
        /// </summary>
        public bool CaptureMouse() { InputState.Captured = this; return true; }
        public void ReleaseMouseCapture()
        {
            if (InputState.Captured != this) return;
            InputState.Captured = null;
            LostMouseCapture?.Invoke(this, new MouseEventArgs(InputState.Position));
        }

        public GeneralTransform TransformToVisual(UIElement visual)
        {
            var m = ToRoot();
            if (visual != null)
            {
                var v = visual.ToRoot();
                v.Invert();
                m = Matrix.Multiply(m, v);
            }
            return new MatrixTransform { Matrix = m };
        }

        /// <summary>Offset within the visual parent: Canvas.Left/Top on a Canvas, else the layout slot.</summary>
        internal virtual Point OffsetInParent() => new Point(0, 0);

        internal Matrix ToRoot()
        {
            var m = Matrix.Identity;
            for (var e = this; e != null; e = e.parent)
            {
                if (e.RenderTransform != null)
                {
                    var fe = e as FrameworkElement;
                    double ox = e.RenderTransformOrigin.X * (fe?.ActualWidth ?? 0), oy = e.RenderTransformOrigin.Y * (fe?.ActualHeight ?? 0);
                    m = Matrix.Multiply(m, new Matrix(1, 0, 0, 1, -ox, -oy));
                    m = Matrix.Multiply(m, e.RenderTransform.Value);
                    m = Matrix.Multiply(m, new Matrix(1, 0, 0, 1, ox, oy));
                }
                var o = e.OffsetInParent();
                m = Matrix.Multiply(m, new Matrix(1, 0, 0, 1, o.X, o.Y));
            }
            return m;
        }

        /// <summary>
        /// Both do nothing here, whereas Silverlight runs a measure and arrange pass; here sizes
        /// come from ActualWidth and ActualHeight when read, and ArrangeOverride runs only from
        /// ArrangePass.
        /// </summary>
        public void UpdateLayout() { }
        public void Arrange(Rect r) { }

        internal void AddChild(UIElement child)
        {
            if (child == null) return;
            if (child.parent != null && child.parent != this)
                throw new InvalidOperationException("Element is already the child of another element.");
            child.parent = this;
            if (isLive && !deferLive) child.GoLive();
        }

        internal void RemoveChild(UIElement child)
        {
            if (child == null || child.parent != this) return;
            child.parent = null;
            if (child.isLive) child.GoDead();
        }

        internal void GoLive()
        {
            if (isLive) return;
            isLive = true;
            (this as FrameworkElement)?.BeforeLoaded();
            foreach (var c in VisualChildren.ToList()) c.GoLive();
            (this as FrameworkElement)?.RaiseLoaded();
        }

        internal void GoDead()
        {
            if (!isLive) return;
            isLive = false;
            foreach (var c in VisualChildren.ToList()) c.GoDead();
            (this as FrameworkElement)?.RaiseUnloaded();
        }

        internal void RaiseMouse(string kind, MouseEventArgs e)
        {
            switch (kind)
            {
                case "down": MouseLeftButtonDown?.Invoke(this, (MouseButtonEventArgs)e); break;
                case "up": MouseLeftButtonUp?.Invoke(this, (MouseButtonEventArgs)e); break;
                case "move": MouseMove?.Invoke(this, e); break;
            }
            OnMouse(kind, e);
        }

        internal void RaiseManipulation(EventArgs e)
        {
            if (e is ManipulationStartedEventArgs s) ManipulationStarted?.Invoke(this, s);
            else if (e is ManipulationCompletedEventArgs c) ManipulationCompleted?.Invoke(this, c);
        }

        internal virtual void OnMouse(string kind, MouseEventArgs e) { }

        internal void RaiseKey(bool down, KeyEventArgs e)
        {
            if (down) KeyDown?.Invoke(this, e); else KeyUp?.Invoke(this, e);
        }
    }

    public class FrameworkElement : UIElement
    {
        public static readonly DependencyProperty WidthProperty = DependencyProperty.Register("Width", typeof(double), typeof(FrameworkElement), new PropertyMetadata(double.NaN));
        public static readonly DependencyProperty HeightProperty = DependencyProperty.Register("Height", typeof(double), typeof(FrameworkElement), new PropertyMetadata(double.NaN));
        public static readonly DependencyProperty MarginProperty = DependencyProperty.Register("Margin", typeof(Thickness), typeof(FrameworkElement), null);
        public static readonly DependencyProperty HorizontalAlignmentProperty = DependencyProperty.Register("HorizontalAlignment", typeof(HorizontalAlignment), typeof(FrameworkElement), new PropertyMetadata(HorizontalAlignment.Stretch));
        public static readonly DependencyProperty VerticalAlignmentProperty = DependencyProperty.Register("VerticalAlignment", typeof(VerticalAlignment), typeof(FrameworkElement), new PropertyMetadata(VerticalAlignment.Stretch));
        public static readonly DependencyProperty DataContextProperty = DependencyProperty.Register("DataContext", typeof(object), typeof(FrameworkElement), null);
        public static readonly DependencyProperty StyleProperty = DependencyProperty.Register("Style", typeof(Style), typeof(FrameworkElement), null);
        public static readonly DependencyProperty TagProperty = DependencyProperty.Register("Tag", typeof(object), typeof(FrameworkElement), null);
        public static readonly DependencyProperty NameProperty = DependencyProperty.Register("Name", typeof(string), typeof(FrameworkElement), new PropertyMetadata(""));

        static FrameworkElement() { DataContextProperty.Inherits = true; }

        public double Width { get => (double)GetValue(WidthProperty); set => SetValue(WidthProperty, value); }
        public double Height { get => (double)GetValue(HeightProperty); set => SetValue(HeightProperty, value); }
        public Thickness Margin { get => (Thickness)GetValue(MarginProperty); set => SetValue(MarginProperty, value); }
        public HorizontalAlignment HorizontalAlignment { get => (HorizontalAlignment)GetValue(HorizontalAlignmentProperty); set => SetValue(HorizontalAlignmentProperty, value); }
        public VerticalAlignment VerticalAlignment { get => (VerticalAlignment)GetValue(VerticalAlignmentProperty); set => SetValue(VerticalAlignmentProperty, value); }
        public object DataContext { get => GetValue(DataContextProperty); set => SetValue(DataContextProperty, value); }
        public Style Style { get => (Style)GetValue(StyleProperty); set => SetValue(StyleProperty, value); }
        public object Tag { get => GetValue(TagProperty); set => SetValue(TagProperty, value); }
        public string Name { get => (string)GetValue(NameProperty); set => SetValue(NameProperty, value); }
        public DependencyObject Parent => parent;

        ResourceDictionary resources;
        public ResourceDictionary Resources { get => resources ??= new ResourceDictionary(); set => resources = value; }
        internal bool HasResources => resources != null;

        /// <summary>x:Name scope of the XAML this element is the root of (page, user control, template).</summary>
        internal Dictionary<string, object> NameScope;
        internal readonly List<(object Target, object Property, Binding Binding)> bindings = new List<(object, object, Binding)>();
        internal FrameworkElement templatedParent;

        public event RoutedEventHandler Loaded;
        public event RoutedEventHandler Unloaded;

        /// <summary>
        /// Worked out again on each read from Width, alignment, margin and the parent's size, so it
        /// has a value before any layout pass, whereas Silverlight's ActualWidth stays 0 until
        /// layout has run.
        /// </summary>
        public double ActualWidth
        {
            get
            {
                if (!double.IsNaN(Width)) return Width;
                if (parent is Canvas || parent == null) return NaturalSize().Width;
                if (HorizontalAlignment != HorizontalAlignment.Stretch || parent is StackPanel { Orientation: Orientation.Horizontal }) return NaturalSize().Width;
                var p = parent as FrameworkElement;
                var m = Margin;
                var slot = p is Grid g ? g.CellWidth(this) : p.ActualWidth;
                return Math.Max(0, slot - m.Left - m.Right);
            }
        }

        public double ActualHeight
        {
            get
            {
                if (!double.IsNaN(Height)) return Height;
                if (parent is Canvas || parent == null) return NaturalSize().Height;
                if (VerticalAlignment != VerticalAlignment.Stretch || parent is StackPanel { Orientation: Orientation.Vertical }) return NaturalSize().Height;
                var p = parent as FrameworkElement;
                var m = Margin;
                var slot = p is Grid g ? g.CellHeight(this) : p.ActualHeight;
                return Math.Max(0, slot - m.Top - m.Bottom);
            }
        }

        /// <summary>Size without stretching: the explicit size, or what the content asks for.</summary>
        internal virtual Size NaturalSize()
        {
            double w = 0, h = 0;
            foreach (var c in VisualChildren.OfType<FrameworkElement>())
            {
                if (c.Visibility != Visibility.Visible) continue;
                var cw = !double.IsNaN(c.Width) ? c.Width : c.NaturalSize().Width;
                var ch = !double.IsNaN(c.Height) ? c.Height : c.NaturalSize().Height;
                w = Math.Max(w, cw + c.Margin.Left + c.Margin.Right);
                h = Math.Max(h, ch + c.Margin.Top + c.Margin.Bottom);
            }
            return new Size(w, h);
        }

        internal override Point OffsetInParent()
        {
            if (parent is Canvas) return new Point(Canvas.GetLeft(this), Canvas.GetTop(this));
            var p = parent as FrameworkElement;
            if (p == null) return new Point(0, 0);
            var slot = p.SlotOf(this);
            var m = Margin;
            double x = slot.X + m.Left, y = slot.Y + m.Top;
            // A stretched element of a set size is centred in its slot where it fits, as Silverlight does.
            if (HorizontalAlignment == HorizontalAlignment.Center) x = slot.X + (slot.Width - ActualWidth) / 2;
            else if (HorizontalAlignment == HorizontalAlignment.Right) x = slot.X + slot.Width - ActualWidth - m.Right;
            else if (HorizontalAlignment == HorizontalAlignment.Stretch && !double.IsNaN(Width)) x += Math.Max(0, (slot.Width - m.Left - m.Right - Width) / 2);
            if (VerticalAlignment == VerticalAlignment.Center) y = slot.Y + (slot.Height - ActualHeight) / 2;
            else if (VerticalAlignment == VerticalAlignment.Bottom) y = slot.Y + slot.Height - ActualHeight - m.Bottom;
            else if (VerticalAlignment == VerticalAlignment.Stretch && !double.IsNaN(Height)) y += Math.Max(0, (slot.Height - m.Top - m.Bottom - Height) / 2);
            return new Point(x, y);
        }

        /// <summary>The layout slot a child gets inside this element.</summary>
        internal virtual Rect SlotOf(FrameworkElement child) => new Rect(0, 0, ActualWidth, ActualHeight);

        public object FindName(string name)
        {
            for (DependencyObject e = this; e != null; e = (e as UIElement)?.parent)
                if (e is FrameworkElement fe && fe.NameScope != null && fe.NameScope.TryGetValue(name, out var found))
                    return found;
            return FindInTree(this, name);
        }

        static object FindInTree(UIElement e, string name)
        {
            if (e is FrameworkElement fe && fe.Name == name) return fe;
            foreach (var c in e.VisualChildren)
            {
                var r = FindInTree(c, name);
                if (r != null) return r;
            }
            return null;
        }

        internal override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.Property == DataContextProperty) Bind.Refresh(this);
            else if (e.Property == StyleProperty && e.NewValue is Style s) s.ApplyTo(this);
        }

        internal virtual void BeforeLoaded() { Bind.Refresh(this, false); }

        internal void RaiseLoaded()
        {
            Loaded?.Invoke(this, new RoutedEventArgs { OriginalSource = this });
        }

        internal void RaiseUnloaded() => Unloaded?.Invoke(this, new RoutedEventArgs { OriginalSource = this });

        protected virtual Size ArrangeOverride(Size finalSize) => finalSize;

        /// <summary>The arrange pass: each visible element's ArrangeOverride gets its final size, parents first.</summary>
        internal void ArrangePass()
        {
            if (Visibility != Visibility.Visible) return;
            ArrangeOverride(new Size(ActualWidth, ActualHeight));
            foreach (var c in VisualChildren.OfType<FrameworkElement>().ToList()) c.ArrangePass();
        }

        /// <summary>Text shown for this element by the `screen` verb.</summary>
        internal virtual string ScreenText => null;
    }

    /// <summary>Input state shared by the host's pointer and the elements.</summary>
    internal static class InputState
    {
        internal static UIElement Captured;
        internal static Point Position;
    }
}
