/*
 * Event arguments that carry a lives count as one integer.
 */
using System;

namespace GameLogic.Controls
{
    public class LivesChangedEventArgs : EventArgs
    {
        public int Lives { get; set; }
    }
}
