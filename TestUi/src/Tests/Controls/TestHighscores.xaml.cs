/*
 * Test page that passes the typed score to the _highscores control's CheckForEntry when the go
 * button is clicked.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;

namespace TestUi.Tests.Controls
{
    public partial class TestHighscores : PhoneApplicationPage
    {
        public TestHighscores()
        {
            InitializeComponent();
        }

        private int score = 0;

        private void _goButton_Click(object sender, RoutedEventArgs e)
        {
            // TryParse sets score to 0 when the text isn't a whole number, so 0 is what gets
            // checked.
            int.TryParse(_scoreTextBox.Text,out score);
            _highscores.CheckForEntry(score);
        }
    }
}
