/*
 * Keeps a framework element positioned over another named element in the game control. When the
 * game container is initialized, the element's half-size and the target looked up by the
 * TargetElement name are cached. The loop handler then maps the element's center into the target's
 * coordinates and re-arranges the element. On the chosen axes, the element's top-left lands at
 * that mapped point minus the half-size.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Interactivity;

namespace GameLogic.Logic
{
    public class FollowElementBehavior : GameContainerBehavior<FrameworkElement>
    {
        /// <summary>
        /// Selects which axes the loop handler updates; None stops all repositioning.
        /// </summary>
        public enum PositionOptions
        {
            None,
            X,
            Y,
            XY
        }

        public static readonly DependencyProperty TargetElementProperty = DependencyProperty.Register(
            "TargetElement", typeof(string), typeof(FollowElementBehavior), new PropertyMetadata(null, null));

        [Category("FollowObject Properties")]
        public string TargetElement
        {
            get { return (string)GetValue(TargetElementProperty); }
            set { SetValue(TargetElementProperty, value); }
        }

        public static readonly DependencyProperty FollowPositionProperty = DependencyProperty.Register(
            "FollowPosition", typeof(PositionOptions), typeof(FollowElementBehavior), new PropertyMetadata(PositionOptions.XY, null));

        [Category("FollowObject Properties")]
        public PositionOptions FollowPosition
        {
            get { return (PositionOptions)GetValue(FollowPositionProperty); }
            set { SetValue(FollowPositionProperty, value); }
        }

        /// <summary>
        /// Half of the element's size at the moment the container was initialized.
        /// </summary>
        private Point center;
        /// <summary>
        /// Last computed top-left. An axis that is not being followed keeps its earlier value,
        /// which is zero at first.
        /// </summary>
        private Point targetPos;
        private UIElement targetUIElement;

        protected override void OnGameContainerInitialized()
        {
            base.OnGameContainerInitialized();

            center = new Point(AssociatedObject.ActualWidth / 2, AssociatedObject.ActualHeight / 2);
            // FindName yields null for an unknown name, and then the loop handler does nothing.
            targetUIElement = GameContainer.GameControl.FindName(TargetElement) as UIElement;
        }

        void OnGameContainer_GameLoop(object sender, System.EventArgs e)
        {

            if ((targetUIElement != null) && (FollowPosition != PositionOptions.None))
            {
                // With center (20, 10) and a mapped point of (120, 60), XY gives targetPos (100,
                // 50), and a 40 by 20 element is arranged at (100, 50, 40, 20).
                Point pt = AssociatedObject.TransformToVisual(targetUIElement).Transform(center);
                switch (FollowPosition)
                {
                    case PositionOptions.X:
                        targetPos.X = pt.X - center.X;
                        break;
                    case PositionOptions.Y:
                        targetPos.Y = pt.Y - center.Y;
                        break;
                    case PositionOptions.XY:
                        targetPos.X = pt.X - center.X;
                        targetPos.Y = pt.Y - center.Y;
                        break;
                }


                Rect targetRect = new Rect(targetPos.X, targetPos.Y, AssociatedObject.ActualWidth, AssociatedObject.ActualHeight);
                AssociatedObject.Arrange(targetRect);
            }
        }

        void OnGameContainer_Reset(object sender, System.EventArgs e)
        {
        }
    }
}
