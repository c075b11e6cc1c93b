using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Phone.Controls;

namespace Bubbles
{
    public partial class Bubble : UserControl
    {
        public Bubble()
        {
            InitializeComponent();
        }

        private Color _bubbleColor;

        /// <summary>
        /// Backed by the outer gradient stop _outerStop. The getter reads the stop, so an unset bubble
        /// reports the XAML colour.
        /// </summary>
        public Color BubbleColor
        {
            get
            {
                _bubbleColor = _outerStop.Color;
                return _bubbleColor;
            }
            set
            {
                _bubbleColor = value;
                _outerStop.Color = _bubbleColor;
            }
        }
    }
}
