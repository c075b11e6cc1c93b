/*
 * Drives a physics puzzle page: a pod sprite is dragged with a mouse joint, and the page enters
 * the "match" visual state when the connection gems sit edge to edge. On Loaded it finds the
 * physics controller and subscribes to its Initialized, Collision and TimerLoop events.
 * Initialized then hooks the pod's manipulation events and gathers the gems. Collisions between
 * gems fill matchingGems, and the timer loop runs the adjacency check once every gem is in that
 * list, after which the list and count start over.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Interactivity;
using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.Phone.Controls;

using FarseerPhysics.Dynamics;
using FarseerPhysics.Factories;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Dynamics.Joints;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Collision;

using Spritehand.FarseerHelper;

namespace Push_Things__WP7_
{
    public class GameController : Behavior<Canvas>
    {
        PhysicsControllerMain physicsController = null;

        Canvas cnvGame = null;
        PhoneApplicationPage page = null;

        Dictionary<string, PhysicsSprite> conGems = new Dictionary<string, PhysicsSprite>(); // container of green gems
        List<PhysicsSprite> matchingGems = null;
        /// <summary>
        /// conGemDist is the pixel tolerance within which two gem edges still count as touching;
        /// conGemTargetMatch starts at 3 but is replaced by the gem count on Initialized, and
        /// conGemMatch counts touching pairs during one check.
        /// </summary>
        int conGemDist = 4;
        int conGemTargetMatch = 3;
        int conGemMatch = 0;

        PhysicsSprite podSprite = null;
        FixedMouseJoint mousePickSpring;

        public GameController() { }

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.Loaded += new RoutedEventHandler(AssociatedObject_Loaded);
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
        }

        void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
        {
            if (AssociatedObject == null) return;

            physicsController = PhysicsControllerMain.FindController(AssociatedObject);
            // Throws when no physics controller is found, since every other handler here depends
            // on its events.
            if (physicsController == null) throw new Exception("You must add a PhysicsController Behavior to the Canvas representing the main Container.");

            physicsController.Initialized += new PhysicsControllerMain.InitializedHandler(physicsController_Initialized);
            physicsController.Collision += new PhysicsControllerMain.CollisionHandler(physicsController_Collision);
            physicsController.TimerLoop += new PhysicsControllerMain.TimerLoopHandler(physicsController_TimerLoop);

            cnvGame = AssociatedObject;
            // Expects the game canvas inside a Canvas that sits directly in the page; that page is
            // the target of the match visual state.
            page = ((Canvas)cnvGame.Parent).Parent as PhoneApplicationPage;

            cnvGame.MouseMove += new MouseEventHandler(cnvGame_MouseMove);
        }

        void physicsController_Collision(PhysicsSprite sprite1, PhysicsSprite sprite2)
        {
            // Only a collision between two gems is recorded; the list is created on first use and
            // holds each gem once, so its count can reach the number of gems.
            if (sprite1.Name.StartsWith("conGem") && sprite2.Name.StartsWith("conGem"))
            {
                if (matchingGems == null) matchingGems = new List<PhysicsSprite>();
                if (!matchingGems.Contains(sprite1)) matchingGems.Add(sprite1);
                if (!matchingGems.Contains(sprite2)) matchingGems.Add(sprite2);
            }
        }

        /// <summary>
        /// Adds one to conGemMatch when gem2 lies against one side of gem1, treating Position as
        /// the centre. For the left side, gem2's right edge must be within conGemDist of gem1's
        /// left edge, and the two must overlap vertically with the same slack. With gem1 at X 100
        /// and width 40, its left edge is 80, so gem2's right edge must fall between 76 and 84. The
        /// else-if chain counts a pair at most once.
        /// </summary>
        void ConGemTest(PhysicsSprite gem1, PhysicsSprite gem2)
        {
            double x1 = gem1.Position.X;
            double y1 = gem1.Position.Y;
            double w1 = gem1.Width;
            double h1 = gem1.Height;

            double x2 = gem2.Position.X;
            double y2 = gem2.Position.Y;
            double w2 = gem2.Width;
            double h2 = gem2.Height;

            // LHS
            if ((x2 + w2 / 2 <= x1 - (w1 / 2 - conGemDist) &&
                x2 + w2 / 2 >= x1 - (w1 / 2 + conGemDist)) &&
                (y2 + h2 / 2 >= y1 - (h1 / 2 - conGemDist) &&
                y2 - h2 / 2 <= y1 + (h1 / 2 + conGemDist)))
            {
                conGemMatch++;
            }
            // RHS
            else if ((x2 - w2 / 2 >= x1 + (w1 / 2 - conGemDist) &&
                x2 - w2 / 2 <= x1 + (w1 / 2 + conGemDist)) &&
                (y2 + h2 / 2 >= y1 - (h1 / 2 - conGemDist) &&
                y2 - h2 / 2 <= y1 + (h1 / 2 + conGemDist)))
            {
                conGemMatch++;
            }
            // TOP
            else if ((y2 + h2 / 2 <= y1 - (h1 / 2 - conGemDist) + 1 &&
                y2 + h2 / 2 >= y1 - (h1 / 2 + conGemDist)) &&
                (x2 + w2 / 2 >= x1 - (w1 / 2 - conGemDist) &&
                x2 - w2 / 2 <= x1 + (w1 / 2 + conGemDist)))
            {
                conGemMatch++;
            }
            // BOTTOM
            else if ((y2 - h2 / 2 >= y1 + (h1 / 2 - conGemDist) &&
                y2 - h2 / 2 <= y1 + (h1 / 2 + conGemDist)) &&
                (x2 + w2 / 2 >= x1 - (w1 / 2 - conGemDist) &&
                x2 - w2 / 2 <= x1 + (w1 / 2 + conGemDist)))
            {
                conGemMatch++;
            }
        }

        /// <summary>
        /// Tests each unordered pair once: after a gem's row is done it joins matchingGemCheck, and
        /// any later pair including it is skipped, so three gems give three pair tests with the
        /// earlier list entry as gem1.
        /// </summary>
        void ConGemTest()
        {
            List<PhysicsSprite> matchingGemCheck = new List<PhysicsSprite>();

            for (int g1 = 0; g1 < matchingGems.Count; g1++)
            {
                for (int g2 = 0; g2 < matchingGems.Count; g2++)
                {
                    if(matchingGems[g2] != matchingGems[g1] && !(matchingGemCheck.Contains(matchingGems[g1]) || matchingGemCheck.Contains(matchingGems[g2])))
                    {
                        ConGemTest(matchingGems[g1], matchingGems[g2]);
                    }
                }
                matchingGemCheck.Add(matchingGems[g1]);
                // The match state fires once the edge count reaches one less than the target, the
                // number of links a chain of that many gems needs; with 3 gems, 2 touching pairs
                // trigger it. One pass can add several pairs and step past that number.
                if (conGemMatch >= conGemTargetMatch - 1)
                {
                    VisualStateManager.GoToState(page, "match", false);
                    break;
                }
            }

            // reset match Count!
            conGemMatch = 0;
            // Clearing the list means the gems must collide again to be re-collected before the
            // next check, whether or not a match was found.
            matchingGems = null;
        }

        void physicsController_TimerLoop(object source)
        {
            // The check runs only on a tick where every gem has been recorded in a collision; with
            // fewer, the list keeps growing across ticks.
            if (matchingGems != null && matchingGems.Count == conGemTargetMatch) ConGemTest();
        }
        
        void physicsController_Initialized(object source)
        {
            // Requires a sprite named pod; the drag starts and ends through its manipulation
            // events, while movement in between comes from the canvas MouseMove.
            podSprite = physicsController.PhysicsObjects["pod"];
            podSprite.ManipulationStarted += new EventHandler<ManipulationStartedEventArgs>(podSprite_ManipulationStarted);
            podSprite.ManipulationCompleted += new EventHandler<ManipulationCompletedEventArgs>(podSprite_ManipulationCompleted);

            GetAllConnectionGems();
        }

        void podSprite_ManipulationCompleted(object sender, ManipulationCompletedEventArgs e)
        {
            // Putting the body to sleep stops the pod once the drag ends; the joint is removed so
            // later moves no longer pull the pod, and the next drag creates a new one.
            physicsController.Simulator.RemoveJoint(mousePickSpring);
            mousePickSpring = null;
            podSprite.BodyObject.Awake = false;
        }

        void podSprite_ManipulationStarted(object sender, ManipulationStartedEventArgs e)
        {
            CreatePickSpring();
        }

        void cnvGame_MouseMove(object sender, MouseEventArgs e)
        {
            // Moves the joint anchor to the finger so the pod is pulled toward it; ignored while
            // no drag has a joint.
            if (mousePickSpring != null)
            {
                Point screenPt = e.GetPosition(cnvGame);
                Microsoft.Xna.Framework.Vector2 worldPt = physicsController.ScreenToWorld(screenPt);
                mousePickSpring.WorldAnchorB = worldPt;
            }
        }

        /// <summary>
        /// Creates the mouse joint for a drag, anchored at the pod's current position, and while
        /// it exists only wakes the body.
        /// </summary>
        private void CreatePickSpring()
        {
            // Create the mouse tracking body
            if (mousePickSpring == null)
            {
                // The joint starts at the pod's own position converted to world units, so the pod
                // is not yanked when the drag begins.
                Point podScreenPt = new Point(podSprite.Position.X, podSprite.Position.Y);
                Microsoft.Xna.Framework.Vector2 podWorldPt = physicsController.ScreenToWorld(podScreenPt);
                mousePickSpring = new FixedMouseJoint(podSprite.BodyObject, podWorldPt);
                // Scaling the force limit by mass keeps the pull's acceleration the same for any
                // pod weight; a mass of 2 gives a limit of 2000.
                mousePickSpring.MaxForce = 1000.0f * podSprite.BodyObject.Mass;
                physicsController.Simulator.AddJoint(mousePickSpring);
                podSprite.BodyObject.Awake = true;
            }
            // reuse this physicsBody
            else
            {
                podSprite.BodyObject.Awake = true;
            }            
        }

        private void OutputSpiteNames()
        {
            // Writes the name of each physics sprite to debug output.
            foreach (PhysicsSprite physicsSprite in physicsController.PhysicsObjects.Values)
            {
                Debug.WriteLine(physicsSprite.Name);
            }
        }

        void GetAllConnectionGems()
        {
            foreach (PhysicsSprite physicsSprite in physicsController.PhysicsObjects.Values)
            {
                // Gathers every sprite whose name starts with conGem, and their count becomes the
                // target for the match check, so the level's gem count sets how many must link.
                if(physicsSprite.Name.StartsWith("conGem"))
                {
                    conGems.Add(physicsSprite.Name, physicsSprite);
                }
            }
            conGemTargetMatch = conGems.Count;
        }
    }
}
