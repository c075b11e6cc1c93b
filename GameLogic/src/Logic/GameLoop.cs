using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Interactivity;

namespace GameLogic.Logic
{
    /// <summary>
    /// Provides the games rendering loop. Also manages the game's list of collidable elements.
    /// </summary>
    public class GameLoop : Behavior<FrameworkElement>
    {
        /// <summary>
        /// Moving elements are tested against every static element each frame. Each entry keeps the
        /// first ICollidable behavior found on the element.
        /// </summary>
        private Dictionary<FrameworkElement, ICollidable> movingCollidableElements = new Dictionary<FrameworkElement, ICollidable>();
        private Dictionary<FrameworkElement, ICollidable> staticCollidableElements = new Dictionary<FrameworkElement, ICollidable>();
        /// <summary>
        /// Removals are queued and applied only at the end of a running frame's collision pass.
        /// This keeps the element sets fixed while they are enumerated and until the Collision
        /// event has been raised. While the loop is paused, unregistered elements stay registered.
        /// </summary>
        private List<FrameworkElement> movingCollidableElementsToRemove = new List<FrameworkElement>();
        private List<FrameworkElement> staticCollidableElementsToRemove = new List<FrameworkElement>();
        private List<CollisionInformation> collisions;

        private Random random = new Random();

        private bool isRunning;

        /// <summary>
        /// Called when the game rendering loop is starting a new loop. 
        /// Acutal game logic should happen here.
        /// </summary>
        public event EventHandler Update;

        /// <summary>
        /// Called when the game is reset.
        /// Perform any reset-related tasks in this event.
        /// </summary>
        public event EventHandler Reset;

        /// <summary>
        /// Called when a collision occurs.
        /// </summary>
        public event EventHandler<CollisionEventArgs> Collision;


        /// <summary>
        /// Provides access to the root FrameworkElement.
        /// </summary>
        public FrameworkElement RootElement
        {
            get { return this.AssociatedObject; }
        }

        protected override void OnAttached()
        {
            base.OnAttached();

            // Setup render loop as soon as root element is loaded
            this.AssociatedObject.Loaded += this.OnAssociatedObjectLoaded;
            this.AssociatedObject.Unloaded += this.OnAssociatedObjectUnloaded;
        }

        // Called when root element is loaded
        private void OnAssociatedObjectLoaded(object sender, RoutedEventArgs e)
        {
            // The loop is hooked up on load but stays paused until StartGameLoop is called.
            CompositionTarget.Rendering += this.OnRenderUpdate;
            this.isRunning = false;
        }

        // Called when the objects is unloaded
        private void OnAssociatedObjectUnloaded(object sender, RoutedEventArgs e)
        {
            // Unhooking here stops frames for an element that is no longer in the tree.
            CompositionTarget.Rendering -= this.OnRenderUpdate;
        }

        /// <summary>
        /// Starts the game loop.
        /// </summary>
        public void StartGameLoop()
        {
            this.isRunning = true;
        }

        /// <summary>
        /// Pauses the game loop.
        /// </summary>
        public void PauseGameLoop()
        {
            this.isRunning = false;
        }

        /// <summary>
        /// Resets the game loop to initial state and raises the Reset event.
        /// </summary>
        public void ResetGameLoop()
        {
            this.isRunning = false;

            if (this.Reset != null)
                this.Reset(this, EventArgs.Empty);
        }

        // Called when render loop is updated
        private void OnRenderUpdate(object sender, EventArgs e)
        {
            // Collisions are checked before Update, so Update handlers run after this frame's
            // Collision event.
            if (isRunning)
            {
                // Collision detection
                CheckForCollisions();

                // Then update game state
                if (this.Update != null)
                    this.Update(this, null);
            }
        }

        /// <summary>
        /// Registers an object for the game loop's collision detection.
        /// Moving objects get checked for collisions against static objects.
        /// </summary>
        public void RegisterAsMovingCollidable(FrameworkElement collidable)
        {
            // Registration is immediate. An element without an ICollidable behavior is silently
            // ignored, and registering it twice has no effect.
            foreach (var behavior in Interaction.GetBehaviors(collidable))
            {
                if (behavior is ICollidable && !this.movingCollidableElements.ContainsKey(collidable))
                {
                    this.movingCollidableElements.Add(collidable, (ICollidable)behavior);
                    break;
                }
            }
        }

        /// <summary>
        /// Unregisters an object for the game loop's collision detection.
        /// Moving objects get checked for collisions against static objects.
        /// </summary>
        public void UnregisterAsMovingCollidable(FrameworkElement collidable)
        {
            if (!this.movingCollidableElementsToRemove.Contains(collidable))
                this.movingCollidableElementsToRemove.Add(collidable);
        }

        /// <summary>
        /// Registers an object for the game loop's collision detection.
        /// Static objects get checked for collisions against all moving objects.
        /// </summary>
        public void RegisterAsStaticCollidable(FrameworkElement collidable)
        {
            foreach (var behavior in Interaction.GetBehaviors(collidable))
            {
                if (behavior is ICollidable && !this.staticCollidableElements.ContainsKey(collidable))
                {
                    this.staticCollidableElements.Add(collidable, (ICollidable)behavior);
                    break;
                }
            }
        }

        /// <summary>
        /// Unregisters an object for the game loop's collision detection.
        /// Static objects get checked for collisions against all moving objects.
        /// </summary>
        public void UnregisterAsStaticCollidable(FrameworkElement collidable)
        {
            if (!this.staticCollidableElementsToRemove.Contains(collidable))
                this.staticCollidableElementsToRemove.Add(collidable);
        }

        // Checks for collisions and raises the Collision event when detected.
        private void CheckForCollisions()
        {
            // A new list each frame, because CollisionEventArgs wraps this instance rather than
            // copying it.
            this.collisions = new List<CollisionInformation>();

            // Loop all moving objects
            foreach (var mElement in this.movingCollidableElements)
            {
                var movingElement = mElement.Key;
                var movingElementCollidable = mElement.Value;
                var movingElementRect = movingElementCollidable.Rect;

                // Loop all static objects
                foreach (var sElement in this.staticCollidableElements)
                {
                    var staticElement = sElement.Key;
                    var staticElementCollidable = sElement.Value;
                    var staticElementRect = staticElementCollidable.Rect;

                    // Don't check with itself
                    if (movingElement == staticElement)
                        continue;

                    // Find the hit rect
                    staticElementRect.Intersect(movingElementRect);

                    // Check if the moving element's rect intersects with the static element's rect
                    if (staticElementRect != Rect.Empty)
                    {
                        if (this.Collision != null)
                        {
                            // Jitter lies in [-0.025, 0.025): NextDouble is in [0,1), minus 0.5
                            // gives [-0.5, 0.5), times 0.05.
                            var randomX = (this.random.NextDouble() - 0.5) * 0.05;
                            var randomY = (this.random.NextDouble() - 0.5) * 0.05;

                            Vector2D dir;
                            // An overlap at least as wide as it is tall is treated as a vertical
                            // hit, so a square overlap counts as top/bottom.
                            if (staticElementRect.Width >= staticElementRect.Height)
                            {
                                // Collision from top/bottom
                                dir = new Vector2D(randomX, -1 + randomY);
                                dir.Normalize();
                            }
                            else
                            {
                                // Collision from left/right
                                dir = new Vector2D(-1 + randomX, randomY);
                                dir.Normalize();
                            }

                            // Add the collision to the list of collisions
                            this.collisions.Add(new CollisionInformation(movingElement, staticElement, staticElementRect, dir));
                        }
                    }
                }
            }

            // Raise Collision event
            if (this.collisions.Count > 0 && this.Collision != null)
                this.Collision(this, new CollisionEventArgs(this.collisions));

            // Remove elements in queue
            for (var i = 0; i < this.movingCollidableElementsToRemove.Count; i++)
            {
                this.movingCollidableElements.Remove(this.movingCollidableElementsToRemove[i]);
            }
            this.movingCollidableElementsToRemove.Clear();

            for (var i = 0; i < this.staticCollidableElementsToRemove.Count; i++)
            {
                this.staticCollidableElements.Remove(this.staticCollidableElementsToRemove[i]);
            }
            this.staticCollidableElementsToRemove.Clear();
        }
    }

    /// <summary>
    /// EventArgs for GameLoop's Collision event.
    /// Contains the detected collisions.
    /// </summary>
    public class CollisionEventArgs : EventArgs
    {
        /// <summary>
        /// Collision informations.
        /// </summary>
        public IEnumerable<CollisionInformation> CollisionInformation { get; private set; }

        /// <summary>
        /// Creates a new CollisionEventArgs object.
        /// </summary>
        public CollisionEventArgs(IList<CollisionInformation> collisions)
        {
            this.CollisionInformation = new System.Collections.ObjectModel.ReadOnlyCollection<CollisionInformation>(collisions);
        }
    }
}
