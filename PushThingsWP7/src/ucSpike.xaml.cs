/*
 * User control whose constructor only loads its XAML-defined visuals.
 */
using System.Windows.Controls;

namespace Push_Things__WP7_ {
    public partial class ucSpike : UserControl {
        public ucSpike() {
            InitializeComponent();
        }
    }
}
