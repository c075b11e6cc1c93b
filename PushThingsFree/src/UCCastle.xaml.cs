/*
 * Code-behind for UCCastle that only loads its XAML layout through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Push_Things__WP7_
{
    public partial class UCCastle : UserControl
    {
        public UCCastle()
        {
            InitializeComponent();
        }
    }
}
