/*
 * Defines a phone page whose constructor only loads its XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;

namespace TestUi.Tests.Logic {
    public partial class SingleCollisionTest : PhoneApplicationPage {
        public SingleCollisionTest() {
            InitializeComponent();
        }
    }
}
