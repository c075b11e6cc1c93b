/*
 * Event data carrying a TimerStatus value to event handlers.
 */
using System;

namespace GameLogic.Controls
{
    public class TimerStatusEventArgs : EventArgs
    {
        public TimerStatus TimerStatus { get; set; }
    }
}
