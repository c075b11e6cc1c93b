/*
 * Loads the ball's XAML; ucPractice registers its LayoutRoot canvas as the ball body.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Basketball
{
    public partial class ucBasketball : UserControl
    {
        public ucBasketball()
        {
            InitializeComponent();
        }
    }
}
