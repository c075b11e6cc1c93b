/*
 * Code-behind for ucTwoWayTurnH that only loads its XAML layout through InitializeComponent in the
 * constructor.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Push_Things__WP7_
{
    public partial class ucTwoWayTurnH : UserControl
    {
        public ucTwoWayTurnH()
        {
            InitializeComponent();
        }
    }
}
