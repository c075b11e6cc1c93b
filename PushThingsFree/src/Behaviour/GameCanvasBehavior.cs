/*
 * Scrolls a canvas that is larger than the page inside its parent canvas as the pointer moves near
 * the page edges. OnAttached waits for Loaded, which records the canvas position and size and
 * subscribes to MouseMove. Each MouseMove event picks a step for each axis into moveBy, based on
 * the pointer's zone and the canvas bounds. Move then adds that step to Canvas.Left and
 * Canvas.Top. The canvas moves only while the pointer keeps moving, by at most step pixels per
 * axis per event.
 */
using Microsoft.Xna.Framework;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Interactivity;
using System.Windows.Media.Animation;

namespace Push_Things__WP7_.Behaviour
{
    public class GameCanvasBehavior : Behavior<Canvas>
    {
        #region properties

        /// <summary>
        /// These hold the last known Canvas.Left, Canvas.Top and canvas size. The edge checks in
        /// MouseMove read x and y before Move refreshes them.
        /// </summary>
        private double x, y, w, h = 0;

        private Canvas cnvGame;
        private Canvas parentCanvas;

        private Vector2 mousePoint = new Vector2();
        /// <summary>
        /// This is the offset Move applies. Each axis is -step, 0 or step.
        /// </summary>
        private Vector2 moveBy = new Vector2();

        private int pageWidth = 800;
        private int pageHeight = 480;

        /// <summary>
        /// Pixels moved per event. xLimit and yLimit are the widths of the edge zones that start
        /// scrolling.
        /// </summary>
        private int step = 10;
        private int xLimit = 200;
        private int yLimit = 100;

        #endregion

        #region constructor

        public GameCanvasBehavior()
        {

        }

        #endregion

        #region overrides
        protected override void OnAttached()
        {
            base.OnAttached();

            this.AssociatedObject.Loaded += GameCanvas_Loaded;
        }

       
        #endregion



        void GameCanvas_Loaded(object sender, RoutedEventArgs e)
        {
            this.cnvGame = this.AssociatedObject;

           // Pointer positions are measured against the parent, which this code never moves, so
           // they stay fixed while the canvas slides.
           this.parentCanvas = this.AssociatedObject.Parent as Canvas;
            
            x = (double)this.cnvGame.GetValue(Canvas.LeftProperty);
            y = (double)this.cnvGame.GetValue(Canvas.TopProperty);

            w = this.cnvGame.Width;
            h = this.cnvGame.Height;

            // Loaded comes again when the page is shown again, so the handler is taken off first.
            cnvGame.MouseMove -= new MouseEventHandler(GameCanvas_MouseMove);
            cnvGame.MouseMove += new MouseEventHandler(GameCanvas_MouseMove);
        }

        void GameCanvas_MouseMove(object sender, MouseEventArgs e)
        {
            Debug.WriteLine("Mouse Moved");

            this.mousePoint =  new Vector2((float)e.GetPosition(parentCanvas).X, (float)e.GetPosition(parentCanvas).Y);

            Debug.WriteLine("Mouse point " + mousePoint.ToString());

            #region move right
            // Example with w = 1200: x steps 0, -10, ... until -390 becomes -400. There -400 +
            // 1200 - 10 = 790 < 800, so it stops with the right edge at the page edge.
            if (mousePoint.X > (pageWidth - xLimit))
            {
                // set limit
                if (x + w - step >= pageWidth)
                {
                    moveBy.X = -step;
                }
                else
                {
                    moveBy.X = 0;
                }
            }
            #endregion
            #region move left

            else if (mousePoint.X < xLimit)
            {
                // move dx;
                if (x + step <= 0)
                {
                    // The canvas moves right only while x <= -10, so from -400 x climbs back to 0
                    // and stops there.
                    moveBy.X = step;
                }
                else
                {
                    moveBy.X = 0;
                }
            } 
            #endregion
            #region  intial pos
            else if (mousePoint.X > xLimit && mousePoint.X < (pageWidth - xLimit))
            {
                moveBy.X = 0;

                Debug.WriteLine("Stop");
            } 
            #endregion
            #region move up
            // Lower zone is Y > 380, upper zone Y < 100, with a still band between.
            if (mousePoint.Y > (pageHeight - yLimit))
            {
                // set limit
                if (y + h - step >= pageHeight)
                {
                    moveBy.Y = -step;
                }
                else
                {
                    moveBy.Y = 0;
                }
            }
            #endregion
            #region move down
            else if (mousePoint.Y < yLimit)
            {
                // This is the same rule as the left edge: the top stops at 0, and in the lower
                // zone the bottom stops at pageHeight.
                if (y + step <= 0)
                {
                    moveBy.Y = step;
                }
                else
                {
                    moveBy.Y = 0;
                }
            }
            #endregion
            #region  intial pos
            else if (mousePoint.Y > yLimit && mousePoint.Y < (pageHeight - yLimit))
            {
                moveBy.Y = 0;

                Debug.WriteLine("Stop");
            }
            #endregion moveIt

           Move();
        }

        void Move()
        {
            // Move reads the live position rather than the cached fields, so a Left or Top change
            // made elsewhere is kept.
            x = (double)cnvGame.GetValue(Canvas.LeftProperty);
            y = (double)cnvGame.GetValue(Canvas.TopProperty);

            Debug.WriteLine("Old pos = " + x + "," + y);

            x += moveBy.X;
            y += moveBy.Y;

            Debug.WriteLine("Move by = " + moveBy.X + "," + moveBy.Y);

          

            // Setting the attached properties repositions the canvas inside its parent.
            cnvGame.SetValue(Canvas.LeftProperty, x);
            cnvGame.SetValue(Canvas.TopProperty, y);

            Debug.WriteLine("Move by = " + x + "," + y);
            
        }
       
        
        #region overrides

        protected override void OnDetaching()
        {
            base.OnDetaching();

        } 
        #endregion

    }
}
