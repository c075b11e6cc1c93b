/*
 * Reusable user control whose code only loads its XAML-declared visuals.
 */
using System.Windows.Controls;

namespace Push_Things__WP7_ {
    public partial class ucBlock : UserControl {
        public ucBlock()
        {
            InitializeComponent();
        }
    }
}
