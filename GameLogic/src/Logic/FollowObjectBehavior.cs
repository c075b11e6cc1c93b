/*
 * Each game-loop update, places the attached element on a Canvas so its centre lines up with the
 * centre of a named element, along X, Y or both, kept inside the parent's area less Margin. Loaded
 * does the setup: it reads the bounds from the parent's laid-out size, finds the followed element
 * by name in the parent's scope, and only then subscribes to the loop's Update event.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using System.Windows.Media;
using System.ComponentModel;

namespace GameLogic.Logic
{
    public class FollowObjectBehavior : GameLoopBehavior<FrameworkElement>
    {
        /// <summary>
        /// None leaves the element's position untouched, though the update handler still runs on
        /// each tick.
        /// </summary>
        public enum PositionOptions { None, X, Y, XY }

        public static readonly DependencyProperty FollowPositionProperty = DependencyProperty.Register("FollowPosition", typeof(PositionOptions), typeof(FollowObjectBehavior), null);
        [Category("Follow Properties")]
        public PositionOptions FollowPosition
        {
            get { return (PositionOptions)GetValue(FollowPositionProperty); }
            set { SetValue(FollowPositionProperty, value); }
        }

        public static readonly DependencyProperty MarginProperty = DependencyProperty.Register("Margin", typeof(Thickness), typeof(FollowObjectBehavior), null);
        [Category("Follow Properties")]
        public Thickness Margin
        {
            get { return (Thickness)GetValue(MarginProperty); }
            set { SetValue(MarginProperty, value); }
        }

        /// <summary>
        /// Holds the name passed to FindName on the parent when the element loads.
        /// </summary>
        public static readonly DependencyProperty ObjectProperty = DependencyProperty.Register("FollowObject", typeof(String), typeof(FollowObjectBehavior), null);

        [Category("Follow Properties")]
        public String FollowObject
        {
            get { return (String)GetValue(ObjectProperty); }
            set { SetValue(ObjectProperty, value); }
        }

        private double width = 0;
        private double height = 0;
        private double originX = 0;
        private double originY = 0;

        private Vector2D mousePosition = new Vector2D();
        private Vector2D targetPosition = new Vector2D();
        private Vector2D velocity = new Vector2D(0, 0);

        private double maxX;
        private double maxY;
        private double minX;
        private double minY;

        private UIElement parent;
        private FrameworkElement followedObject;

        protected override void OnAttached()
        {
            base.OnAttached();
            // Setup waits for Loaded, where the parent and the laid-out sizes are read.
            AssociatedObject.Loaded += OnAssociatedObjectLoaded;
        }

        private void OnAssociatedObjectLoaded(object sender, RoutedEventArgs e)
        {
            parent = VisualTreeHelper.GetParent(AssociatedObject) as UIElement;
            FrameworkElement parentFE = parent as FrameworkElement;

            // Limits for Canvas.Left and Canvas.Top: a parent 480 wide, an element 50 wide and
            // Margin.Right 10 give maxX 420, while minX is just Margin.Left.
            maxX = parentFE.ActualWidth - AssociatedObject.ActualWidth - Margin.Right;
            minX = 0 + Margin.Left;

            maxY = parentFE.ActualHeight - AssociatedObject.ActualHeight - Margin.Bottom;
            minY = 0 + Margin.Top;

            originX = AssociatedObject.RenderTransformOrigin.X;
            originY = AssociatedObject.RenderTransformOrigin.Y;

            // The declared Width and Height, not the laid-out sizes, are what the centring in
            // HandleObjectMove uses.
            width = AssociatedObject.Width;
            height = AssociatedObject.Height;

            targetPosition.X = Canvas.GetLeft(AssociatedObject) + width * originX;
            targetPosition.Y = Canvas.GetTop(AssociatedObject) + height * originX;

            followedObject = (parent as FrameworkElement).FindName(FollowObject) as FrameworkElement;

            // Following only starts here, after the followed element has been looked up.
            this.GameLoop.Update += HandleObjectMove;


        }

        private void HandleObjectMove(object sender, EventArgs e)
        {
            // The followed element's top-left in the parent's coordinates, so it can serve
            // directly as a Canvas offset.
            Point p = followedObject.TransformToVisual(parent).Transform(new Point(0,0));
            
            // Puts this element's centre on the followed object's centre: half the followed
            // object's width on, half of this element's width back.
            double fTargetX = p.X + (followedObject.Width / 2) - (width / 2);
            double fTargetY = p.Y + (followedObject.Height / 2) - (height / 2);

            // Max then Min keeps the target in range: with p.X 100, followed width 40 and own
            // width 20 the target is 110; a target of 450 with maxX 420 becomes 420.
            fTargetX = Math.Min(Math.Max(fTargetX, minX), maxX);
            fTargetY = Math.Min(Math.Max(fTargetY, minY), maxY);
            if (FollowPosition != PositionOptions.None)
            {
                switch (FollowPosition)
                {
                    case PositionOptions.X:
                        Canvas.SetLeft(AssociatedObject, fTargetX);
                        break;
                    case PositionOptions.Y:
                        Canvas.SetTop(AssociatedObject, fTargetY);
                        break;
                    case PositionOptions.XY:
                        Canvas.SetLeft(AssociatedObject, fTargetX);
                        Canvas.SetTop(AssociatedObject, fTargetY);
                        break;
                }
            }
        }
    }
}
