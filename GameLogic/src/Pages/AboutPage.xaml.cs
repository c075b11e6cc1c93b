/*
 * Phone page whose content comes wholly from its XAML markup.
 */
using Microsoft.Phone.Controls;

namespace GameLogic.Pages
{
    public partial class AboutPage : PhoneApplicationPage
    {
        public AboutPage()
        {
            InitializeComponent();
        }
    }
}
