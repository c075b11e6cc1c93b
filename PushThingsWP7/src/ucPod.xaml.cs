/*
 * User control code-behind; construction loads the visuals its XAML declares.
 */
using System.Windows.Controls;

namespace Push_Things__WP7_ {
    public partial class ucPod : UserControl {
        public ucPod() {
            InitializeComponent();
        }
    }
}
