/*
 * Lets the user draw freehand strokes by holding the button or finger down, and reports each
 * finished stroke. A press starts a new dashed white Path on the canvas. Each move while drawing
 * appends a short piece from the previous point to the current one. The release stops drawing and
 * raises PathDrawn with that Path. Earlier strokes stay visible because every press adds another
 * Path to the canvas.
 */
using System;
using GameLogic.Dev;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows;
using System.Windows.Media;

namespace TestUi.Tests.Controls {
    public class DrawPathControl : UserControl {
        private Canvas LayoutRoot;
        private bool _isDrawing;
        /// <summary>
        /// Holds the previous point of the stroke being drawn; it is set to null when a stroke
        /// ends.
        /// </summary>
        private Point? _lastPoint;
        private Path _currentPath;
        private PathGeometry _pathGeometry;
        private PathFigure _pathFigure;
        private PolyLineSegment _polyLineSegment;
        
        public DrawPathControl() {
            _isDrawing = false;

            LayoutRoot = new Canvas();
            this.Content = LayoutRoot;
            // A non-null background makes the whole control area hit-testable, so presses on empty
            // space still raise the mouse events.
            this.Background = new SolidColorBrush(Colors.Black);
            // The capture brings the release here even when it happens outside the control.
            this.MouseLeftButtonDown += (s, e) => { CaptureMouse(); StartDrawing(e.GetPosition(this)); };
            this.MouseLeftButtonUp += (s, e) => StopDrawing();
            this.MouseMove += (s, e) => {
                if(_isDrawing) {
                    AddPoint(e.GetPosition(this));
                }
            };
        }

        private void StartDrawing(Point point) {
            _currentPath = new Path();
            _currentPath.StrokeThickness = 5;
            _currentPath.Stroke = new SolidColorBrush(Colors.White);
            _currentPath.StrokeDashArray = new DoubleCollection() { 2, 1 };
            _pathGeometry = new PathGeometry();
            _currentPath.Data = _pathGeometry;

            LayoutRoot.Children.Add(_currentPath);

            _pathFigure = new PathFigure();
            _pathFigure.StartPoint = point;
            _lastPoint = point;
            _pathGeometry.Figures.Add(_pathFigure);

            _isDrawing = true;
        }

        public event EventHandler<PathDrawnEventArgs> PathDrawn;

        private void OnPathDrawn() {
            if(PathDrawn != null) {
                PathDrawnEventArgs args = new PathDrawnEventArgs();
                args.Path = _currentPath;
                args.Parent = this;
                PathDrawn(this, args);
            }
        }

        /// <summary>
        /// Runs on every release and raises PathDrawn with whichever Path the last press created.
        /// </summary>
        private void StopDrawing() {
            _isDrawing = false;
            _lastPoint = null;
            OnPathDrawn();
        }

        private void AddPoint(Point point) {
            // Each move adds its own figure starting at the previous point, holding a polyline
            // with one point. A stroke with n moves therefore has n+1 figures, and the first one
            // holds only the press point as its StartPoint.
            _pathFigure = new PathFigure();

            if(_lastPoint.HasValue) {
                _pathFigure.StartPoint = _lastPoint.Value;
            }

            _pathGeometry.Figures.Add(_pathFigure);
            _polyLineSegment = new PolyLineSegment();
            _polyLineSegment.Points.Add(point);
            _pathFigure.Segments.Add(_polyLineSegment);

            _lastPoint = point;
        }
    }
}
