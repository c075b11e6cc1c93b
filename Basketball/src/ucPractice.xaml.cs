/*
 * Runs a basketball practice round on a physics canvas. Once the physics controller reports it is
 * initialized, a basket is placed at a random spot, a ball is placed near the bottom, and two
 * repeating timers start. One timer reads touches about 30 times a second: a press and drag draws
 * an aim line, and the release pushes the ball toward the finger. The collision handler scores
 * shots, counts floor and side hits, and respawns the ball when it leaves the bounds, while a
 * once-a-second timer treats an unmoved ball as at rest. newLevel rebuilds the ball, plus the
 * basket after a score, and hasGone decides whether a new shot may be aimed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Resources;
using System.Windows.Shapes;
using System.Windows.Threading;
using Spritehand.FarseerHelper;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Point = System.Windows.Point;

namespace Basketball
{
    public partial class ucPractice : UserControl
    {
        /// <summary>
        /// Taken from the attached property on LayoutRoot in the constructor. Every body is added
        /// and deleted through it.
        /// </summary>
        public PhysicsControllerMain physicsController;

        public DispatcherTimer bounceTimer;
        public DispatcherTimer timer;
        public DispatcherTimer resetTimer;

        /// <summary>
        /// Sprite of the current ball. It is re-fetched by name after each respawn because the old
        /// body is deleted.
        /// </summary>
        public PhysicsSprite basketball;
        private GamePage gamePage;
        private System.Random random;

        private ucBasketball basketballUC;

        private ucBasket basketUC;
        private ucBasketCover basketCoverUC;

        private PhysicsSprite basket;

        /// <summary>
        /// Aim line from the touch point to the ball. It is the only Line the touch handling adds,
        /// so removing every Line child clears it.
        /// </summary>
        private Line line;
        private Point currentPoint;
        private Point previousPoint;

        SoundEffect basketballBounce;

        private Vector2 previousPosition;
        private Vector2 currentPosition; 
        /// <summary>
        /// Running total. It is set to 0 only at initialization, and each basket adds the points
        /// computed in the collision handler.
        /// </summary>
        public int score;
        public bool pause;
        /// <summary>
        /// Counts floor and side hits since launch. It is reset at launch and by newLevel, and it
        /// raises the value of a basket.
        /// </summary>
        public int bounces;
        /// <summary>
        /// When 1, the next timer tick that sees a touch clears it and skips touch handling for
        /// that tick.
        /// </summary>
        public int playErrorHandle;

        private int points;

        private int previousScore;

        /// <summary>
        /// 0 or 1: whether the press that began the current aim is still down.
        /// </summary>
        private int numberOfFingers;
        /// <summary>
        /// True from release until a score, leaving the bounds, coming to rest, or the end of the
        /// reset delay. While it is true, no new aim is accepted.
        /// </summary>
        private bool hasGone;
        private int bounceInterval;
        private bool bounceTiming;
        private bool scored;
        /// <summary>
        /// Set when the ball stops moving or a reset finishes. Bounce hits are not counted while it
        /// holds.
        /// </summary>
        private bool atRest;

        /// <summary>
        /// Left and top of the current basket. The cover is placed from them as well, so both move
        /// together.
        /// </summary>
        private int ranNum1;
        private int ranNum2;

        public ucPractice(GamePage gamePage)
        {
            InitializeComponent();

            //makes it so that load does not occur when in design mode
            if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
                return;

            physicsController = LayoutRoot.GetValue(PhysicsControllerMain.PhysicsControllerProperty) as PhysicsControllerMain; // gets reference to the physics controller object from xaml
            // Setup waits for the Initialized event, so basketball and the timers stay unset until
            // it fires.
            physicsController.Initialized += new PhysicsControllerMain.InitializedHandler(this.physicsController_Initialized);
            physicsController.Collision += new PhysicsControllerMain.CollisionHandler(this.physicsController_Collision);
            physicsController.TimerLoop += new PhysicsControllerMain.TimerLoopHandler(this.physicsController_TimerLoop);

            btnReset.Visibility = Visibility.Collapsed;
            
            LoadSounds();

            this.gamePage = gamePage;

            random = new System.Random();

            // XNA SoundEffect playback from a Silverlight page needs FrameworkDispatcher.Update
            // called regularly. This timer does that every 50 ms and is never stopped here.
            DispatcherTimer frameworkTimer = new DispatcherTimer();
            frameworkTimer.Interval = TimeSpan.FromMilliseconds(50);
            frameworkTimer.Tick += delegate 
            {
                try
                {
                    // Keeps the XNA Framework Dispatcher in sync
                    FrameworkDispatcher.Update();
                   
                }
                catch { }
            };
            frameworkTimer.Start();
        }

        #region Load

        // Loads the sound effects
        private void LoadSounds()
        {
            // loads sound
            LoadSound("Assets/basketball.wav", out basketballBounce);
        }

        // Loads a sound effect from the specified file path
        private void LoadSound(string soundFilePath, out SoundEffect sound)
        {
            // Assigned first because an out parameter must be set on every path, including the
            // catch.
            sound = null;
            try
            {
                // Load the SoundEffect from file
                StreamResourceInfo SRI = Application.GetResourceStream(new Uri(soundFilePath, UriKind.Relative));
                sound = SoundEffect.FromStream(SRI.Stream);
            }
            catch (NullReferenceException)
            {

                // A missing resource makes GetResourceStream return null, so reading SRI.Stream
                // throws and sound stays null. Other exception types are not caught here.
                MessageBox.Show("Couldn't load sound " + soundFilePath);
            }
        }

        #endregion

        #region Tick

        // When the physics engine has initialized

        private void physicsController_Initialized(object source)

        {
            //-----------VARS---------------
            ranNum1 = random.Next(0, 220);
            // Next's upper bound is exclusive, so the basket's left is 0–219 and its top is
            // 80–299.
            ranNum2 = random.Next(80, 300);

            basketUC = new ucBasket();
            
            Canvas.SetLeft(basketUC, ranNum1);
            Canvas.SetTop(basketUC, ranNum2);
            
            // The control sits in LayoutRoot only for the registration call and is removed right
            // after. The bodies come from its inner LayoutRoot canvas, positioned first.
            LayoutRoot.Children.Add(basketUC);
            physicsController.AddPhysicsBodyForCanvasWithBehaviors(basketUC.LayoutRoot);
            LayoutRoot.Children.Remove(basketUC);
            
            basketballUC = new ucBasketball();
            
            // The ball starts at a random left of 40–439 and a fixed top of 730.
            Canvas.SetLeft(basketballUC, random.Next(40, 440));
            Canvas.SetTop(basketballUC, 730);
            
            LayoutRoot.Children.Add(basketballUC);
            physicsController.AddPhysicsBodyForCanvasWithBehaviors(basketballUC.LayoutRoot);
            LayoutRoot.Children.Remove(basketballUC);
            
            // Looked up by name, so this must come after the ball control is registered.
            basketball = physicsController.PhysicsObjects["basketball"];

            basketCoverUC = new ucBasketCover();

            // The cover sits at a fixed offset from the basket: a basket at (100, 150) puts the
            // cover at (152, 334).
            Canvas.SetLeft(basketCoverUC, ranNum1 + 52);
            Canvas.SetTop(basketCoverUC, ranNum2 + 184);
            
            LayoutRoot.Children.Add(basketCoverUC);
            physicsController.AddPhysicsBodyForCanvasWithBehaviors(basketCoverUC.LayoutRoot);
            LayoutRoot.Children.Remove(basketCoverUC);

            // Per-round state starts clean. Later, newLevel resets only the per-shot counters and
            // keeps score.
            playErrorHandle = 0;
            score = 0;
            scored = false;
            pause = false;
            previousScore = score;
            numberOfFingers = 0;
            bounces = 0;
            hasGone = false;
            atRest = false;

            currentPoint = new Point(0, 0);
            previousPoint = currentPoint;
            currentPosition = new Vector2(0, 0);
            currentPosition = previousPosition;

            bounceInterval = 0;
            bounceTiming = false;

            bounceTimer = new DispatcherTimer();
            bounceTimer.Interval = TimeSpan.FromMilliseconds(1000);
            bounceTimer.Tick += new EventHandler(bounceTimer_Tick);
            bounceTimer.Start();

            timer = new DispatcherTimer();
            // 333333 ticks of 100 ns each is about 33.3 ms, so touches are polled about 30 times a
            // second.
            timer.Interval = TimeSpan.FromTicks(333333);
            timer.Tick += new EventHandler(timer_Tick);
            timer.Start();

            //ball wont shoot until it has been reset AKA HASGONE = FALSE
            resetTimer = new DispatcherTimer();
            resetTimer.Interval = TimeSpan.FromMilliseconds(500); //the half second delay
            // Not started here. btnReset_Click starts it and its tick stops it, so it fires once
            // per reset.
            resetTimer.Tick += new EventHandler(resetTimer_Tick);
            //-----------------------------
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            TouchCollection touches = TouchPanel.GetState();
            
            foreach (TouchLocation touch in touches)
            {
                if (pause == false)
                {
                    // Returning here also skips the angular velocity reset at the end of this
                    // tick.
                    if (playErrorHandle == 1)
                    {
                        playErrorHandle = 0;
                        return;
                    }

                    // numberOfFingers follows one finger. Pressed while 0 starts an aim, Moved
                    // while 1 redraws it, and Released while 1 shoots; any other touch state is
                    // ignored.
                    if (numberOfFingers <= 1 && hasGone == false)
                    {
                        if (touch.State == TouchLocationState.Pressed && numberOfFingers == 0)
                        {
                            numberOfFingers++;
                            currentPoint = new Point(touch.Position.X, touch.Position.Y);
                            // The ball's position is read at the press and again on every move, so
                            // the aim always runs from where the ball is now.
                            previousPoint = new Point(basketball.Position.X, basketball.Position.Y);
                        }
                        else if (touch.State == TouchLocationState.Moved && numberOfFingers == 1)
                        {
                            currentPoint = new Point(touch.Position.X, touch.Position.Y);
                            previousPoint = new Point(basketball.Position.X, basketball.Position.Y);

                            try
                            {
                                // Drops the previous aim line before the new one is drawn. Any
                                // exception raised during the removal is swallowed.
                                foreach (UIElement ui in LayoutRoot.Children)
                                {
                                    if (ui is Line)
                                    {
                                        LayoutRoot.Children.Remove(ui);
                                    }
                                }
                            }
                            catch { }

                            line = new Line()
                            {
                                X1 = currentPoint.X,
                                Y1 = currentPoint.Y,
                                X2 = previousPoint.X,
                                Y2 = previousPoint.Y
                            };
                            line.Stroke = new SolidColorBrush(Colors.White);
                            line.StrokeThickness = 2.5;
                            LayoutRoot.Children.Add(line);
                        }
                        else if (touch.State == TouchLocationState.Released && numberOfFingers == 1)
                        {
                            // Release launches the ball: hasGone blocks any new aim until the ball
                            // scores, leaves the play area, comes to rest or is reset.
                            numberOfFingers--;
                            // Reset is shown only while a shot is in flight; newLevel collapses it
                            // again.
                            btnReset.Visibility = Visibility.Visible;

                            hasGone = true;
                            atRest = false;
                            bounces = 0;

                            // find Line and clears it from screen 
                            try
                            {
                                foreach (UIElement ui in LayoutRoot.Children)
                                {
                                    if (ui is Line)
                                    {
                                        LayoutRoot.Children.Remove(ui);
                                    }
                                }
                            }
                                // if there is no Trace then ignores 
                            catch { }

                            // Force is the vector from ball to finger divided by 70. A finger 140
                            // px right of and 210 px above the ball gives (2, -3).
                            Vector2 force = new Vector2((float)((currentPoint.X - previousPoint.X) / 70), (float)((currentPoint.Y - previousPoint.Y) / 70)); // can also add static modified amount like 68 

                            //Apply force away from center (maybe multiply it to make it fling)
                            Vector2 contactPt = new Vector2((float)-(currentPoint.X), (float)(currentPoint.Y));

                            basketball.BodyObject.ApplyForce(ref force, ref contactPt);
                        }
                    }
                }
            }

            // Spin is cleared on every tick, whether or not a touch was seen, so rotation never
            // builds up between ticks.
            basketball.BodyObject.AngularVelocity = 0;
        }

        // every single frame passes by..
        private void physicsController_TimerLoop(object source)
        {
           
        }

        // This function is called by the physics engine whenever two objects collide with each other (note: objects MUST be registered to be checked for collision)
        private void physicsController_Collision(PhysicsSprite sprite1, PhysicsSprite sprite2)
        {
            // If basketball went through the basket
            if (sprite1.Name == "basketball" && sprite2.Name == "basketDetect") // NOTE: Name property is name given in inspector...
            {
                // A basket ends the shot, and clearing hasGone lets the next ball be aimed.
                scored = true;
                hasGone = false;

                // A clean shot scores 2. With bounces it scores 1 + 2 × bounces, so 1 bounce gives
                // 3 and 2 bounces give 5.
                if (bounces == 0)
                {
                    points = 2;
                }
                else
                {
                    points = 1 + (2 * (bounces));
                }

                score += points;

                // 1 moves the basket to a new random spot before the ball respawns.
                newLevel(1);
            }

            // && binds tighter than ||, so this is three alternatives, each needing the ball as
            // sprite1. Hits count only while the ball is not at rest.
            if (sprite1.Name == "basketball" && sprite2.Name == "RecBot" || sprite1.Name == "basketball" && sprite2.Name == "RecRight" || sprite1.Name == "basketball" && sprite2.Name == "RecLeft")
            {
                if (atRest == false)
                {
                    if (App.soundOn)
                    {
                        basketballBounce.Play();
                    }

                    bounces += 1;
                }
            }

            // Any sprite whose name starts with RecBounds ends the shot with no points, and the
            // basket stays where it is.
            if (sprite1.Name == "basketball" && sprite2.Name.StartsWith("RecBounds"))
            {
                hasGone = false;
                newLevel(0);
            }           
        }

        private void bounceTimer_Tick(object sender, EventArgs e)
        {
            // Sampled once a second. A position exactly equal to the previous sample is taken as
            // at rest.
            currentPosition = basketball.Position;

            if (hasGone == true)
            {
                if (currentPosition == previousPosition)
                {
                    hasGone = false;
                    atRest = true;

                    // An unscored ball at rest is respawned and the basket keeps its place.
                    if (scored == false)
                    {
                        newLevel(0);
                    }
                }
                else
                {
                    atRest = false;
                }
            }

            // Updated on every tick, even with no shot in flight, so the first comparison after
            // launch uses the position from up to a second earlier.
            previousPosition = currentPosition;
        }

        /// <summary>
        /// Respawns the ball. number 1 also deletes the basket bodies by name and rebuilds the
        /// basket at new coordinates; any other value keeps ranNum1 and ranNum2. The cover is
        /// rebuilt in both cases from the current coordinates, and score and hasGone are left
        /// untouched.
        /// </summary>
        private void newLevel(int number)
        {
            btnReset.Visibility = Visibility.Collapsed;

            if (number == 1)
            {
                physicsController.DeletePhysicsObject("basketBot");
                physicsController.DeletePhysicsObject("basketImg1");
                physicsController.DeletePhysicsObject("basketDetect");
                physicsController.DeletePhysicsObject("basketRight");
                physicsController.DeletePhysicsObject("basketLeft");

                ranNum1 = random.Next(0, 220);
                ranNum2 = random.Next(80, 300);

                basketUC = new ucBasket();
                
                Canvas.SetLeft(basketUC, ranNum1);
                Canvas.SetTop(basketUC, ranNum2);
                
                LayoutRoot.Children.Add(basketUC);
                physicsController.AddPhysicsBodyForCanvasWithBehaviors(basketUC.LayoutRoot);
                LayoutRoot.Children.Remove(basketUC);
            }

            physicsController.DeletePhysicsObject("basketball");

            basketballUC = new ucBasketball();
            
            Canvas.SetLeft(basketballUC, random.Next(40, 440));
            Canvas.SetTop(basketballUC, 730);
            
            LayoutRoot.Children.Add(basketballUC);
            physicsController.AddPhysicsBodyForCanvasWithBehaviors(basketballUC.LayoutRoot);
            LayoutRoot.Children.Remove(basketballUC);
            
            // Must be re-fetched because the sprite held before was deleted above.
            basketball = physicsController.PhysicsObjects["basketball"];

            physicsController.DeletePhysicsObject("basketImg2");

            basketCoverUC = new ucBasketCover();

            Canvas.SetLeft(basketCoverUC, ranNum1 + 52);
            Canvas.SetTop(basketCoverUC, ranNum2 + 184);

            LayoutRoot.Children.Add(basketCoverUC);
            physicsController.AddPhysicsBodyForCanvasWithBehaviors(basketCoverUC.LayoutRoot);
            LayoutRoot.Children.Remove(basketCoverUC);

            // Per-shot counters start over for the new ball.
            bounces = 0;
            points = 0;
            scored = false; //fixes Bounds error
        }

        #endregion

        #region Reset

        private void btnReset_Click(object sender, RoutedEventArgs e)
        {
            // Acts only when scored is false. The ball respawns at once, but newLevel leaves
            // hasGone true, so touches start no aim until resetTimer fires 500 ms later.
            if (scored == false)
            {
                newLevel(0);
                resetTimer.Start();
            }
        }

        private void resetTimer_Tick(object sender, EventArgs e)
        {
            // Ends the reset delay. atRest also keeps contacts of the new ball from counting as
            // bounces until the next release clears it.
            hasGone = false;
            atRest = true;
            resetTimer.Stop();
        }

        #endregion
    }
}
