/*
 * Measures polyline paths and finds the point a given distance along them. Both walks read
 * path.Data as a PathGeometry and step through the Points of each PolyLineSegment in order,
 * summing the Euclidean gaps between consecutive points. Because lastPoint carries over between
 * segments and figures, the gap from one figure's last point to the next figure's first point is
 * counted too. Figure start points are not read.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace GameLogic.Dev
{
    public class PathHelper
    {
        /// <summary>
        /// Returns the summed length. A path with fewer than two points gives 0.
        /// </summary>
        public static double GetPathLength(Path path)
        {
            //calculate total lenghth of the path
            var length = 0.0;
            Point? lastPoint = null;

            //find path 
            var pathGeometry = path.Data as PathGeometry;
            foreach (PathFigure figure in pathGeometry.Figures)
            {

                foreach (var seg in figure.Segments)
                {
                    var polyLineSegment = seg as PolyLineSegment;
                    foreach (var p in polyLineSegment.Points)
                    {
                        if (lastPoint.HasValue)
                        {
                            length += Distance2D(p, lastPoint.Value);
                        }
                        lastPoint = p;
                    }
                }

            }

            return length;
        }


        /// <summary>
        /// Returns the first point at which the running distance passes length, or null when length
        /// is not below the total. Example: points (0,0), (3,4), (6,8) give running distances 5 and
        /// 10, so a length of 7 yields (6,8).
        /// </summary>
        public static ExtendedPoint GetPosition(Path path, double length)
        {
            var dist = 0.0;
            var extendedPoint = new ExtendedPoint();
            Point? lastPoint = null;


            //find path 
            var pathGeometry = path.Data as PathGeometry;
            foreach (PathFigure figure in pathGeometry.Figures)
            {
                foreach (var seg in figure.Segments)
                {
                    var polyLineSegment = seg as PolyLineSegment;
                    foreach (var p in polyLineSegment.Points)
                    {
                        if (lastPoint.HasValue)
                        {
                            dist += Distance2D(p, lastPoint.Value);

                            // The comparison is strict: with a length of exactly 5 in that
                            // example, the result is still (6,8), not (3,4).
                            if (dist > length)
                            {
                                extendedPoint.Point = p;
                                // The angle is measured from p back toward the previous point. For
                                // (6,8) after (3,4), that is about 143.13 degrees.
                                extendedPoint.Angle = Angle(p, (Point)lastPoint);
                                return extendedPoint;
                            }
                        }
                        lastPoint = p;
                    }
                }
            }

            return null;
        }

        public static double Distance2D(Point p1, Point p2)
        {
            return Distance2D(p1.X, p1.Y, p2.X, p2.Y);
        }

        private static double Distance2D(double x1, double y1, double x2, double y2)
        {
            var distance = 0.0;

            // Example: (0,0) to (3,4) gives 9 + 16 = 25, so the distance is 5.
            var dxSquared = Math.Pow((x2 - x1), 2.0);
            var dySquared = Math.Pow((y2 - y1), 2.0);

            var sumOfSquares = dxSquared + dySquared;

            distance = Math.Sqrt(sumOfSquares);

            return distance;
        }

        private static double Angle(Point p1, Point p2)
        {
            return Angle(p1.X, p1.Y, p2.X, p2.Y);
        }

        /// <summary>
        /// Finds the direction from the first point to the second as an angle in [0, 2π), like
        /// Atan2. The axis cases are handled separately so that no division by zero occurs. The
        /// angle is then converted to degrees and reduced by 90, giving a value in [-90, 270).
        /// Identical points give -90. Example: dx -3 and dy -4 give 53.13 + 180 - 90 = 143.13.
        /// </summary>
        private static double Angle(double px1, double py1, double px2, double py2)
        {
            var dx = px2 - px1;
            var dy = py2 - py1;

            double angle = 0.0f;

            // Calculate angle
            if (dx == 0.0f)
            {
                if (dy == 0.0f)
                    angle = 0.0f;
                else if (dy > 0.0f)
                    angle = Math.PI / 2.0f;
                else
                    angle = Math.PI * 3.0f / 2.0f;
            }
            else if (dy == 0.0f)
            {
                if (dx > 0.0f)
                    angle = 0.0f;
                else
                    angle = Math.PI;
            }
            else
            {
                if (dx < 0.0f)
                    angle = Math.Atan(dy / dx) + Math.PI;
                else if (dy < 0.0f)
                    angle = Math.Atan(dy / dx) + (2 * Math.PI);
                else
                    angle = Math.Atan(dy / dx);
            }

            // Convert to degrees
            angle = angle * 180 / Math.PI;

            // Offset by 90 degrees
            angle -= 90;

            return angle;
        }
    }
}
