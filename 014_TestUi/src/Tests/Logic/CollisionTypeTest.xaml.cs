using System.Windows;
using System.Windows.Controls;
using GameLogic.Controls;
using GameLogic.Graph;
using GameLogic.Sprites;

namespace TestUi.Tests.Logic
{
    public partial class CollisionTypeTest : UserControl
    {
        /// <summary>
        /// Content comes only from the XAML. The namespace lists it under the "Logic" tab.
        /// </summary>
        public CollisionTypeTest()
        {
            InitializeComponent();
        }
    }
}
