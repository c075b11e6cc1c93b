/*
 * Page code-behind that only loads the page's markup through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;

namespace TestUi.Tests.Controls {
    public partial class TestGameContainer : PhoneApplicationPage {
        public TestGameContainer() {
            InitializeComponent();
        }
    }
}
