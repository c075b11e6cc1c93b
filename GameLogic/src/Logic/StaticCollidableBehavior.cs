/*
 * Registers an element with the game loop as a fixed collidable once the loop is found, records
 * its position relative to the loop's root element, and moves it back there on the loop's Reset
 * event. Position reading and writing work as in the moving behaviour: Rect transforms to the root
 * element, and SetPosition appends a translation to the RenderTransform.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Interactivity;

namespace GameLogic.Logic
{
    public class StaticCollidableBehavior : GameLoopBehavior<FrameworkElement>, ICollidable
    {
        /// <summary>
        /// Falls back to 0,0 with the laid-out size if transforming to the root throws, for example
        /// while GameLoop is null.
        /// </summary>
        public Rect Rect
        {
            get
            {
                try
                {
                    var parent = GameLoop.RootElement;
                    Point topLeft = AssociatedObject.TransformToVisual(parent).Transform(new Point(0, 0));
                    return new Rect(topLeft, new Size(AssociatedObject.ActualWidth, AssociatedObject.ActualHeight));
                }
                catch
                {
                    Point topLeft = new Point(0, 0);
                    return new Rect(topLeft, new Size(AssociatedObject.ActualWidth, AssociatedObject.ActualHeight));
                }
            }
        }

        public double X
        {
            get
            {
                return Rect.X;
            }
        }

        public double Y
        {
            get
            {
                return Rect.Y;
            }
        }
        private double startX;
        private double startY;

        protected override void OnGameLoopInitialized()
        {
            // Captured when the loop is first known, so the start is wherever the element sits at
            // that moment, in root coordinates.
            startX = X;
            startY = Y;
            GameLoop.RegisterAsStaticCollidable(AssociatedObject);
            GameLoop.Reset += OnReset;
        }

        private void OnReset(object sender, EventArgs e)
        {
            UnregisterCollidableIfNecessary();
            SetPosition(new Point(startX, startY));
        }

        /// <summary>
        /// Keeps the registration when the root element is an ancestor or the element itself;
        /// otherwise removes it from the static list only.
        /// </summary>
        private void UnregisterCollidableIfNecessary()
        {
            FrameworkElement parent = AssociatedObject;
            while (parent != null)
            {
                if (parent.Equals(GameLoop.RootElement))
                {
                    return; // Is child on root, then don't unregister because child also is reseted
                }
                parent = VisualTreeHelper.GetParent(parent) as FrameworkElement;
            }
            GameLoop.UnregisterAsStaticCollidable(AssociatedObject);
        }


        /// <summary>
        /// At X 40 with p.X 25, a translation of -15 is appended after the existing
        /// RenderTransform, and the whole group is folded into one MatrixTransform.
        /// </summary>
        public void SetPosition(Point p)
        {
            var differenceX = p.X - X;
            var differenceY = p.Y - Y;

            var matrix = new MatrixTransform();

            var transformGroup = new TransformGroup();
            var translateTransform = new TranslateTransform();

            if (AssociatedObject.RenderTransform != null)
            {
                transformGroup.Children.Add(AssociatedObject.RenderTransform);
            }

            translateTransform.X = differenceX;
            translateTransform.Y = differenceY;

            transformGroup.Children.Add(translateTransform);

            matrix.Matrix = transformGroup.Value;
            AssociatedObject.RenderTransform = matrix;
            AssociatedObject.UpdateLayout();
        }
    }

}
