/*
 * Test page whose content is defined in XAML; the code only loads it.
 */
using System.Windows;
using System.Windows.Controls;
using GameLogic.Controls;
using Microsoft.Phone.Controls;

namespace TestUi.Tests.Logic
{
    public partial class CollisionTypeTest : PhoneApplicationPage
    {
        public CollisionTypeTest()
        {
            InitializeComponent();
        }
    }
}
