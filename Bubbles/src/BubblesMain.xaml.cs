/*
 * Hosts XAML-defined content; the constructor only loads the markup.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;

namespace Bubbles
{
    public partial class BubblesMain : UserControl
    {
        public BubblesMain()
        {
            InitializeComponent();
        }
    }
}
