/*
 * Code-behind for a Windows Phone page; its only behavior is loading the layout its XAML declares.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using System.Windows.Resources;

namespace Push_Things__WP7_ {
    public partial class level2 : PhoneApplicationPage {
        public level2() {
            InitializeComponent();
        }
    }
}
