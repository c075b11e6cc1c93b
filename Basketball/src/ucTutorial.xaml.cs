/*
 * Runs the tutorial screen of a basketball flick game on a physics canvas. The physics
 * controller's Initialized event builds the basket, ball and basket cover bodies and starts two
 * timers. A fast timer turns touch input into an aiming line and, on release, into a force on the
 * ball. A one-second timer detects when the thrown ball has stopped. Collision events count wall
 * bounces, advance the tutorial level when the ball hits the basket's detector, and reload the
 * level when the ball hits the screen bounds. The hasGone, atRest and tutLevel fields are shared
 * by these handlers and decide when aiming is allowed and which layout newLevel rebuilds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Resources;
using System.Windows.Shapes;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework;
using Spritehand.FarseerHelper;
using System.Windows.Threading;
using Microsoft.Xna.Framework.Audio;

namespace Basketball
{
    public partial class ucTutorial
    {
        /// <summary>
        /// Polls the touch panel about 30 times a second once the physics world is ready; it stays
        /// null until physicsController_Initialized runs.
        /// </summary>
        public DispatcherTimer timer = null;
        /// <summary>
        /// Checks once a second whether the thrown ball has stopped moving.
        /// </summary>
        public DispatcherTimer bounceTimer = null;
        /// <summary>
        /// Current ball body. newLevel deletes and recreates the ball, so this is reassigned from
        /// the controller's PhysicsObjects after each rebuild.
        /// </summary>
        public PhysicsSprite basketball;

        private GamePage gamePage;
        private Random random;

        #region private declarations
        public PhysicsControllerMain physicsController;
        private ucBasketball basketballUC;
        private ucBasket basketUC;
        private ucBasketCover basketCoverUC;
        private PhysicsSprite basket;
        private Line line;
        /// <summary>
        /// currentPoint is the last touch position and previousPoint is the ball position at that
        /// moment; both the aiming line and the release force run between them.
        /// </summary>
        private Point currentPoint;
        private Point previousPoint;
        private SoundEffect basketballBounce;
        /// <summary>
        /// Ball position at the previous bounceTimer tick, compared with the current one to detect
        /// rest.
        /// </summary>
        private Vector2 previousPosition;
        private Vector2 currentPosition;
        #endregion
        #region public declarations
        public int score;
        public bool pause;
        /// <summary>
        /// Counts hits on the bottom, left and right walls since the last throw or rebuild; hits
        /// are not counted while atRest.
        /// </summary>
        public int bounces;
        /// <summary>
        /// When 1, the next touch tick that is not paused resets it to 0 and ignores all input for
        /// that tick.
        /// </summary>
        public int playErrorHandle;
        #endregion
        #region private
        private int points;
        private int previousScore;
        /// <summary>
        /// Stays at 0 or 1; a second press while one finger is down is ignored.
        /// </summary>
        private int numberOfFingers;
        private bool hasGone;
        private int bounceInterval;
        private bool bounceTiming;
        private bool scored;
        /// <summary>
        /// Set once the ball has stopped, so contacts while it lies still produce no bounce sound
        /// or count.
        /// </summary>
        private bool atRest;
        /// <summary>
        /// Tutorial step from 0 to 3 that selects the layout in newLevel. Scoring advances it to at
        /// most 2; only the reset button sets 3.
        /// </summary>
        private int tutLevel;
        #endregion

        public ucTutorial(GamePage gamePage)
        {
            InitializeComponent();
            if (DesignerProperties.GetIsInDesignMode(this))
                return;
            // The controller is attached to LayoutRoot in XAML. Its events are wired here so that
            // its Initialized event can build the scene.
            physicsController = LayoutRoot.GetValue(PhysicsControllerMain.PhysicsControllerProperty) as PhysicsControllerMain;
            physicsController.Initialized += new PhysicsControllerMain.InitializedHandler(physicsController_Initialized);
            physicsController.Collision += new PhysicsControllerMain.CollisionHandler(physicsController_Collision);
            physicsController.TimerLoop += new PhysicsControllerMain.TimerLoopHandler(physicsController_TimerLoop);
            btnReset.Visibility = Visibility.Collapsed;
            LoadSounds();
            this.gamePage = gamePage;
            random = new Random();

            // XNA SoundEffect playback outside an XNA game loop needs FrameworkDispatcher.Update
            // to be pumped regularly. This 50 ms timer does that for as long as the control lives
            // and swallows any exception.
            var playAudioTimer = new DispatcherTimer();
            playAudioTimer.Interval = TimeSpan.FromMilliseconds(50);
            playAudioTimer.Tick += (sender, e) =>
            {
                try
                {
                    FrameworkDispatcher.Update();
                }
                catch { }
            };
            playAudioTimer.Start();
        }

        private void LoadSounds()
        {
            LoadSound("Assets/basketball.wav", out basketballBounce);
        }

        /// <summary>
        /// Load sound from the file. Assume files are relative to current directory
        /// </summary>
        /// <param name="soundFilePath">Path to the file relative to the directory. Example: "Sounds/8bit_explosion_03.wav"</param>
        /// <param name="sound">Sound to load via XNA</param>
        private void LoadSound(string soundFilePath, out SoundEffect sound)
        {
            // An out parameter must be assigned on every path, including the catch below, so a
            // failed load leaves the sound null.
            sound = null; // assign variable to initial state first

            try
            {
                // If GetResourceStream yields null, reading its Stream throws the
                // NullReferenceException caught below; other exceptions propagate to the caller.
                StreamResourceInfo stream = Application.GetResourceStream(new Uri(soundFilePath, UriKind.Relative));
                sound = SoundEffect.FromStream(stream.Stream);
            }
            catch (System.NullReferenceException)
            {
                MessageBox.Show("Couldn't load sound " + soundFilePath);
            }
        }

        private void physicsController_Initialized(object source)
        {
            // Each control is added to LayoutRoot only long enough for the controller to build
            // bodies from its LayoutRoot, and is then removed. The bodies stay registered by name,
            // which is how "basketball" is looked up below.
            basketUC = new ucBasket();
            Canvas.SetLeft(basketUC, 0);
            Canvas.SetTop(basketUC, 200);
            LayoutRoot.Children.Add(basketUC);
            physicsController.AddPhysicsBodyForCanvasWithBehaviors(basketUC.LayoutRoot);
            LayoutRoot.Children.Remove(basketUC);

            basketballUC = new ucBasketball();
            Canvas.SetLeft(basketballUC, 400);
            Canvas.SetTop(basketballUC, 730);
            LayoutRoot.Children.Add(basketballUC);
            physicsController.AddPhysicsBodyForCanvasWithBehaviors(basketballUC.LayoutRoot);
            LayoutRoot.Children.Remove(basketballUC);
            
            basketball = physicsController.PhysicsObjects["basketball"];


            // The cover sits at the basket position plus (52, 184): here (0, 200) becomes (52,
            // 384), the same offset newLevel uses.
            basketCoverUC = new ucBasketCover();
            Canvas.SetLeft(basketCoverUC, 52);
            Canvas.SetTop(basketCoverUC, 384);
            LayoutRoot.Children.Add(basketCoverUC);
            physicsController.AddPhysicsBodyForCanvasWithBehaviors(basketCoverUC.LayoutRoot);
            LayoutRoot.Children.Remove(basketCoverUC);

            // Starting state for tutorial level 0 with no ball in flight.
            playErrorHandle = 0;
            tutLevel = 0;
            score = 0;
            scored = false;
            pause = false;
            previousScore = score;
            numberOfFingers = 0;
            bounces = 0;
            hasGone = false;
            atRest = false;
            currentPoint = new Point(0,0);
            previousPoint = currentPoint;
            currentPosition = new Vector2(0,0);
            currentPosition = previousPosition;
            bounceInterval = 0;
            bounceTiming = false;

            bounceTimer = new DispatcherTimer();
            bounceTimer.Interval = TimeSpan.FromMilliseconds(1000);
            bounceTimer.Tick += new EventHandler(bounceTimer_Tick);
            bounceTimer.Start();

            timer = new DispatcherTimer();
            // Integer division gives 333333 ticks, about 33.3 ms, so touches are polled roughly 30
            // times a second.
            timer.Interval = TimeSpan.FromTicks(6666666/20);
            timer.Tick += new EventHandler(timer_Tick);
            timer.Start();
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            var touches = TouchPanel.GetState();
            foreach (var touch in touches)
            {
                if (!pause)
                {
                    // This return leaves the method before the angular velocity reset at the end.
                    if (playErrorHandle == 1)
                    {
                        playErrorHandle = 0;
                        return;
                    }
                    // Aiming is only accepted with at most one finger down and no ball in flight.
                    if (numberOfFingers <= 1 && !hasGone)
                    {
                        if (touch.State == TouchLocationState.Pressed && numberOfFingers == 0)
                        {
                            //Add new finger when a new finger is pressed
                            numberOfFingers++;
                            currentPoint = new Point(touch.Position.X, touch.Position.Y);
                            previousPoint = new Point(basketball.Position.X, basketball.Position.Y);
                        }
                        else if (touch.State == TouchLocationState.Moved && numberOfFingers == 1)
                        {
                            // Each move redraws the aiming line from the finger to the ball's
                            // current position.
                            currentPoint = new Point(touch.Position.X, touch.Position.Y);
                            previousPoint = new Point(basketball.Position.X, basketball.Position.Y);
                            //Finger has moved, remove all lines and create a new one
                            try
                            {
                                foreach (UIElement element in LayoutRoot.Children)
                                {
                                    if (element is Line)
                                    {
                                        LayoutRoot.Children.Remove(element);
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
                            numberOfFingers--;
                            // Each release made at level 2 shows the reset button together with
                            // its label and rectangle.
                            if (tutLevel == 2)
                            {
                                btnReset.Visibility = Visibility.Visible;
                                lblReset.Visibility = Visibility.Visible;
                                recReset.Visibility = Visibility.Visible;
                            }
                            // hasGone blocks further aiming until a score, until the ball leaves
                            // the screen or until it comes to rest.
                            hasGone = true;
                            atRest = false;
                            bounces = 0;
                            //Finger has been lifted, remove all lines and set the direction of the ball with a new velocity
                            try
                            {
                                foreach (UIElement element in LayoutRoot.Children)
                                {
                                    if (element is Line)
                                    {
                                        LayoutRoot.Children.Remove(element);
                                    }
                                }
                            }
                            catch { }
                            // The force is the finger-minus-ball offset divided by 70 on each
                            // axis, so the ball is pushed toward the last touch point. A finger at
                            // (300, 500) and the ball at (400, 730) give (-1.43, -3.29).
                            // currentPoint comes from the last Pressed or Moved state, not from
                            // the release position.
                            Vector2 force = new Vector2((float)((currentPoint.X - previousPoint.X) / 70), (float)((currentPoint.Y - previousPoint.Y) / 70));
                            Vector2 point = new Vector2((float)(-currentPoint.X), (float)(currentPoint.Y));
                            basketball.BodyObject.ApplyForce(ref force, ref point);

                        }
                    }

                }
            }
            // Runs on every tick, with or without touches, so the ball never keeps spinning.
            basketball.BodyObject.AngularVelocity = 0;
        }

        private void physicsController_TimerLoop(object source)
        {

        }
        /// <summary>
        /// Only pairs with the basketball as the first sprite are handled, each matched by the
        /// other body's name.
        /// </summary>
        private void physicsController_Collision(PhysicsSprite sprite1, PhysicsSprite sprite2)
        {
            if (sprite1.Name == "basketball" && sprite2.Name == "basketDetect")
            {
                //Score!
                hasGone = false;
                // tutLevel is raised before newLevel so that the next layout loads. From level 2
                // on, a score reloads the same level: 0 becomes 1, 1 becomes 2, and 2 stays 2.
                if (tutLevel <= 1)
                {
                    tutLevel++;
                }

                newLevel(tutLevel);
                
            }

            if (sprite1.Name == "basketball" && sprite2.Name == "RecBot" || sprite1.Name == "basketball" && sprite2.Name == "RecRight" || sprite1.Name == "basketball" && sprite2.Name == "RecLeft")
            {
                // Contacts while the ball lies still are skipped, so the resting ball neither
                // plays the sound nor inflates the count.
                if (!atRest)
                {
                    //Bounced Sound & add
                    if (App.soundOn)
                    {
                        basketballBounce.Play();
                    }
                    bounces++;
                }
            }

            // Matches any body whose name starts with RecBounds, so several boundary bodies can
            // share this handling.
            if (sprite1.Name == "basketball" && sprite2.Name.StartsWith("RecBounds"))
            {
                //Ball left the screen, replay the current level
                hasGone = false;
                newLevel(tutLevel);
            }

        }

        /// <summary>
        /// Compares the ball position with the one from a second earlier; only exact equality
        /// counts as stopped.
        /// </summary>
        private void bounceTimer_Tick(object sender, EventArgs e)
        {
            currentPosition = basketball.Position;
            if(hasGone)
            {
                if (currentPosition == previousPosition)
                {
                    hasGone = false;
                    atRest = true;
                // At levels 0 and 1, a stopped ball with scored false reloads the level. At levels
                // 2 and 3 the ball stays where it stopped and can be aimed again from there.
                if (scored == false && tutLevel <= 1)
                {
                    newLevel(tutLevel);
                }
               }
                else
                {
                    atRest = false;
                }
            }
            // Stored on every tick, whether or not a throw is active, so each comparison spans
            // exactly one interval.
            previousPosition = currentPosition;
        }

        /// <summary>
        /// Rebuilds the basket, ball and cover at the positions for the given level. The collision
        /// handler clears hasGone before calling it.
        /// </summary>
        private void newLevel(int level)
        {
            //x,y positions of the ball and the basket
            int ballX = 400;
            int ballY = 730;
            int xBask = 0;
            int yBask = 200;
            // Level 0, or any unlisted value, keeps the default positions and changes no grids.
            switch (level)
            {
                case 1:
                    grid1.Visibility = Visibility.Collapsed;
                    grid2.Visibility = Visibility.Visible;
                    xBask = 240;
                    yBask = 100;
                    ballX = 200;
                    break;
                case 2:
                    grid2.Visibility = Visibility.Collapsed;
                    grid3.Visibility = Visibility.Visible;
                    xBask = 120;
                    yBask = 80;
                    ballX = 100;
                    break;
                case 3:
                    grid3.Visibility = Visibility.Collapsed;
                    grid4.Visibility = Visibility.Visible;
                    xBask = 1000;
                    yBask = 1000;
                    break;
            }
            
            //Need to recreate new basketball and new basket in a new position depending on the tutorial level
            physicsController.DeletePhysicsObject("basketImg1");
            physicsController.DeletePhysicsObject("basketImg2");
            physicsController.DeletePhysicsObject("basketDetect");
            physicsController.DeletePhysicsObject("basketRight");
            physicsController.DeletePhysicsObject("basketLeft");
            physicsController.DeletePhysicsObject("basketBot");
            physicsController.DeletePhysicsObject("basketball");

            basketUC = new ucBasket();
            Canvas.SetLeft(basketUC, xBask);
            Canvas.SetTop(basketUC, yBask);
            LayoutRoot.Children.Add(basketUC);
            physicsController.AddPhysicsBodyForCanvasWithBehaviors(basketUC.LayoutRoot);
            LayoutRoot.Children.Remove(basketUC);

            basketballUC = new ucBasketball();
            Canvas.SetLeft(basketballUC, ballX);
            Canvas.SetTop(basketballUC, ballY);
            LayoutRoot.Children.Add(basketballUC);
            physicsController.AddPhysicsBodyForCanvasWithBehaviors(basketballUC.LayoutRoot);
            LayoutRoot.Children.Remove(basketballUC);

            // The ball body was just recreated, so the field must be refreshed before timers or
            // collisions use it.
            basketball = physicsController.PhysicsObjects["basketball"];
            // Unlike the initial build, the new basket's basketImg2 body is removed right after it
            // is created.
            physicsController.DeletePhysicsObject("basketImg2");


            basketCoverUC = new ucBasketCover();
            // For example, level 1's basket at (240, 100) puts the cover at (292, 284).
            Canvas.SetLeft(basketCoverUC, xBask + 52);
            Canvas.SetTop(basketCoverUC, yBask + 184);
            LayoutRoot.Children.Add(basketCoverUC);
            physicsController.AddPhysicsBodyForCanvasWithBehaviors(basketCoverUC.LayoutRoot);
            LayoutRoot.Children.Remove(basketCoverUC);
            // Clears the counters for the fresh layout; hasGone is left to the callers.
            bounces = 0;
            points = 0;
            scored = false;
        }

        private void btnReset_Click(object sender, RoutedEventArgs e)
        {
            // Jumps straight to level 3, which shows grid4 and moves the basket to (1000, 1000).
            // Because the collision handler only raises levels 0 and 1, scoring here leaves
            // tutLevel at 3.
            tutLevel = 3;
            newLevel(3);
        }
    }
}
