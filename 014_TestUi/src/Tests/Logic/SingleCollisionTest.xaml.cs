using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace TestUi.Tests.Logic {
    public partial class SingleCollisionTest : UserControl {
        /// <summary>
        /// Empty playfield page with no behaviour of its own.
        /// </summary>
        public SingleCollisionTest() {
            InitializeComponent();
        }
    }
}
