using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace TestUi.Tests.Controls
{
    public partial class MoveOnPathBehaviorTest : UserControl
    {
        /// <summary>
        /// All content comes from the XAML. The namespace puts this page on the "Controls" tab.
        /// </summary>
        public MoveOnPathBehaviorTest()
        {
            InitializeComponent();
        }
    }
}
