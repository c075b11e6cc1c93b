/*
 * Event data whose Scores holds the amount just added, not the total.
 */
using System;

namespace GameLogic.Controls
{
    public class ScoresChangedEventArgs : EventArgs
    {
        public int Scores { get; set; }
    }
}
