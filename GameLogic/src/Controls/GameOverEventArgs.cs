/*
 * Event arguments that carry one text message set by the raiser.
 */
using System;

namespace GameLogic.Controls
{
    public class GameOverEventArgs : EventArgs
    {
        public string Message { get; set; }
    }
}
