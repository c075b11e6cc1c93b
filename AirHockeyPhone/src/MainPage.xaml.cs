/*
 * Code-behind for the main phone page, which only loads its XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;

namespace AirHockey.Phone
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
