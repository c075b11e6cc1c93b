/*
 * Scrolls a canvas larger than the 800 by 480 page while the pointer moves over it. On Loaded it
 * caches the canvas, its parent Canvas and its size. Each MouseMove reads the pointer in the
 * parent's coordinates and picks a step per axis from the edge band the pointer is in. Move then
 * applies that step to Canvas.Left and Canvas.Top. Panning advances one step per move event, so a
 * finger held still does not scroll.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Interactivity;
using System.Diagnostics;
using Microsoft.Xna.Framework;
using Microsoft.Phone.Controls;

namespace Push_Things__WP7_.Behaviour
{
    public class GameCanvasBehavior : Behavior<Canvas>
    {
        Canvas cnvGame;
        Canvas parentCanvas;

        double x, y, w, h;
        Vector2 mousePoint = new Vector2();

        Vector2 moveBy = new Vector2();

        /// <summary>
        /// Page size in parent coordinates; the edge bands are xLimit wide at left and right and
        /// yLimit tall at top and bottom, so horizontally the pointer scrolls when X is above 600
        /// or below 200.
        /// </summary>
        int pageWidth = 800;
        int pageHeight = 480;
        int step = 10;
        int xLimit = 200;
        int yLimit = 100;

        public GameCanvasBehavior()
        {
        }

        protected override void OnAttached()
        {
            base.OnAttached();

            this.AssociatedObject.Loaded += new RoutedEventHandler(GameCanvas_Loaded);
        }

        void GameCanvas_Loaded(object sender, RoutedEventArgs e)
        {
            cnvGame = AssociatedObject;
            parentCanvas = AssociatedObject.Parent as Canvas;

            x = (double)(cnvGame.GetValue(Canvas.LeftProperty));
            y = (double)(cnvGame.GetValue(Canvas.TopProperty));
            w = cnvGame.Width;
            h = cnvGame.Height;

            cnvGame.MouseMove += new MouseEventHandler(GameCanvas_MouseMove);
        }

        void GameCanvas_MouseMove(object sender, MouseEventArgs e)
        {
            mousePoint = new Vector2((float)e.GetPosition(parentCanvas).X, (float)e.GetPosition(parentCanvas).Y);

            Debug.WriteLine("Mouse point " + mousePoint.ToString());

            // RHS
            if (mousePoint.X > pageWidth - xLimit)
            {
                // Shifts left only while the canvas's right edge still lies at least a step past
                // the page: with x = -700 and w = 1600 the test gives 890 >= 800, so Left becomes
                // -710.
                if (x + w - step >= pageWidth) moveBy.X = -step;
                else moveBy.X = 0;
            }
            // LHS
            else if (mousePoint.X < xLimit)
            {
                // Shifts right only while the left edge is at least a step off-screen, so Left
                // never becomes positive.
                if (x + step <= 0) moveBy.X = step;
                else moveBy.X = 0;
            }
            // NO CHANGE
            else if (mousePoint.X > xLimit && mousePoint.X < pageWidth - xLimit)
            {
                moveBy.X = 0;
                Debug.WriteLine("Stop");
            }

            // Bottom
            if (mousePoint.Y > pageHeight - yLimit)
            {
                if (y + h - step >= pageHeight) moveBy.Y = -step;
                else moveBy.Y = 0;
            }
            // Top
            else if (mousePoint.Y < yLimit)
            {
                if (y + step <= 0) moveBy.Y = step;
                else moveBy.Y = 0;
            }
            // NO CHANGE
            else if (mousePoint.Y > yLimit && mousePoint.Y < pageHeight - yLimit)
            {
                moveBy.Y = 0;
                Debug.WriteLine("Stop");
            }

            Move();
        }

        void Move()
        {
            // Reads the position back from the canvas rather than the cached x and y, so a change
            // made elsewhere is kept; w and h stay as cached on Loaded.
            x = (double)(cnvGame.GetValue(Canvas.LeftProperty));
            y = (double)(cnvGame.GetValue(Canvas.TopProperty));

            Debug.WriteLine("Old pos = " + x + "," + y);

            x += moveBy.X;
            y += moveBy.Y;

            Debug.WriteLine("Move by = " + moveBy.X + "," + moveBy.Y);

            cnvGame.SetValue(Canvas.LeftProperty, x);
            cnvGame.SetValue(Canvas.TopProperty, y);

            Debug.WriteLine("Move by = " + x + "," + y);
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
        }
    }
}
