using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;

namespace GameLogic.Pages
{
    public partial class HighscorePage : PhoneApplicationPage
    {
        /// <summary>
        /// Back-key handling is attached once here in the constructor, so it applies for the whole
        /// life of this page.
        /// </summary>
        public HighscorePage()
        {
            InitializeComponent();

            // A back-key press sends the user to the menu page through NavigationService, in place
            // of the back navigation, which is cancelled.
            BackKeyPress += (s, e) => { e.Cancel = true; NavigationService.Navigate(Const.MenuPageUri); };
        }
    }
}
