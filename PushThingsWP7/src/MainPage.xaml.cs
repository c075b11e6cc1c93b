/*
 * Page code-behind whose only work is building the layout and content declared in its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Microsoft.Advertising.Mobile.UI;
using Microsoft.Phone.Controls;

namespace Push_Things__WP7_
{
    public partial class MainPage : PhoneApplicationPage
    {
        // Constructor
        public MainPage()
        {
            InitializeComponent();
        }
    }
}
