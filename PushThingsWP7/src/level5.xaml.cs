/*
 * Code-behind for the level5 page; its constructor only runs InitializeComponent to build the
 * XAML-declared content.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Xna.Framework;

using FarseerPhysics.Dynamics;
using FarseerPhysics.Collision.Shapes;

namespace Push_Things__WP7_
{
    public partial class level5 : PhoneApplicationPage
    {
        public level5()
        {
            InitializeComponent();
        }
    }
}
