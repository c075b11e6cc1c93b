/*
 * Holds a point together with an angle, as returned by PathHelper.GetPosition. X and Y are
 * read-only shortcuts to the point's coordinates.
 */
using System.Windows;


namespace GameLogic.Dev
{
    public class ExtendedPoint
    {
        private Point _point;

        public Point Point
        {
            get { return _point; }
            set { _point = value; }
        }
        /// <summary>
        /// When set by GetPosition, the angle is in degrees.
        /// </summary>
        private double _angle;

        public double Angle
        {
            get { return _angle; }
            set { _angle = value; }
        }


        public double X
        {
            get
            {
                return Point.X;
            }
        }

        public double Y
        {
            get
            {
                return Point.Y;
            }
        }
    }
}
