/*
 * Code-behind for a Windows Phone page; constructing it just builds the XAML-declared layout.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;

namespace Push_Things__WP7_ {
    public partial class sl2 : PhoneApplicationPage {
        public sl2() {
            InitializeComponent();
        }
    }
}
