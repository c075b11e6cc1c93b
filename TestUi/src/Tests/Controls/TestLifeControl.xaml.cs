/*
 * Test page that drives _lifeControl with +1, -1 and reset buttons, shows its current lives in
 * _statusText and pops up a message on LivesDefeat.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;

namespace TestUi.Tests.Controls
{
    public partial class TestLifeControl : PhoneApplicationPage
    {
        public TestLifeControl()
        {
            InitializeComponent();

            _lifeControl.LivesDefeat += (s, e) =>
                {
                    MessageBox.Show("No more lives left!");
                };

            _lifeControl.LivesChanged += (s, e) =>
                {
                    _statusText.Text = e.Lives.ToString();
                };
        }

        private void dec1Button_Click(object sender, RoutedEventArgs e)
        {
            _lifeControl.Add(-1);
        }

        private void inc1Button_Click(object sender, RoutedEventArgs e)
        {
            _lifeControl.Add(1);
        }

        private void resetButton_Click(object sender, RoutedEventArgs e)
        {
            // Reset goes through Initialize rather than Add, so the status text changes only if
            // Initialize raises LivesChanged.
            _lifeControl.Initialize();
        }
    }
}
