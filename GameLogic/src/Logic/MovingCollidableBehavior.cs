/*
 * Moves an element each game-loop tick by a velocity built from Speed and Direction, and, when
 * collision is on, registers it with the loop and answers its collisions by bouncing, stopping or
 * ignoring them. Position is read through Rect, relative to the loop's root element, and written
 * by SetPosition, which appends a translation to the RenderTransform. Loaded records the start
 * position and velocity, and the loop's Reset event restores them. The loop hooks are made in
 * OnGameLoopInitialized, which the base class calls once the loop has been found.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Interactivity;
using System.ComponentModel;

namespace GameLogic.Logic
{
    public class MovingCollidableBehavior : GameLoopBehavior<FrameworkElement>, ICollidable
    {
        /// <summary>
        /// Clamp stops the element at a collision, Bounce reflects its velocity, and None leaves it
        /// moving; any other value is treated as Clamp.
        /// </summary>
        public enum CollisionTypes { Clamp, Bounce, None }

        /// <summary>
        /// Speed is distance per update tick, because the whole velocity is added to the position
        /// on each Update.
        /// </summary>
        public static readonly DependencyProperty SpeedProperty = DependencyProperty.Register("Speed", typeof(Double), typeof(MovingCollidableBehavior), new PropertyMetadata(null));

        [Category("Movement Properties")]
        public Double Speed
        {
            get { return (Double)GetValue(SpeedProperty); }
            set { SetValue(SpeedProperty, value); }
        }

        /// <summary>
        /// Direction is in degrees from the positive X axis; with screen Y pointing down, 90 moves
        /// the element down.
        /// </summary>
        public static readonly DependencyProperty DirectionProperty = DependencyProperty.Register("Direction", typeof(Double), typeof(MovingCollidableBehavior), new PropertyMetadata(null));
        [Category("Movement Properties")]
        public Double Direction
        {
            get { return (Double)GetValue(DirectionProperty); }
            set { SetValue(DirectionProperty, value); }
        }

        public static readonly DependencyProperty AutoStartProperty = DependencyProperty.Register("AutoStart", typeof(bool), typeof(MovingCollidableBehavior), new PropertyMetadata(null));
        [Category("Movement Properties")]
        public Boolean AutoStart
        {
            get { return (Boolean)GetValue(AutoStartProperty); }
            set { SetValue(AutoStartProperty, value); }
        }

        /// <summary>
        /// CollisionEnabled is read only in OnGameLoopInitialized, so setting it later neither
        /// registers nor unregisters the element.
        /// </summary>
        public static readonly DependencyProperty CollisionEnabledProperty = DependencyProperty.Register("Collision Enabled", typeof(bool), typeof(MovingCollidableBehavior), new PropertyMetadata(null));

        [Category("Collision Properties")]
        public Boolean CollisionEnabled
        {
            get { return (Boolean)GetValue(CollisionEnabledProperty); }
            set { SetValue(CollisionEnabledProperty, value); }
        }

        public static readonly DependencyProperty CollisionTypeProperty = DependencyProperty.Register("Collision Type", typeof(CollisionTypes), typeof(MovingCollidableBehavior), new PropertyMetadata(null));


        [Category("Collision Properties")]
        public CollisionTypes CollisionType
        {
            get { return (CollisionTypes)GetValue(CollisionTypeProperty); }
            set { SetValue(CollisionTypeProperty, value); }
        }

        /// <summary>
        /// The element's top-left relative to the loop's root element, with its laid-out size; if
        /// anything in the lookup throws, for example while GameLoop is still null, the rect falls
        /// back to 0,0.
        /// </summary>
        public Rect Rect
        {
            get
            {
                UIElement parent;
                Point topLeft;

                try
                {
                    parent = GameLoop.RootElement;
                    topLeft = AssociatedObject.TransformToVisual(parent).Transform(new Point(0, 0));
                    return new Rect(topLeft, new Size(AssociatedObject.ActualWidth, AssociatedObject.ActualHeight));
                    }
                catch
                {
                    topLeft = new Point(0, 0);
                    return new Rect(topLeft, new Size(AssociatedObject.ActualWidth, AssociatedObject.ActualHeight));
                }
               
            }
        }

        /// <summary>
        /// X and Y each rebuild Rect, so every read transforms to the root element anew.
        /// </summary>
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
        private double startDirection;
        private double startSpeed;
        private Vector2D startVelocity;

        /// <summary>
        /// The speed that InitializeVelocity turns into a vector; Clamp sets it to 0.
        /// </summary>
        private double vo = 0;
        private bool isMoving;
        private Vector2D velocity;
        public Vector2D Velocity { get { return velocity; } set { velocity = value; } }

        /// <summary>
        /// Moves the element to p in root coordinates by appending the offset from the current
        /// position to the existing RenderTransform and folding the group into one MatrixTransform,
        /// so repeated calls don't nest groups; at X 10 with p.X 15, a translation of 5 is
        /// appended.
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


        /// <summary>
        /// Splits vo into components from Direction in degrees: vo 5 at Direction 0 gives (5, 0),
        /// and at 90 about (0, 5). The same vector object is kept as startVelocity for Reset.
        /// </summary>
        private void InitializeVelocity()
        {
            double velocityX = vo * Math.Cos((Direction * Math.PI) / 180);
            double velocityY = vo * Math.Sin((Direction * Math.PI) / 180);
            Velocity = new Vector2D(velocityX, velocityY);
            startVelocity = Velocity;
        }

        protected override void OnAttached()
        {
            // The base call may already run OnGameLoopInitialized here if the loop was found at
            // once.
            base.OnAttached();
            AssociatedObject.Loaded += new RoutedEventHandler(OnAssociatedObjectLoaded);
        }

        protected override void OnGameLoopInitialized()
        {
            base.OnGameLoopInitialized();

            // Update and Reset are hooked whether or not collision is enabled.
            GameLoop.Update += OnGameLoop_Update;
            GameLoop.Reset += OnGameLoop_Reset;

            if (CollisionEnabled)
            {
                // the associated object must be registered as a static collidable to be detected as collidable
                GameLoop.RegisterAsStaticCollidable(AssociatedObject);

                // the associated object must be registered as a movingcollidable to calculate collision
                GameLoop.RegisterAsMovingCollidable(AssociatedObject);

                // hook the collision routine
                GameLoop.Collision += OnGameLoop_Collision;
            }
        }

        void OnAssociatedObjectLoaded(object sender, RoutedEventArgs e)
        {
            // Without AutoStart the element stands still, but its velocity is still taken from
            // Speed, so StartMoving later sets it off.
            if (AutoStart)
            {
                vo = Speed;
                isMoving = true;
            }
            else
            {
                vo = Speed;
                isMoving = false;
            }
            // Read through Rect, so the start is relative to the loop's root element and is where
            // Reset returns the element.
            startX = X;
            startY = Y;
            InitializeVelocity();
            startDirection = Direction;
            startSpeed = Speed;
        }

        protected override void OnDetaching()
        {
            // The loop outlives this behaviour, so its handlers go before the base drops the finder.
            if (GameLoop != null)
            {
                GameLoop.Update -= OnGameLoop_Update;
                GameLoop.Reset -= OnGameLoop_Reset;
                GameLoop.Collision -= OnGameLoop_Collision;
            }
            base.OnDetaching();
            AssociatedObject.Loaded -= OnAssociatedObjectLoaded;
        }

        /// <summary>
        /// Restores the values captured on Loaded. Bounce and Clamp assign new vectors rather than
        /// changing the current one, so startVelocity still holds the launch velocity here.
        /// isMoving is left as it is, so a stopped element stays stopped.
        /// </summary>
        private void OnGameLoop_Reset(object sender, EventArgs e)
        {
            UnregisterCollidableIfNecessary();
            vo = startSpeed;
            SetPosition(new Point(startX, startY));
            Direction = startDirection;
            Velocity = startVelocity;
        }

        private void UnregisterCollidableIfNecessary()
        {
            // Walks up the visual tree from the element itself; if the root element is met the
            // registration is kept, otherwise the element is removed from both collidable lists.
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
            GameLoop.UnregisterAsMovingCollidable(AssociatedObject);
        }

        /// <summary>
        /// These only set the flag and leave the velocity as it is, so after Clamp a started
        /// element still stands still until Reset.
        /// </summary>
        public void StartMoving()
        {
            isMoving = true;
        }

        public void StopMoving()
        {
            isMoving = false;
        }

        public void SwichMoving()
        {
            isMoving = !isMoving;
        }

        private void OnGameLoop_Update(object sender, EventArgs e)
        {
            // Adds the whole velocity once per tick: at (10, 20) with velocity (3, 4) the next
            // position is (13, 24).
            if (isMoving)
            {
                Double velocityX = Velocity.X;
                Double velocityY = Velocity.Y;

                SetPosition(new Point(X + velocityX, Y + velocityY));
            }
        }

        private void OnGameLoop_Collision(object sender, CollisionEventArgs e)
        {
            // Only entries whose colliding element is this one are handled; one event may hold
            // several, and each is answered in turn.
            foreach (CollisionInformation collisionInfo in e.CollisionInformation.Where(collisionInfo => Object.Equals(AssociatedObject, collisionInfo.CollidingElement)))
            {
                switch (CollisionType)
                {
                    case CollisionTypes.None:
                        break;
                    case CollisionTypes.Bounce:
                        Bounce(collisionInfo.Normal);
                        break;
                    case CollisionTypes.Clamp:
                    default:
                        Clamp(collisionInfo.Normal);
                        break;
                }
            }
        }

        /// <summary>
        /// First pulls the element back by twice its velocity on each axis whose normal component
        /// is negative, then reflects the velocity as v minus 2(v·n)n and recomputes Direction.
        /// Example: velocity (3, 4) with normal (-1, 0) gives a pullback of 6 in X, dot -3, new
        /// velocity (-3, 4) and Direction about 126.87 degrees.
        /// </summary>
        private void Bounce(Vector2D collisionNormal)
        {

            double velocityX = velocity.X;
            double velocityY = velocity.Y;

            Point objPosition = new Point(X, Y);

            if (collisionNormal.X < 0)
            {
                objPosition.X -= 2 * velocityX;
            }

            if (collisionNormal.Y < 0)
            {
                objPosition.Y -= 2 * velocityY;
            }

            SetPosition(objPosition);


            double dot = velocityX * collisionNormal.X + velocityY * collisionNormal.Y;

            velocityX -= 2 * dot * collisionNormal.X;
            velocityY -= 2 * dot * collisionNormal.Y;

            Velocity = new Vector2D(velocityX, velocityY);
            Direction = Math.Atan2(velocityY, velocityX) * 180 / Math.PI;
        }

        /// <summary>
        /// Uses the same pullback as Bounce, then zeroes vo and the velocity; isMoving stays true,
        /// so later updates add nothing.
        /// </summary>
        private void Clamp(Vector2D collisionNormal)
        {
            double velocityX = velocity.X;
            double velocityY = velocity.Y;

            Point objPosition = new Point(this.X, this.Y);

            if (collisionNormal.X < 0)
            {
                objPosition.X -= 2 * velocityX;
            }

            if (collisionNormal.Y < 0)
            {
                objPosition.Y -= 2 * velocityY;
            }

            SetPosition(objPosition);
            vo = 0;
            Velocity = new Vector2D(0, 0);
        }
    }
}
