/*
 * Runs a same-colour bubble board. CreatePlayground fills a DimensionX by DimensionY Grid with
 * randomly coloured Bubble controls, and also keeps them in _bubbleArea indexed [column, row]. A
 * tap flood-fills the connected same-colour group. Groups of two or more are reported through
 * BubblesRemoved with a pop sound and removed. The remaining bubbles then compact downward in each
 * column and rightward in each row. UpdateBubbles copies the array positions into the Grid, and
 * CheckForEnd raises GameFinished once no bubble has a same-colour neighbour. The board is built
 * on Loaded and rebuilt by Start.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Bubbles
{
	public partial class PlayGround : UserControl
    {
        /// <summary>
        /// The game logic reads this array, indexed [column, row], and the Grid attached properties
        /// only mirror it. A null entry is an empty cell left after a removal.
        /// </summary>
        private Bubble[,] _bubbleArea;
        private Grid _grid;
        /// <summary>
        /// Stays false until Start, so ArrangeOverride does not resize the board built on Loaded.
        /// </summary>
        private bool _started;
        private MediaElement _sound;

        public PlayGround()
        {
            _started = false;
            InitializeComponent();
			// A board exists as soon as the control loads, and Start later replaces it.
			this.Loaded += new RoutedEventHandler((s, e) => { CreatePlayground(); });
			// hack um Settings zu forcen
			Settings.Level = Settings.Level;
        }

		protected override Size ArrangeOverride(Size finalSize)
		{
			if (Visibility == System.Windows.Visibility.Collapsed || !_started)
			{
				return base.ArrangeOverride(finalSize);
			}
			// Width and height both take the smaller side, which keeps the grid square: a final
			// size of 480 by 800 gives a 480 by 480 grid.
			double w = finalSize.Width > finalSize.Height ? finalSize.Height : finalSize.Width;
			double h = finalSize.Width > finalSize.Height ? finalSize.Height : finalSize.Width;
			_grid.Height = h;
			_grid.Width = w;
			return base.ArrangeOverride(finalSize);
		}

    	public event EventHandler GameFinished;

		public event BubblesRemovedEventHandler BubblesRemoved;

        private void bubble_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var bubble = sender as Bubble;
            DoBubbleClick(bubble);
        }


        public void Start()
        {
            _started = true;
            CreatePlayground();
        }


        private void CreatePlayground()
        {
            // Replacing Content discards the previous grid, so each call starts a fresh board.
            _grid = new Grid();
            Content = _grid;
            // Every column gets the same star weight, so the columns share the width equally;
            // DimensionX of 8 gives 0.125* each.
            double proportionX = 1.0/Convert.ToDouble(Settings.DimensionX);
            for (var i = 0; i < Settings.DimensionX; i++)
            {
                var colDef = new ColumnDefinition();
                colDef.Width = new GridLength(proportionX, GridUnitType.Star);
                _grid.ColumnDefinitions.Add(colDef);
            }
            double proportionY = 1.0/Convert.ToDouble(Settings.DimensionY);
            for (var i = 0; i < Settings.DimensionY; i++)
            {
                var rowDef = new RowDefinition();
                rowDef.Height = new GridLength(proportionY, GridUnitType.Star);
                _grid.RowDefinitions.Add(rowDef);
            }
            _bubbleArea = new Bubble[Settings.DimensionX, Settings.DimensionY];
            var random = new Random();
            for (var i = 0; i < Settings.DimensionX; i++)
            {
                for (var j = 0; j < Settings.DimensionY; j++)
                {
                    var bubble = new Bubble();
                    bubble.MouseLeftButtonDown += bubble_MouseLeftButtonDown;
                    Color newcolor;
                    // Next(5) returns 0 to 4, and each value maps to one of five colours.
                    switch(random.Next(5))
                    {
                        case 0 : newcolor = Colors.Blue; break;
                        case 1 : newcolor = Colors.Red; break;
                        case 2 : newcolor = Colors.Yellow; break;
                        case 3 : newcolor = Colors.Green; break;
                        case 4 : newcolor = Colors.Orange; break;
                        default : newcolor = Colors.Black; break;
                    }
                    bubble.BubbleColor = newcolor;
                    _bubbleArea[i, j] = bubble;
                }
            }
            // A second pass places each bubble at Grid column i and row j, matching its array
            // index.
            for (var i = 0; i < Settings.DimensionX; i++)
            {
                for (var j = 0; j < Settings.DimensionY; j++)
                {
                    Bubble bubble = _bubbleArea[i, j];
                    bubble.Margin = new Thickness(Convert.ToDouble(Settings.Margin));
                    bubble.SetValue(Grid.ColumnProperty, i);
                    bubble.SetValue(Grid.RowProperty, j);
                    _grid.Children.Add(bubble);
                }
            }
            _sound = new MediaElement();
            _sound.Source = new Uri("bubblepop.wma", UriKind.Relative);
            // With AutoPlay off, the sound plays only when a group is removed.
            _sound.AutoPlay = false;
            _sound.Volume = 1.0;
            _grid.Children.Add(_sound);
        }

        private void DoBubbleClick(Bubble bubble)
        {
            var surroundingBubbles = new List<Bubble>();
            // The tapped bubble is added first so the flood fill will not add it again. A count
            // above 1 therefore means at least one same-colour neighbour, and a lone bubble does
            // nothing.
            surroundingBubbles.Add(bubble);
            GetSurroundingBubbles(bubble, surroundingBubbles);
            if (surroundingBubbles.Count > 1)
            {
                RemoveBubbles(surroundingBubbles);
            }
        }

        private void RemoveBubbles(List<Bubble> surroundingBubbles)
        {
            if (surroundingBubbles.Count == 0)
            {
                return;
            }
            // Stopping before Play restarts the sound from the beginning when removals follow each
            // other quickly.
            _sound.Stop();
			// The event is raised before the board changes and carries only the group size.
			if (BubblesRemoved != null)
			{
				var args = new BubblesEventArgs();
				args.BubbleCount = surroundingBubbles.Count;
				BubblesRemoved(this, args);
			}
            _sound.Play();
            foreach (Bubble bubble in surroundingBubbles)
            {
                // Each removed bubble is found by scanning the whole array, so the cost is group
                // size times the number of cells.
                for (var i = 0; i < Settings.DimensionX; i++)
                {
                    for (var j = 0; j < Settings.DimensionY; j++)
                    {
                        if (_bubbleArea[i, j] == bubble)
                        {
                            _bubbleArea[i, j] = null;
                            // Unhooking the click handler means a removed control can no longer
                            // reach DoBubbleClick.
                            bubble.MouseLeftButtonDown -= bubble_MouseLeftButtonDown;
                            _grid.Children.Remove(bubble);
                        }
                    }
                }
            }
            LetBubblesFall();
        }

      
        /// <summary>
        /// Moves bubbles down, toward higher row indices, into empty cells. Each outer j pass moves
        /// a bubble at most one row, and DimensionY - 1 passes let it fall the full height. With
        /// DimensionY 4 and a bubble alone at row 0, the passes leave it at row 1, then 2, then 3.
        /// Copying a null into an empty cell changes nothing.
        /// </summary>
        private void LetBubblesFall()
        {
            for (var i = 0; i < Settings.DimensionX; i++)
            {
                for (var j = 0; j < Settings.DimensionY - 1; j++)
                {
                    for (var k = Settings.DimensionY - 2; k >= 0; k--)
                    {
                        if (_bubbleArea[i, k + 1] == null)
                        {
                            _bubbleArea[i, k + 1] = _bubbleArea[i, k];
                            _bubbleArea[i, k] = null;

                        }

                    }

                }
            }
            BubblesToTheRight();
        }

        /// <summary>
        /// Works the same way along each row, pushing bubbles toward higher column indices.
        /// DimensionX - 1 passes let a bubble cross the whole row. Each row is compacted on its
        /// own.
        /// </summary>
        private void BubblesToTheRight()
        {
            for (int i = 0; i < Settings.DimensionY; i++)
            {
                for (int pass = 0; pass < Settings.DimensionX - 1; pass++)
                {
                    for (var x = 0; x < Settings.DimensionX - 1; x++)
                    {
                        if (_bubbleArea[x + 1, i] == null)
                        {
                            if (_bubbleArea[x, i] != null)
                            {
                                _bubbleArea[x + 1, i] = _bubbleArea[x, i];
                                _bubbleArea[x, i] = null;
                            }
                        }
                    }
                }
            }
            UpdateBubbles();
        }

        /// <summary>
        /// Only Grid positions are updated here, because removed controls were already taken out of
        /// the Grid.
        /// </summary>
        private void UpdateBubbles()
        {
            for (var i = 0; i < Settings.DimensionX; i++)
            {
                for (var j = 0; j < Settings.DimensionY; j++)
                {
                    Bubble bubble = _bubbleArea[i, j];
                    if (bubble != null)
                    {
                        bubble.SetValue(Grid.ColumnProperty, i);
                        bubble.SetValue(Grid.RowProperty, j);
                    }
                }
            }
            CheckForEnd();
        }

        /// <summary>
        /// Each cell gets a flood fill with an empty list, and null cells return at once. Any
        /// non-empty list means some bubble has a same-colour neighbour, so a move remains. The
        /// break leaves only the inner loop, but end stays false.
        /// </summary>
        private void CheckForEnd()
        {
            var end = true;
            for (var i = 0; i < Settings.DimensionX; i++)
            {
                for (var j = 0; j < Settings.DimensionY; j++)
                {
                    Bubble bubble = _bubbleArea[i, j];
                    var surroundingBubbles = new List<Bubble>();
                    GetSurroundingBubbles(bubble, surroundingBubbles);
                    if (surroundingBubbles.Count > 0)
                    {
                        end = false;
                        break;
                    }
                }
            }
            if (end)
            {
                if (GameFinished != null)
                {
                    GameFinished(this, EventArgs.Empty);
                }
            }
            }

        /// <summary>
        /// Finds the bubble's cell by scanning the array, then checks its four orthogonal
        /// neighbours. Recursion through CheckBubble makes this a depth-first flood fill, and the
        /// list doubles as the visited set. A null bubble, or one not in the array, adds nothing.
        /// </summary>
        private void GetSurroundingBubbles(Bubble bubble, List<Bubble> surroundingBubbles)
        {
            if (bubble == null)
            {
                return;
            }
            var bubbleX = -1;
            var bubbleY = -1;
            for (var i = 0; i < Settings.DimensionX; i++)
            {
                for (var j = 0; j < Settings.DimensionY; j++)
                {
                    if (_bubbleArea[i, j] == bubble)
                    {
                        bubbleX = i;
                        bubbleY = j;
                        // The break exits only the row loop. A bubble sits in at most one cell, so
                        // the coordinates found are kept.
                        break;
                    }
                }
            }
            // The -1 checks stop a bubble that is not found from indexing the array; the bounds
            // checks keep edge cells from reading outside it.
            if (bubbleX > 0 && bubbleY != -1)
            {
                Bubble checkBubble = _bubbleArea[bubbleX - 1, bubbleY];
                CheckBubble(checkBubble, bubble, surroundingBubbles);
            }
            if (bubbleX < Settings.DimensionX - 1 && bubbleY != -1)
            {
                Bubble checkBubble = _bubbleArea[bubbleX + 1, bubbleY];
                CheckBubble(checkBubble, bubble, surroundingBubbles);
            }
            if (bubbleX != -1 && bubbleY > 0)
            {
                Bubble checkBubble = _bubbleArea[bubbleX, bubbleY - 1];
                CheckBubble(checkBubble, bubble, surroundingBubbles);
            }
            if (bubbleX != -1 && bubbleY < Settings.DimensionY - 1)
            {
                Bubble checkBubble = _bubbleArea[bubbleX, bubbleY + 1];
                CheckBubble(checkBubble, bubble, surroundingBubbles);
            }
        }

        private void CheckBubble(Bubble bubbleToCheck, Bubble bubble, List<Bubble> surroundingBubbles)
        {
            if (bubbleToCheck == null)
            {
                return;
            }
            // BubbleColor reads the gradient stop, so two bubbles match when their stop colours
            // have equal ARGB values.
            if (bubbleToCheck.BubbleColor == bubble.BubbleColor)
            {
                // Without the Contains check, two same-colour neighbours would recurse into each
                // other forever.
                if (!surroundingBubbles.Contains(bubbleToCheck))
                {
                    surroundingBubbles.Add(bubbleToCheck);
                    GetSurroundingBubbles(bubbleToCheck, surroundingBubbles);
                }
            }
        }
    }
}
