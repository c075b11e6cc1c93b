/*
 * Lets the user draw a route with the mouse from the attached element, then moves the element
 * along it. A press captures the mouse and starts a dashed white Path on the parent Canvas. Each
 * move while drawing adds one straight piece from the previous point. The release optionally
 * removes the Path and hands it to MoveObject. MoveObject turns the drawn points into a Storyboard
 * that animates Canvas.Left, Canvas.Top and a rotation, timing each point by its distance along
 * the route at PixelPerSecond.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Windows.Media.Animation;
using System.Windows.Media;
using System.Windows.Shapes;

namespace GameLogic.Dev
{
    /// <summary>
    /// Needs the associated element to sit directly in a Canvas, since positions are set through
    /// Canvas.Left and Canvas.Top.
    /// </summary>
    public class MoveObjectOnPathBehavior : Behavior<FrameworkElement>
    {
        /// <summary>
        /// By default the path is hidden on release and the speed is 100 pixels per second.
        /// </summary>
        public static readonly DependencyProperty HidePathAfterMouseUpProperty = DependencyProperty.Register("HidePathAfterMouseUp", typeof(bool), typeof(MoveObjectOnPathBehavior), new PropertyMetadata(true));
        public static readonly DependencyProperty PixelPerSecondProperty = DependencyProperty.Register("PixelPerSecond", typeof(double), typeof(MoveObjectOnPathBehavior), new PropertyMetadata(100.0));

        /// <summary>
        /// The Canvas parent; pointer positions are taken relative to it, the same space that
        /// Canvas.Left and Canvas.Top use.
        /// </summary>
        private Canvas LayoutRoot;
        /// <summary>
        /// True from a press on the element until its release, and moves outside that span add no
        /// points.
        /// </summary>
        private bool _isDrawing = false;

        /// <summary>
        /// End of the last piece drawn, where the next piece starts, and null when not drawing.
        /// </summary>
        private Point? _lastPoint;

        private Path _currentPath;
        private PathGeometry _pathGeometry;
        private PathFigure _pathFigure;
        private PolyLineSegment _polyLineSegment;

        protected override void OnAttached()
        {
            base.OnAttached();

            // I handle this to get a reference to the Panel
            AssociatedObject.Loaded += (s1, e1) => {

                if (!(AssociatedObject.Parent is Canvas))
                    throw new Exception("Parent of associated object must be canvas.");

                // The mouse handlers are added at the first Loaded only; a later one (after
                // navigating back) just takes the parent again.
                var firstLoad = LayoutRoot == null;
                LayoutRoot = AssociatedObject.Parent as Canvas;
                if (!firstLoad) return;

                AssociatedObject.MouseLeftButtonDown += (s, e) =>
                {
                    // Capturing keeps move and release events coming to the element while the
                    // pointer is outside it.
                    AssociatedObject.CaptureMouse();
                    StartDrawing(e.GetPosition(LayoutRoot));
                };

                AssociatedObject.MouseMove += (s, e) =>
                {
                    if (_isDrawing)
                    {
                        AddPoint(e.GetPosition(LayoutRoot));
                    }
                };

                AssociatedObject.MouseLeftButtonUp += (s, e) =>
                {
                    // A release that no press on the element began draws nothing.
                    if (!_isDrawing) return;

                    if (HidePathAfterMouseUp)
                    {
                        // The Path leaves the Canvas, but MoveObject still reads its geometry, so
                        // the route is followed unseen.
                        LayoutRoot.Children.Remove(_currentPath);
                    }

                    AssociatedObject.ReleaseMouseCapture();

                    StopDrawing();
                };
            };
        }

        /// <summary>
        /// Gets or sets a value indicating if the path should be hide after
        /// the mouse left button is released.
        /// </summary>
        public bool HidePathAfterMouseUp
        {
            get { return (bool)GetValue(HidePathAfterMouseUpProperty); }
            set { SetValue(HidePathAfterMouseUpProperty, value); }
        }

        private void StartDrawing(Point point)
        {
            // Each press builds a new Path and geometry, and an earlier Path that was not hidden
            // stays on the Canvas.
            _currentPath = new Path();
            _currentPath.StrokeThickness = 5;
            _currentPath.Stroke = new SolidColorBrush(Colors.White);
            _currentPath.StrokeDashArray = new DoubleCollection() { 2.0, 1.0 };

            _pathGeometry = new PathGeometry();

            _currentPath.Data = _pathGeometry;
            LayoutRoot.Children.Add(_currentPath);

            // The first figure holds only the press point and no segments, so MoveObject, which
            // walks segment points, never keys the press point itself.
            _pathFigure = new PathFigure();
            _pathFigure.StartPoint = point;

            _lastPoint = point;

            _pathGeometry.Figures.Add(_pathFigure);

            _isDrawing = true;
        }

        private void OnPathDrawn()
        {
            MoveObject(_currentPath, AssociatedObject, PixelPerSecond);
        }

        /// <summary>
        /// Gets or sets the movement speed in pixel per second.
        /// </summary>
        public double PixelPerSecond
        {
            get { return (double)GetValue(PixelPerSecondProperty); }
            set { SetValue(PixelPerSecondProperty, value); }
        }

        /// <summary>
        /// The rotate transform turns the element about its center, and the translate shifts it up
        /// and left by half its size, so Canvas.Left and Canvas.Top mark its center. The rotate
        /// transform must stay first in the group, since the angle animation addresses Children[0].
        /// </summary>
        private void MoveObject(Path path, FrameworkElement element, double pixelPerSecond)
        {
            element.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            element.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;

            // Define movement transforms
            var transformGroup = new TransformGroup();

            var rotateTransform = new RotateTransform();

            rotateTransform.CenterX = element.ActualWidth / 2;
            rotateTransform.CenterY = element.ActualHeight / 2;

            transformGroup.Children.Add(rotateTransform);

            var centerOffsetTransform = new TranslateTransform();

            centerOffsetTransform.X = -element.ActualWidth / 2;
            centerOffsetTransform.Y = -element.ActualHeight / 2;

            transformGroup.Children.Add(centerOffsetTransform);

            element.RenderTransform = transformGroup;

            // Remove existing animation
            if (element.Resources.Contains("MyAnimation"))
                element.Resources.Remove("MyAnimation");

            double length = PathHelper.GetPathLength(path);
            // For example, a route 300 pixels long at 100 pixels per second lasts 3 seconds.
            double duration = length / pixelPerSecond;

            // SetTargetName below needs a name, and the GUID suffix keeps generated names
            // distinct.
            if (element.Name == string.Empty)
            {
                element.Name = "Dummy" + Guid.NewGuid();
            }

            var storyboard = new Storyboard();

            // Left

            var leftAnimation = new DoubleAnimationUsingKeyFrames();

            Storyboard.SetTargetProperty(leftAnimation, new PropertyPath("(Canvas.Left)"));
            Storyboard.SetTargetName(leftAnimation, element.Name);

            storyboard.Children.Add(leftAnimation);

            // Top

            var topAnimation = new DoubleAnimationUsingKeyFrames();

            Storyboard.SetTargetProperty(topAnimation, new PropertyPath("(Canvas.Top)"));
            Storyboard.SetTargetName(topAnimation, element.Name);

            storyboard.Children.Add(topAnimation);

            // Angle

            var angleAnimation = new DoubleAnimationUsingKeyFrames();

            Storyboard.SetTargetProperty(angleAnimation, new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[0].(RotateTransform.Angle)"));
            Storyboard.SetTargetName(angleAnimation, element.Name);

            storyboard.Children.Add(angleAnimation);

            // totalDistance sums straight distances between consecutive segment points, lastPoint
            // only marks that the time-zero keyframes are set, and lastFigurePoint is the previous
            // point visited.
            double totalDistance = 0;
            Point? lastFigurePoint = new Point?();
            Point? lastPoint = new Point?();

            var pathGeo = path.Data as PathGeometry;
            foreach (var figure in pathGeo.Figures)
            {
                foreach (var pathSegment in figure.Segments)
                {
                    // AddPoint only ever adds PolyLineSegments, so the cast holds for paths drawn
                    // by this behavior.
                    var polyLineSegment = pathSegment as PolyLineSegment;

                    foreach (var point in polyLineSegment.Points)
                    {
                        // The first segment point, which is the first position after the press, is
                        // placed at time zero.
                        if (lastPoint == null)
                        {
                            lastPoint = point;

                            var startTime = new TimeSpan(0, 0, 0);

                            var startFrameLeft = new LinearDoubleKeyFrame()
                            {
                                KeyTime = startTime,
                                Value = point.X
                            };

                            leftAnimation.KeyFrames.Add(startFrameLeft);

                            var startFrameTop = new LinearDoubleKeyFrame()
                            {
                                KeyTime = startTime,
                                Value = point.Y
                            };

                            topAnimation.KeyFrames.Add(startFrameTop);
                        }

                        if (lastFigurePoint != null)
                        {
                            var distance = PathHelper.Distance2D(point, lastFigurePoint.Value);

                            totalDistance += distance;

                            // Each keyframe's time is its share of the total distance times the
                            // total duration. Halfway along a 3 second route gives 1.5 seconds; a
                            // route of no length (points all at the press) gives 0.
                            var durationStage = length > 0 ? totalDistance / length * duration : 0;
                            // Converted to whole milliseconds by truncation, so 1.2345 seconds
                            // becomes 1234 ms.
                            var durationStageAsInt = (int)(durationStage * 1000);

                            var time = new TimeSpan(0, 0, 0, 0, durationStageAsInt);

                            // Only the angle comes from this lookup at the distance travelled; the
                            // position keyframes use the drawn point itself.
                            var extendedPoint = PathHelper.GetPosition(path, totalDistance);

                            var keyFrameLeft = new LinearDoubleKeyFrame()
                            {
                                KeyTime = time,
                                Value = point.X
                            };

                            leftAnimation.KeyFrames.Add(keyFrameLeft);

                            var keyFrameTop = new LinearDoubleKeyFrame()
                            {
                                KeyTime = time,
                                Value = point.Y
                            };

                            topAnimation.KeyFrames.Add(keyFrameTop);

                            // When PathHelper gives no position, this point gets no angle keyframe
                            // and the angle animates straight between its neighbours.
                            if (extendedPoint != null)
                            {
                                var keyFrameAngle = new LinearDoubleKeyFrame()
                                {
                                    KeyTime = time,
                                    Value = extendedPoint.Angle
                                };

                                angleAnimation.KeyFrames.Add(keyFrameAngle);
                            }
                        }

                        lastFigurePoint = point;
                    }
                }
            }

            // Stored under the same key that is removed above, so each new route replaces the
            // stored storyboard.
            element.Resources.Add("MyAnimation", storyboard);
            storyboard.Begin();
        }

        private void StopDrawing()
        {
            _isDrawing = false;
            // Drawing state ends before the route is handed to MoveObject.
            _lastPoint = null;

            OnPathDrawn();
        }

        private void AddPoint(Point point)
        {
            // Each move adds a separate figure from the previous point to the new one, holding one
            // PolyLineSegment with a single point, so the geometry is a chain of one-line figures
            // in drawing order.
            _pathFigure = new PathFigure();

            // While drawing, StartDrawing or the previous call has always set _lastPoint.
            if (_lastPoint != null)
                _pathFigure.StartPoint = _lastPoint.Value;

            _pathGeometry.Figures.Add(_pathFigure);

            _polyLineSegment = new PolyLineSegment();
            _polyLineSegment.Points.Add(point);

            _pathFigure.Segments.Add(_polyLineSegment);

            _lastPoint = point;
        }
    }
}
