/*
 * Loads the basket's XAML; ucPractice registers its LayoutRoot canvas as physics bodies.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Basketball
{
    public partial class ucBasket : UserControl
    {
        public ucBasket()
        {
            InitializeComponent();
        }
    }
}
