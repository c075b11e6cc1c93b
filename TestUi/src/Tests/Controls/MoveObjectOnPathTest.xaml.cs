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

            _drawPath.PathDrawn += (s, e) => MoveObject(e.Path, _ellipse, 100);
        }

        /// <summary>
        /// Moves the element along the path's polyline points at pixelPerSecond, turning it to the
        /// angle PathHelper reports at each point.
        /// </summary>
        private void MoveObject(Path path, FrameworkElement element, double pixelPerSecond) {
            element.VerticalAlignment = VerticalAlignment.Top;
            element.HorizontalAlignment = HorizontalAlignment.Left;
            // Rotation must stay first in the group because the angle animation targets
            // Children[0]. The translate then shifts the element by half its size so its centre,
            // not its corner, sits on Canvas.Left/Top. A 40×20 element moves by (-20, -10).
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

            // ResourceDictionary.Add throws on an existing key, so the storyboard from the
            // previous path is removed first.
            if(element.Resources.Contains("MyAnimation")) {
                element.Resources.Remove("MyAnimation");
            }
            
            double pathLength = PathHelper.GetPathLength(path);
            // For example, a 250 px path at 100 px/s runs 2.5 s.
            double fSeconds = pathLength / pixelPerSecond;

            Storyboard storyboard = new Storyboard();
            DoubleAnimationUsingKeyFrames animation1 = new DoubleAnimationUsingKeyFrames();
            Storyboard.SetTargetProperty(animation1, new PropertyPath("(Canvas.Left)"));
            // Targeting is by name, so the element must have a Name.
            Storyboard.SetTargetName(animation1, element.Name);
            storyboard.Children.Add(animation1);

            DoubleAnimationUsingKeyFrames animation2 = new DoubleAnimationUsingKeyFrames();
            Storyboard.SetTargetProperty(animation2, new PropertyPath("(Canvas.Top)"));
            Storyboard.SetTargetName(animation2, element.Name);
            storyboard.Children.Add(animation2);

            DoubleAnimationUsingKeyFrames animation3 = new DoubleAnimationUsingKeyFrames();
            Storyboard.SetTargetProperty(animation3, new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[0].(RotateTransform.Angle)"));
            Storyboard.SetTargetName(animation3, element.Name);
            storyboard.Children.Add(animation3);

            double length = 0d;
            Point? oldPoint = null;
            Point? firstPoint = null;

            PathGeometry geometry = path.Data as PathGeometry;
            // Only PolyLineSegment points are read. Figure start points, including the press
            // point, are skipped.
            foreach(PathFigure figure in geometry.Figures) {
                foreach(PathSegment segment in figure.Segments) {
                    PolyLineSegment lineSegment = segment as PolyLineSegment;
                    foreach(Point point in lineSegment.Points) {
                        // The first point places the element at time zero. No angle frame is set
                        // at zero.
                        if(!firstPoint.HasValue) {
                            firstPoint = point;
                            TimeSpan keytime1 = TimeSpan.FromMilliseconds(0);
                            LinearDoubleKeyFrame keyframe1 = new LinearDoubleKeyFrame();
                            keyframe1.KeyTime = keytime1;
                            keyframe1.Value = point.X;
                            animation1.KeyFrames.Add(keyframe1);

                            LinearDoubleKeyFrame keyframe2 = new LinearDoubleKeyFrame();
                            keyframe2.KeyTime = keytime1;
                            keyframe2.Value = point.Y;
                            animation2.KeyFrames.Add(keyframe2);
                        }

                        if(oldPoint != null) {
                            double fLength = PathHelper.Distance2D(point, oldPoint.Value);
                            length += fLength;
                            // Key time follows the distance covered so far: 50 of 250 px over 2.5
                            // s gives 0.5 s, truncated to whole milliseconds (500).
                            double fSecondsForLenght = (length / pathLength) * fSeconds;
                            int msForLenght = (int)(fSecondsForLenght * 1000);
                            TimeSpan keytime = TimeSpan.FromMilliseconds(msForLenght);
                            ExtendedPoint ePoint = PathHelper.GetPosition(path, length);

                            LinearDoubleKeyFrame keyframe1 = new LinearDoubleKeyFrame();
                            keyframe1.KeyTime = keytime;
                            keyframe1.Value = point.X;
                            animation1.KeyFrames.Add(keyframe1);

                            LinearDoubleKeyFrame keyframe2 = new LinearDoubleKeyFrame();
                            keyframe2.KeyTime = keytime;
                            keyframe2.Value = point.Y;
                            animation2.KeyFrames.Add(keyframe2);

                            // When GetPosition returns null, that point gets no angle frame.
                            if(ePoint != null) {
                                LinearDoubleKeyFrame keyframe3 = new LinearDoubleKeyFrame();
                                keyframe3.KeyTime = keytime;
                                keyframe3.Value = ePoint.Angle;
                                animation3.KeyFrames.Add(keyframe3);
                            }
                        }

                        oldPoint = point;
                    }
                }
            }
        
            element.Resources.Add("MyAnimation", storyboard);
            storyboard.Begin();
        }
    }
}
