/*
 * Event data holding a drawn Path and a FrameworkElement given as its parent.
 */
using System;
using System.Windows;
using System.Windows.Shapes;

namespace GameLogic.Dev
{
    public class PathDrawnEventArgs : EventArgs
    {
        public Path Path { get; set; }

        public FrameworkElement Parent { get; set; }
    }
}
