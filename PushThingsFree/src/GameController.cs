/*
 * Lets the player drag the body named "pod" around a physics canvas and watches the sprites named
 * "conGem…" to see whether they all sit edge to edge, switching the page to its "match" visual
 * state when they do. Once the canvas loads, it finds the physics controller and subscribes to its
 * events. On Initialized it wires the pod's drag events and counts the gems. Collision events
 * gather touching gems, and each TimerLoop tick runs the adjacency test once every gem has been
 * gathered. During a drag a mouse joint pulls the pod toward the pointer, and the joint is removed
 * when the drag ends.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Xna.Framework;
using FarseerPhysics;
using FarseerPhysics.Common;
using FarseerPhysics.Common.Decomposition;
using FarseerPhysics.Common.PhysicsLogic;
using FarseerPhysics.Controllers;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.DebugView;
using FarseerPhysics.Dynamics.Contacts;
using System.Windows.Interactivity;
using Spritehand.FarseerHelper;
using FarseerPhysics.Dynamics.Joints;


namespace Push_Things__WP7_
{
    public class GameController : Behavior<Canvas>
    {
        /// <summary>
        /// Non-null only while a drag is in progress; both the MouseMove handler and
        /// CreatePickSpring test it to decide what to do.
        /// </summary>
        FixedMouseJoint mousePickSpring;

        
        Canvas cnvGame = null;
        PhoneApplicationPage page = null;
        PhysicsControllerMain physicsController = null;

        //Collision detection and resolution
        Dictionary<string, PhysicsSprite> conGems = new Dictionary<string, PhysicsSprite>();
        /// <summary>
        /// Stays null until two gems collide, and is set back to null after every test, so after a
        /// failed test the gems must collide again to be gathered.
        /// </summary>
        List<PhysicsSprite> matchingGems = null;

        /// <summary>
        /// Tolerance, in the same units as sprite Position and Width, for how far a gem's edge may
        /// sit from a neighbour's edge and still count as touching.
        /// </summary>
        readonly int conGemDist = 4;
        /// <summary>
        /// Starts at 3, but GetAllConnectionGems replaces it with the number of gem sprites found.
        /// </summary>
        int conGemTargetMatch = 3;
        /// <summary>
        /// Number of adjacent pairs found in the current test; ConGemTest() sets it back to zero at
        /// its end.
        /// </summary>
        int conGemMatch = 0;

        PhysicsSprite podSprite = null;

        public GameController()
            : base()
        {
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.Loaded += new RoutedEventHandler(AssociatedObject_Loaded);
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
        }
        
        private void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
        {

            // Throws if the canvas holds no physics controller, because every handler below
            // depends on one.
            if (AssociatedObject != null)
            {
                physicsController = PhysicsControllerMain.FindController(AssociatedObject);

                if (physicsController != null)
                {

                    physicsController.Initialized += new PhysicsControllerMain.InitializedHandler(physicsController_Initialized);
                    physicsController.Collision += new PhysicsControllerMain.CollisionHandler(physicsController_Collision);
                    physicsController.TimerLoop += new PhysicsControllerMain.TimerLoopHandler(physicsController_TimerLoop);

                    
                }
                else
                {
                    throw new Exception("You must add a PhysicsController Behavior to the Canvas representing the main Container.");

                }



                cnvGame = AssociatedObject;
                // Expects the canvas to sit inside one element whose parent is the page; otherwise
                // page is null.
                page = ((FrameworkElement)AssociatedObject.Parent).Parent as PhoneApplicationPage;
                cnvGame.MouseMove += new MouseEventHandler(cnvGame_MouseMove);

            }
        }

        /// <summary>
        /// Only gem-to-gem contacts count, and the Contains checks keep each gem once, so Count
        /// equals the number of distinct gems gathered since the last test.
        /// </summary>
        private void physicsController_Collision(PhysicsSprite sprite1, PhysicsSprite sprite2)
        {
            //Collect gems that could make matches
            if (sprite1.Name.StartsWith("conGem") && sprite2.Name.StartsWith("conGem"))
            {
                if (matchingGems == null)
                    matchingGems = new List<PhysicsSprite>();

                if (!matchingGems.Contains(sprite1))
                    matchingGems.Add(sprite1);

                if (!matchingGems.Contains(sprite2))
                    matchingGems.Add(sprite2);

            }
        }

        /// <summary>
        /// Treats Position as the sprite's centre and adds at most one to conGemMatch. It does so
        /// when gem2's edge on one of the four sides lies within conGemDist of the facing edge of
        /// gem1, and the two gems overlap (with tolerance) along the other axis.
        /// </summary>
        private void ConGemTest(PhysicsSprite gem1, PhysicsSprite gem2)
        {

            double gem1XPos = gem1.Position.X;
            double gem1YPos = gem1.Position.Y;
            double gem1Width = gem1.Width;
            double gem1Height = gem1.Height;

            double gem2XPos = gem2.Position.X;
            double gem2YPos = gem2.Position.Y;
            double gem2Width = gem2.Width;
            double gem2Height = gem2.Height;


            // Example for the left side: gem1 has X=100 and Width=40, so its left edge is 80 and
            // gem2's right edge must fall in [76,84]. gem2 with X=60 and Width=40 has its right
            // edge at 80, so it counts if the vertical checks pass.
            if (   gem2XPos + (gem2Width / 2) <= (gem1XPos - (gem1Width / 2 - conGemDist))
                && gem2XPos + (gem2Width / 2) >= (gem1XPos - (gem1Width / 2 + conGemDist))
                && gem2YPos + (gem2Height / 2) >= (gem1YPos - (gem1Height / 2 - conGemDist))
                && gem2YPos - (gem2Height / 2) <= (gem1YPos + (gem1Height / 2 + conGemDist)))
            {
                conGemMatch++;
                return;
            }
            else if(gem2XPos - (gem2Width/2) >= (gem1XPos + (gem1Width/2 - conGemDist))
                    &&gem2XPos - (gem2Width/2) <= (gem1XPos + (gem1Width/2 + conGemDist))
                    &&gem2YPos + (gem2Height/2) >= (gem1YPos - (gem1Height/2 - conGemDist))
                    &&gem2YPos - (gem2Height/2) <= (gem1YPos + (gem1Height/2 + conGemDist)))
            {
                conGemMatch++;
                return;
            }
            else if (   gem2YPos + (gem2Height / 2) <= (gem1YPos - (gem1Height / 2 - conGemDist)+1)
                    && gem2YPos + (gem2Height / 2) >= (gem1YPos - (gem1Height / 2 + conGemDist))
                    && gem2XPos + (gem2Width / 2) >= (gem1XPos - (gem1Width / 2 - conGemDist))
                    && gem2XPos - (gem2Width / 2) <= (gem1XPos + (gem1Width / 2 + conGemDist)))
            {
                conGemMatch++;
                return;
            }
            else if (   gem2YPos - (gem2Height / 2) >= (gem1YPos + (gem1Height / 2 - conGemDist))
                    && gem2YPos - (gem2Height / 2) <= (gem1YPos + (gem1Height / 2 + conGemDist))
                    && gem2XPos + (gem2Width / 2) >= (gem1XPos - (gem1Width / 2 - conGemDist))
                    && gem2XPos - (gem2Width / 2) <= (gem1XPos + (gem1Width / 2 + conGemDist)))
            {
                conGemMatch++;
                return;
            }
           
        }

        private void ConGemTest()
        {

                // A gem goes into testedGems after its inner loop finishes, so each unordered pair
                // is tested once, with the earlier index as gem1. Three gems give pairs (0,1),
                // (0,2) and (1,2).
                List<PhysicsSprite> testedGems = new List<PhysicsSprite>();



                for (int gem1 = 0; gem1 < matchingGems.Count; gem1++)
                {
                    for (int gem2 = 0; gem2 < matchingGems.Count; gem2++)
                    {
                        if (matchingGems[gem1] != matchingGems[gem2] && !testedGems.Contains(matchingGems[gem1]) && !testedGems.Contains(matchingGems[gem2]))
                        {
                            ConGemTest(matchingGems[gem1], matchingGems[gem2]);
                        }
                    }

                    testedGems.Add(matchingGems[gem1]);

                    // The "match" state is entered when the adjacent pair count reaches one less
                    // than the number of gems, which is the count a chain of N gems has; one pass
                    // can add several pairs and step past it. Once it is reached, the rest of the
                    // loop is skipped.
                    if (conGemMatch >= conGemTargetMatch - 1)
                    {
                        //Missing one to win
                        VisualStateManager.GoToState(page, "match", false);

                        break;
                    }
                }

                // This reset runs whether or not a match was found, so every test starts from
                // zero.
                conGemMatch = 0;
                matchingGems = null;

            
        }

        private void physicsController_TimerLoop(object source)
        {

            // Runs only once every gem has been gathered; fewer than that never triggers a test.
            if (matchingGems != null && matchingGems.Count == conGemTargetMatch)
                ConGemTest();

        }

        private void physicsController_Initialized(object source)
        {
            // Reads the sprite keyed "pod", so the scene must contain a physics object with that
            // name.
            podSprite = physicsController.PhysicsObjects["pod"];

            podSprite.ManipulationStarted += new EventHandler<ManipulationStartedEventArgs>(podSprite_ManipulationStarted);
            podSprite.ManipulationCompleted += new EventHandler<ManipulationCompletedEventArgs>(podSprite_ManipulationCompleted);

            // Sets conGemTargetMatch, which the TimerLoop check compares against.
            GetAllConnectionGems();

        }

        void podSprite_ManipulationCompleted(object sender, ManipulationCompletedEventArgs e)
        {
            // Putting the body to sleep when the drag ends stops it drifting. The joint goes, so
            // later moves over the canvas no longer pull the pod; the next drag makes a new one.
            physicsController.Simulator.RemoveJoint(mousePickSpring);
            mousePickSpring = null;
            podSprite.BodyObject.Awake = false;
        }

        void podSprite_ManipulationStarted(object sender, ManipulationStartedEventArgs e)
        {
            CreatePickSpring();
        }

        private void cnvGame_MouseMove(object sender, MouseEventArgs e)
        {
            // Moves outside a drag are ignored. During one the joint follows every move over the
            // canvas.
            if (mousePickSpring != null)
            {
                Point mouse = e.GetPosition(cnvGame);
                Vector2 mouseWorld = physicsController.ScreenToWorld(mouse);

                // Moving the joint's world anchor drags the pod toward the pointer, limited by
                // MaxForce.
                mousePickSpring.WorldAnchorB = mouseWorld;
            }
        }

        void CreatePickSpring()
        {
            // Each drag creates its joint; while it exists, the body is only woken.
            if (mousePickSpring == null)
            {

                // The pod's position is in screen space, so it is converted to world space before
                // it anchors the joint.
                Point pos = new Point(podSprite.Position.X, podSprite.Position.Y);
                Vector2 posWorld = physicsController.ScreenToWorld(pos);


                mousePickSpring = new FixedMouseJoint(podSprite.BodyObject, posWorld);
               
                // Scaling by mass caps the force at 1000 times the pod's mass, so the greatest
                // acceleration the joint can give is the same whatever the pod weighs.
                mousePickSpring.MaxForce = 1000.0f * podSprite.BodyObject.Mass;
                physicsController.Simulator.AddJoint(mousePickSpring);

                podSprite.BodyObject.Awake = true;
            }
            else
            {
                podSprite.BodyObject.Awake = true;
                
            }
        }

        void OutputSpiteNames()
        {
            // Writes the name of each physics sprite to the debug output.
            foreach (PhysicsSprite ps in physicsController.PhysicsObjects.Values)
            {
                Debug.WriteLine(ps.Name);
            }
        }

        void GetAllConnectionGems()
        {
            foreach (PhysicsSprite ps in physicsController.PhysicsObjects.Values)
            {
                if (ps.Name.StartsWith("conGem"))
                {
                    // Dictionary.Add throws on a repeated name, so each gem sprite needs a
                    // distinct name.
                    conGems.Add(ps.Name, ps);
                }
            }

            // With N gems, ConGemTest() reports a match once it finds N-1 adjacent pairs.
            conGemTargetMatch = conGems.Count;

        }


    }
}
