/*
 * Windows Phone page code-behind that only loads its XAML-declared layout on construction.
 */
using System.Windows;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;

namespace Push_Things__WP7_ {
    public partial class level7 : PhoneApplicationPage {
        public level7() {
            InitializeComponent();
        }
    }
}
