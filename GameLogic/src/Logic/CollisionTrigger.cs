using System;
using System.Windows;
using System.Linq;

namespace GameLogic.Logic
{
    /// <summary>
    /// Invokes its actions when the AssociatedObject is colliding with another collidable element.
    /// </summary>
    public class CollisionTrigger : GameLoopTrigger<FrameworkElement>
    {
        /// <summary>
        /// Subscribes only once GameLoop is available from the base trigger.
        /// </summary>
        protected override void OnGameLoopInitialized()
        {
            this.GameLoop.Collision += OnGameLoopCollision;
        }

        // Called when a collision is detected
        private void OnGameLoopCollision(object sender, CollisionEventArgs e)
        {
            // Check if there is a collision with the current element
            if (e.CollisionInformation.Any(collisionInfo => ReferenceEquals(Source, collisionInfo.CollidingElement) ||
                                                            ReferenceEquals(Source, collisionInfo.HitElement)))
                InvokeActions(EventArgs.Empty);
        }
    }
}
