/*
 * Test page with no code of its own beyond loading its XAML, where anything under test is
 * declared.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;

namespace TestUi.Tests.Controls
{
    public partial class MoveOnPathBehaviorTest : PhoneApplicationPage
    {
        public MoveOnPathBehaviorTest()
        {
            InitializeComponent();
        }
    }
}
