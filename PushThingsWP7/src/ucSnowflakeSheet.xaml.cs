using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Windows.Media.Animation;
namespace Push_Things__WP7_ {
    public partial class ucSnowflakeSheet : UserControl {
        // Holds the SnowFlakes to animate
        List<ucSnowflake> _snowFlakes = new List<ucSnowflake>();

        // Timer
        Storyboard _snowflakeTimer = new Storyboard();

        // Rand Number
        Random _rand = new Random(DateTime.Now.Millisecond);

        // Maximum snowflakes created every 10 millisecond
        private int _newFlakeCount = 2;

        // The amount of wind
        private int _wind = 0;
        
        /// <summary>
        /// An empty Storyboard serves as the timer: with no children it completes after its 10 ms
        /// Duration and raises Completed each time it is begun.
        /// </summary>
        public ucSnowflakeSheet() {
            InitializeComponent();

            // Skip everytime it finishes
            this._snowflakeTimer.Duration = TimeSpan.FromMilliseconds(10);

            // Whenever the timer completes call 'SnowflakeTimer'
            this._snowflakeTimer.Completed += new EventHandler(SnowFlakeTimer);

            // Start the snowfall
            this._snowflakeTimer.Begin();
        }

        /// <summary>
        /// Existing flakes move before new ones are made, so a new flake keeps its spawn position
        /// until the next tick.
        /// </summary>
        private void SnowFlakeTimer(object sender, EventArgs e) {
            // Moves all the snowflakes down
            this.MoveSnowFlakes();

            // Create new snowflakes
            this.CreateSnowFlakes();
        }

        private void MoveSnowFlakes() {
            // Snowflakes to remove
            List<ucSnowflake> removeFlakes = new List<ucSnowflake>();

            // Loop snowflakes to move
            foreach (ucSnowflake flake in this._snowFlakes) {
                // Move snowflake down
                flake.Fall(_wind);

                // If currently out of screen
                if (flake.Completed) {
                    // Flakes are only collected here, because removing from the list inside its
                    // own foreach would throw.
                    removeFlakes.Add(flake);
                }
            }

            // If there are any flakes to remove
            foreach (ucSnowflake rFlake in removeFlakes) {
                // Remove from list
                this._snowFlakes.Remove(rFlake);

                // Removed from snow canvas
                this.SnowCanvas.Children.Remove(rFlake);
            }

            // Start the timer again
            this._snowflakeTimer.Begin();
        }

        /// <summary>
        /// Next's upper bound is exclusive, so with the default of 2 each tick adds 0 or 1 flake
        /// along the top edge.
        /// </summary>
        private void CreateSnowFlakes() {
            // Decide how many snowflakes to create
            int flakeCount = this._rand.Next(0, _newFlakeCount);
            // Loop the created snowflakes
            for (var i = 0; i < flakeCount; i++) {
                // Create single snowflake at random X pos and 0 y pos
                ucSnowflake flake = new ucSnowflake(this._rand.Next(0, 800), 0);
                // Add the snowflakes to the collection and the snow canvas
                this._snowFlakes.Add(flake);
                this.SnowCanvas.Children.Add(flake);

            }
            // With the default wind of 0 neither side branch runs; otherwise the same count is
            // also spawned on the edge the wind blows from.
            if (_wind < 0) {
                for (var i = 0; i < flakeCount; i++)
                {
                    // Create single snowflake at the right edge and random y pos
                    ucSnowflake flake = new ucSnowflake(1010, this._rand.Next(0, 700));
                    // Add the snowflakes to the collection and the snow canvas
                    this._snowFlakes.Add(flake);
                    this.SnowCanvas.Children.Add(flake);

                }
            }else if(_wind > 0) {
                for (var i = 0; i < flakeCount; i++)
                {
                    // Create single snowflake at the left edge and random y pos
                    ucSnowflake flake = new ucSnowflake(0, this._rand.Next(0, 700));
                    // Add the snowflakes to the collection and the snow canvas
                    this._snowFlakes.Add(flake);
                    this.SnowCanvas.Children.Add(flake);

                }
            }
        }
    }
}
