/*
 * Bumper control that forwards a highlight animation to its callers: Highlight plays the
 * _highlight storyboard, and its completion raises HighlightFinished so the caller can sequence
 * the next step; Text reads and writes the _text element.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace ColorReminder.Phone
{
    public partial class Bumper : UserControl
    {
        public event EventHandler HighlightFinished;

        public Bumper()
        {
            InitializeComponent();
            // Hooked once in the constructor, so every completed highlight raises the event.
            _highlight.Completed += new EventHandler((s, e) =>
            {
                OnHighlightFinished();
            });
        }

        public void Highlight()
        {
            _highlight.Begin();
        }

        private void OnHighlightFinished()
        {
            if (this.HighlightFinished != null)
            {
                HighlightFinished(this, EventArgs.Empty);
            }
        }

        public string Text
        {
            get { return _text.Text; }
            set { _text.Text = value; }

        }
    }
}
