/*
 * Event arguments that carry a time in seconds and three flags asking a listener to reset, pause
 * or resume its timer; all three flags start false.
 */
using System;

namespace GameLogic.Controls
{
    public class TimeChangedEventArgs : EventArgs
    {
        // Public properties
        public Int32 TimeInSeconds { get; set; }

        /// <summary>
        /// The flags are independent, and nothing stops several being set at once.
        /// </summary>
        public bool ResetTimer
        {
            get { return _resetTimer; }
            set { _resetTimer = value; }
        }

        public bool PauseTimer
        {
            get { return _pauseTimer; }
            set { _pauseTimer = value; }
        }

        public bool ResumeTimer
        {
            get { return _resumeTimer; }
            set { _resumeTimer = value; }
        }
        #region ResetTimer Property - handled by this class
        // Private fields
        private bool _resetTimer = false;
        private bool _pauseTimer = false;
        private bool _resumeTimer = false;
        #endregion
    }
}
