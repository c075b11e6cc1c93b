/*
 * Phone page whose constructor only builds its XAML-declared layout.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;

namespace Demo_End
{
    public partial class MainPage : PhoneApplicationPage
    {
        // Constructor
        public MainPage()
        {
            // Creates the elements declared in this page's XAML markup.
            InitializeComponent();
        }
    }
}
