/*
 * Code-behind for a page that only loads the layout declared in its XAML.
 */
namespace Bounce.Phone
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Media.Animation;
    using Microsoft.Phone.Controls;

    public partial class MainPage : PhoneApplicationPage
    {
        public MainPage()
        {
            // Builds the elements declared in the page's XAML.
            InitializeComponent();
        }
    }
}
