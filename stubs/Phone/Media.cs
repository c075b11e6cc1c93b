// Stand-in for Silverlight's System.Windows.Media and Shapes: brushes, colours, transforms with the
// real matrix math, the visual tree helper and the per-frame Rendering event. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Markup;

namespace System.Windows.Media
{
    public struct Color
    {
        public byte A, R, G, B;
        public static Color FromArgb(byte a, byte r, byte g, byte b) => new Color { A = a, R = r, G = g, B = b };
        public override string ToString() => $"#{A:X2}{R:X2}{G:X2}{B:X2}";
        public static bool operator ==(Color x, Color y) => x.A == y.A && x.R == y.R && x.G == y.G && x.B == y.B;
        public static bool operator !=(Color x, Color y) => !(x == y);
        public override bool Equals(object o) => o is Color c && c == this;
        public override int GetHashCode() => (A << 24) | (R << 16) | (G << 8) | B;
    }

    /// <summary>
    /// Only seven of Silverlight's named colours are properties here; Brown, Cyan, Gray, Magenta,
    /// Purple, Transparent and the others exist only through TryParse's lookup in
    /// System.Drawing.Color.
    /// </summary>
    public static class Colors
    {
        public static Color Black => Color.FromArgb(255, 0, 0, 0);
        public static Color White => Color.FromArgb(255, 255, 255, 255);
        public static Color Red => Color.FromArgb(255, 255, 0, 0);
        public static Color Green => Color.FromArgb(255, 0, 128, 0);
        public static Color Blue => Color.FromArgb(255, 0, 0, 255);
        public static Color Yellow => Color.FromArgb(255, 255, 255, 0);
        public static Color Orange => Color.FromArgb(255, 255, 165, 0);

        /// <summary>
        /// Hex forms: #RRGGBB gets alpha FF and #RGB doubles each digit, so #F80 becomes #FFFF8800.
        /// A name that is not one of the seven properties is looked up among System.Drawing.Color's
        /// named colours.
        /// </summary>
        internal static bool TryParse(string s, out Color c)
        {
            s = s.Trim();
            if (s.StartsWith("#"))
            {
                var hex = s.Substring(1);
                if (hex.Length == 6) hex = "FF" + hex;
                if (hex.Length == 3) hex = "FF" + string.Concat(hex.Select(ch => new string(ch, 2)));
                var v = Convert.ToUInt32(hex, 16);
                c = Color.FromArgb((byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v);
                return true;
            }
            var known = typeof(Colors).GetProperty(s, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
            if (known != null) { c = (Color)known.GetValue(null); return true; }
            var sys = typeof(System.Drawing.Color).GetProperty(s, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase);
            if (sys != null) { var d = (System.Drawing.Color)sys.GetValue(null); c = Color.FromArgb(d.A, d.R, d.G, d.B); return true; }
            c = default; return false;
        }
    }

    public abstract class Brush : DependencyObject
    {
        public double Opacity { get; set; } = 1;
    }

    public class SolidColorBrush : Brush
    {
        public static readonly DependencyProperty ColorProperty = DependencyProperty.Register("Color", typeof(Color), typeof(SolidColorBrush), null);
        public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }
        public SolidColorBrush() { }
        public SolidColorBrush(Color c) { Color = c; }
        public override string ToString() => Color.ToString();
    }

    public class GradientStop : DependencyObject { public Color Color { get; set; } public double Offset { get; set; } }
    public class GradientStopCollection : List<GradientStop> { }

    [ContentProperty("GradientStops")]
    public abstract class GradientBrush : Brush { public GradientStopCollection GradientStops { get; set; } = new GradientStopCollection(); }
    public class RadialGradientBrush : GradientBrush { }

    public enum Stretch { None, Fill, Uniform, UniformToFill }
    public class FontFamily
    {
        public string Source { get; }
        public FontFamily(string s) { Source = s; }
        public override string ToString() => Source;
    }

    public class PointCollection : List<Point> { }
    public class DoubleCollection : List<double> { }

    public abstract class Geometry : DependencyObject { }
    public class PathGeometry : Geometry { public List<PathFigure> Figures { get; set; } = new List<PathFigure>(); }
    [ContentProperty("Segments")]
    public class PathFigure : DependencyObject { public Point StartPoint { get; set; } public List<PathSegment> Segments { get; set; } = new List<PathSegment>(); }
    public abstract class PathSegment : DependencyObject { }
    public class PolyLineSegment : PathSegment { public PointCollection Points { get; set; } = new PointCollection(); }

    /// <summary>Affine matrix, row-vector convention: p' = p * M.</summary>
    public struct Matrix
    {
        public double M11, M12, M21, M22, OffsetX, OffsetY;
        public Matrix(double m11, double m12, double m21, double m22, double ox, double oy) { M11 = m11; M12 = m12; M21 = m21; M22 = m22; OffsetX = ox; OffsetY = oy; }
        public static Matrix Identity => new Matrix(1, 0, 0, 1, 0, 0);
        public static Matrix Multiply(Matrix a, Matrix b) => new Matrix(
            a.M11 * b.M11 + a.M12 * b.M21, a.M11 * b.M12 + a.M12 * b.M22,
            a.M21 * b.M11 + a.M22 * b.M21, a.M21 * b.M12 + a.M22 * b.M22,
            a.OffsetX * b.M11 + a.OffsetY * b.M21 + b.OffsetX, a.OffsetX * b.M12 + a.OffsetY * b.M22 + b.OffsetY);
        public Point Transform(Point p) => new Point(p.X * M11 + p.Y * M21 + OffsetX, p.X * M12 + p.Y * M22 + OffsetY);
        public void Invert()
        {
            var det = M11 * M22 - M12 * M21;
            if (det == 0) throw new InvalidOperationException("Matrix is not invertible.");
            var r = new Matrix(M22 / det, -M12 / det, -M21 / det, M11 / det, (M21 * OffsetY - M22 * OffsetX) / det, (M12 * OffsetX - M11 * OffsetY) / det);
            this = r;
        }
        public static bool operator ==(Matrix a, Matrix b) => a.M11 == b.M11 && a.M12 == b.M12 && a.M21 == b.M21 && a.M22 == b.M22 && a.OffsetX == b.OffsetX && a.OffsetY == b.OffsetY;
        public static bool operator !=(Matrix a, Matrix b) => !(a == b);
        public override bool Equals(object o) => o is Matrix m && m == this;
        public override int GetHashCode() => M11.GetHashCode() ^ OffsetX.GetHashCode() ^ OffsetY.GetHashCode();
    }

    public abstract class GeneralTransform : DependencyObject
    {
        public Point Transform(Point point) => Apply(point);
        internal abstract Point Apply(Point point);
        public Rect TransformBounds(Rect r)
        {
            var pts = new[] { Transform(new Point(r.Left, r.Top)), Transform(new Point(r.Right, r.Top)), Transform(new Point(r.Left, r.Bottom)), Transform(new Point(r.Right, r.Bottom)) };
            return new Rect(new Point(pts.Min(p => p.X), pts.Min(p => p.Y)), new Point(pts.Max(p => p.X), pts.Max(p => p.Y)));
        }
    }

    public abstract class Transform : GeneralTransform
    {
        public abstract Matrix Value { get; }
        internal override Point Apply(Point point) => Value.Transform(point);
    }

    public class MatrixTransform : Transform
    {
        public Matrix Matrix { get; set; } = Matrix.Identity;
        public override Matrix Value => Matrix;
    }

    public class TranslateTransform : Transform
    {
        public static readonly DependencyProperty XProperty = DependencyProperty.Register("X", typeof(double), typeof(TranslateTransform), null);
        public static readonly DependencyProperty YProperty = DependencyProperty.Register("Y", typeof(double), typeof(TranslateTransform), null);
        public double X { get => (double)GetValue(XProperty); set => SetValue(XProperty, value); }
        public double Y { get => (double)GetValue(YProperty); set => SetValue(YProperty, value); }
        public override Matrix Value => new Matrix(1, 0, 0, 1, X, Y);
    }

    public class RotateTransform : Transform
    {
        public static readonly DependencyProperty AngleProperty = DependencyProperty.Register("Angle", typeof(double), typeof(RotateTransform), null);
        public double Angle { get => (double)GetValue(AngleProperty); set => SetValue(AngleProperty, value); }
        public double CenterX { get; set; }
        public double CenterY { get; set; }
        public override Matrix Value
        {
            get
            {
                double r = Angle * Math.PI / 180, c = Math.Cos(r), s = Math.Sin(r);
                return new Matrix(c, s, -s, c, CenterX - CenterX * c + CenterY * s, CenterY - CenterX * s - CenterY * c);
            }
        }
    }

    public class TransformCollection : Collection<Transform> { }

    [ContentProperty("Children")]
    public class TransformGroup : Transform
    {
        public TransformCollection Children { get; set; } = new TransformCollection();
        public override Matrix Value => Children.Aggregate(Matrix.Identity, (m, t) => Matrix.Multiply(m, t.Value));
    }

    public static class VisualTreeHelper
    {
        public static DependencyObject GetParent(DependencyObject reference) => (reference as UIElement)?.parent;
        public static int GetChildrenCount(DependencyObject reference) => (reference as UIElement)?.VisualChildren.Count() ?? 0;
        public static DependencyObject GetChild(DependencyObject reference, int childIndex) => ((UIElement)reference).VisualChildren.ElementAt(childIndex);
    }

    /// <summary>Raised once a frame by the phone stand-in.</summary>
    public static class CompositionTarget
    {
        public static event EventHandler Rendering;
        internal static void Raise() => Rendering?.Invoke(null, EventArgs.Empty);
        internal static void Reset() => Rendering = null;
    }
}

namespace System.Windows.Shapes
{
    using System.Windows.Media;

    public abstract class Shape : FrameworkElement
    {
        public static readonly DependencyProperty FillProperty = DependencyProperty.Register("Fill", typeof(Brush), typeof(Shape), null);
        public static readonly DependencyProperty StrokeProperty = DependencyProperty.Register("Stroke", typeof(Brush), typeof(Shape), null);
        public static readonly DependencyProperty StrokeThicknessProperty = DependencyProperty.Register("StrokeThickness", typeof(double), typeof(Shape), new PropertyMetadata(1.0));
        public Brush Fill { get => (Brush)GetValue(FillProperty); set => SetValue(FillProperty, value); }
        public Brush Stroke { get => (Brush)GetValue(StrokeProperty); set => SetValue(StrokeProperty, value); }
        public double StrokeThickness { get => (double)GetValue(StrokeThicknessProperty); set => SetValue(StrokeThicknessProperty, value); }
        public Stretch Stretch { get; set; }
        public DoubleCollection StrokeDashArray { get; set; }
    }

    public class Rectangle : Shape { public double RadiusX { get; set; } public double RadiusY { get; set; } }
    public class Ellipse : Shape { }
    public class Line : Shape
    {
        public double X1 { get; set; }
        public double Y1 { get; set; }
        public double X2 { get; set; }
        public double Y2 { get; set; }
        internal override Size NaturalSize() => new Size(Math.Max(X1, X2), Math.Max(Y1, Y2));
    }
    public class Path : Shape { public Geometry Data { get; set; } }
}
