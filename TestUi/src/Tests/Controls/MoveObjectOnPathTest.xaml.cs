/*
 * Animates an element along each stroke drawn on the page's drawing control. MoveObject positions
 * the element so its centre follows the stroke. It builds a storyboard with key frames for
 * Canvas.Left, Canvas.Top and the rotation angle, then starts it. The total duration is the path
 * length divided by pixelPerSecond. Each point's key time is the same fraction of that duration as
 * the fraction of the length travelled to reach it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using GameLogic.Dev;
using GameLogic.Controls;
using GameLogic;
using Microsoft.Phone.Controls;

namespace TestUi.Tests.Controls {
    public partial class MoveObjectOnPathTest : PhoneApplicationPage {
        public MoveObjectOnPathTest() {
            InitializeComponent();

            // At 100 pixels per second, a 250-pixel stroke takes 2.5 seconds.
            _drawPath.PathDrawn += (s, e) => MoveObject(e.Path, _ellipse, 100);
        }

        private void MoveObject(Path path, FrameworkElement element, double pixelPerSecond) {
            element.VerticalAlignment = VerticalAlignment.Top;
            element.HorizontalAlignment = HorizontalAlignment.Left;
            // The rotation must be the group's first child, because the angle animation's property
            // path reaches it as Children[0]. Rotating about the centre turns the element in
            // place. Translating by minus half the size puts its centre, not its top-left corner,
            // on the animated Left/Top point.
            TransformGroup group = new TransformGroup();
            RotateTransform rt = new RotateTransform();
            rt.CenterX = element.ActualWidth / 2d;
            rt.CenterY = element.ActualHeight / 2d;
            group.Children.Add(rt);
            TranslateTransform tt = new TranslateTransform();
            tt.X = -element.ActualWidth / 2d;
            tt.Y = -element.ActualHeight / 2d;
            group.Children.Add(tt);
            element.RenderTransform = group;

            // A resource dictionary rejects a key that is already present, so the previous run's
            // storyboard is removed before the new one is stored under the same key.
            if(element.Resources.Contains("MyAnimation")) {
                element.Resources.Remove("MyAnimation");
            }
            
            // The length and duration are computed first, because every key time below is a
            // fraction of the whole duration.
            double pathLength = PathHelper.GetPathLength(path);
            double fSeconds = pathLength / pixelPerSecond;

            Storyboard storyboard = new Storyboard();
            DoubleAnimationUsingKeyFrames leftAnimation = new DoubleAnimationUsingKeyFrames();
            Storyboard.SetTargetProperty(leftAnimation, new PropertyPath("(Canvas.Left)"));
            // All three animations find their target by the element's Name, so the element needs a
            // non-empty Name.
            Storyboard.SetTargetName(leftAnimation, element.Name);
            storyboard.Children.Add(leftAnimation);

            DoubleAnimationUsingKeyFrames topAnimation = new DoubleAnimationUsingKeyFrames();
            Storyboard.SetTargetProperty(topAnimation, new PropertyPath("(Canvas.Top)"));
            Storyboard.SetTargetName(topAnimation, element.Name);
            storyboard.Children.Add(topAnimation);

            DoubleAnimationUsingKeyFrames angleAnimation = new DoubleAnimationUsingKeyFrames();
            Storyboard.SetTargetProperty(angleAnimation, new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[0].(RotateTransform.Angle)"));
            Storyboard.SetTargetName(angleAnimation, element.Name);
            storyboard.Children.Add(angleAnimation);

            double length = 0d;
            Point? oldPoint = null;
            Point? firstPoint = null;

            PathGeometry geometry = path.Data as PathGeometry;
            // Walks the points in drawing order. For strokes from DrawPathControl, each figure
            // after the first holds one polyline with one point, and no figure's StartPoint is
            // visited.
            foreach(PathFigure figure in geometry.Figures) {
                foreach(PathSegment segment in figure.Segments) {
                    PolyLineSegment lineSegment = segment as PolyLineSegment;
                    foreach(Point point in lineSegment.Points) {
                        // The first visited point gets left and top frames at time zero, so the
                        // element jumps there when the storyboard begins. It adds no distance and
                        // gets no angle frame.
                        if(!firstPoint.HasValue) {
                            firstPoint = point;
                            LinearDoubleKeyFrame leftKeyFrame = new LinearDoubleKeyFrame();
                            leftKeyFrame.KeyTime = TimeSpan.Zero;
                            leftKeyFrame.Value = point.X;
                            leftAnimation.KeyFrames.Add(leftKeyFrame);

                            LinearDoubleKeyFrame topKeyFrame = new LinearDoubleKeyFrame();
                            topKeyFrame.KeyTime = TimeSpan.Zero;
                            topKeyFrame.Value = point.Y;
                            topAnimation.KeyFrames.Add(topKeyFrame);
                        }

                        if(oldPoint != null) {
                            length += PathHelper.Distance2D(point, oldPoint.Value);
                            // Example: with pathLength 300 and fSeconds 3, after 150 pixels the
                            // key time is (150 / 300) * 3 = 1.5 s. The cast truncates, so 1.5559 s
                            // becomes 1555 ms.
                            double fSecondsForLenght = (length / pathLength) * fSeconds;
                            int msForLenght = (int)(fSecondsForLenght * 1000);
                            TimeSpan keytime = TimeSpan.FromMilliseconds(msForLenght);
                            // The angle at the travelled distance comes from PathHelper. When it
                            // returns null, the left and top frames are still added but this point
                            // gets no angle frame.
                            ExtendedPoint ePoint = PathHelper.GetPosition(path, length);

                            LinearDoubleKeyFrame leftKeyFrame = new LinearDoubleKeyFrame();
                            leftKeyFrame.KeyTime = keytime;
                            leftKeyFrame.Value = point.X;
                            leftAnimation.KeyFrames.Add(leftKeyFrame);

                            LinearDoubleKeyFrame topKeyFrame = new LinearDoubleKeyFrame();
                            topKeyFrame.KeyTime = keytime;
                            topKeyFrame.Value = point.Y;
                            topAnimation.KeyFrames.Add(topKeyFrame);

                            if(ePoint != null) {
                                LinearDoubleKeyFrame angleKeyFrame = new LinearDoubleKeyFrame();
                                angleKeyFrame.KeyTime = keytime;
                                angleKeyFrame.Value = ePoint.Angle;
                                angleAnimation.KeyFrames.Add(angleKeyFrame);
                            }
                        }

                        oldPoint = point;
                    }
                }
            }
        
            // Stored under the fixed key so the next call can find it and replace it.
            element.Resources.Add("MyAnimation", storyboard);
            storyboard.Begin();
        }
    }
}
