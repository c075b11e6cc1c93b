/*
 * User control with no logic beyond building its XAML-defined appearance.
 */
using System.Windows;
using System.Windows.Controls;

namespace Push_Things__WP7_ {
    public partial class ucConGem : UserControl
    {
        public ucConGem()
        {
            InitializeComponent();
        }
    }
}
