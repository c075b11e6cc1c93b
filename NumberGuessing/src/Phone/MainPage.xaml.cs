using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;

namespace NumberGuessing.Phone
{
    public partial class MainPage : PhoneApplicationPage
    {
        // Konstruktor
        public MainPage()
        {
            // Loads the XAML; the page holds the GameContainer that plays NumberGuessingGame.
            InitializeComponent();
        }
    }
}
