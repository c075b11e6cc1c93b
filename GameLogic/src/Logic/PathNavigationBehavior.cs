/*
 * Records the pointer path drawn by dragging over the associated element. Once the element has
 * loaded, it remembers the first MovingCollidableBehavior attached alongside it and listens for
 * left-button presses. A press starts a new point list and, only if mouse capture succeeds, turns
 * on tracking and hooks the move, release and lost-capture events. Releasing the button drops
 * capture, and the lost-capture handler then clears the tracking flag and unhooks those events.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;
using System.Windows.Media;

namespace GameLogic.Logic
{
    public class PathNavigationBehavior : GameContainerBehavior<FrameworkElement>
    {
        private MovingCollidableBehavior movableCollidableBehavior;
        private bool isTracking;
        /// <summary>
        /// Points in the element's own coordinates, starting with the press position and growing by
        /// one per mouse move while captured.
        /// </summary>
        private List<Point> path;
        private PathGeometry pathGeometry;

        protected override void OnAttached()
        {
            base.OnAttached();

            AssociatedObject.Loaded += OnAssociatedObjectLoaded;
        }

        protected override void OnGameContainerInitialized()
        {
            base.OnGameContainerInitialized();
        }

        void OnAssociatedObjectLoaded(object sender, RoutedEventArgs e)
        {
            foreach (Behavior b in Interaction.GetBehaviors(AssociatedObject))
            {
                if (b is MovingCollidableBehavior)
                {
                    movableCollidableBehavior = b as MovingCollidableBehavior;
                    break;
                }
            }

            AssociatedObject.MouseLeftButtonDown += OnAssociatedObject_MouseLeftButtonDown;
            AssociatedObject.MouseLeftButtonUp += OnAssociatedObject_MouseLeftButtonUp;
        }

        void OnAssociatedObject_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            path = new List<Point>();
            path.Add(e.GetPosition(AssociatedObject));

            StartTracking();
        }

        void OnAssociatedObject_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            StopTracking();
        }

        void AssociatedElement_MouseMove(object sender, MouseEventArgs e)
        {
            path.Add(e.GetPosition(AssociatedObject));
        }

        void OnAssociatedObject_LostMouseCapture(object sender, System.EventArgs e)
        {
            isTracking = false;
            AssociatedObject.MouseMove -= AssociatedElement_MouseMove;
            AssociatedObject.MouseLeftButtonUp -= OnAssociatedObject_MouseLeftButtonUp;
            AssociatedObject.LostMouseCapture -= OnAssociatedObject_LostMouseCapture;
        }

        private void StartTracking()
        {
            // CaptureMouse returns false when capture is refused; then no handlers are hooked and
            // isTracking stays false.
            if (AssociatedObject.CaptureMouse())
            {
                isTracking = true;
                AssociatedObject.MouseMove += AssociatedElement_MouseMove;
                AssociatedObject.MouseLeftButtonUp += OnAssociatedObject_MouseLeftButtonUp;
                AssociatedObject.LostMouseCapture += OnAssociatedObject_LostMouseCapture;
            }
        }

        void StopTracking()
        {
            // Releasing capture raises LostMouseCapture, so cleanup happens in that handler rather
            // than here.
            AssociatedObject.ReleaseMouseCapture();
        }

        void OnGameContainer_GameLoop(object sender, System.EventArgs e)
        {
            // Nothing happens in the loop while no drag is in progress.
            if (!isTracking)
            {
                return;
            }
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            AssociatedObject.Loaded -= OnAssociatedObjectLoaded;
            AssociatedObject.MouseLeftButtonDown -= OnAssociatedObject_MouseLeftButtonDown;
            // Dropping an active capture lets the lost-capture handler unhook the tracking events
            // before the behavior goes away.
            if (isTracking)
            {
                StopTracking();
            }
        }
    }
}
