/*
 * Test page with no logic beyond loading its XAML, where what it exercises is declared.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;

namespace TestUi.Tests.Logic
{
    public partial class FollowMouseTest : PhoneApplicationPage
    {
        public FollowMouseTest()
        {
            InitializeComponent();
        }
    }
}
