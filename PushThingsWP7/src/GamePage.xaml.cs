/*
 * Code-behind for a Windows Phone page whose constructor does nothing but load its XAML-defined
 * layout.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.Windows.Media.Animation;

namespace Push_Things__WP7_ {
    public partial class GamePage : PhoneApplicationPage {
        public GamePage() {
            InitializeComponent();
        }
    }
}
