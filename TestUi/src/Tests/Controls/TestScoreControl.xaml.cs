/*
 * Test page for the score control. Buttons add 15, subtract 3 or reinitialize the score. The
 * control's events show Victory or Defeat dialogs and write the current score into a text block.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using GameLogic.Controls;
using Microsoft.Phone.Controls;

namespace TestUi.Tests.Controls {
    public partial class TestScoreControl : PhoneApplicationPage {
        public TestScoreControl() {
            InitializeComponent();

            _scoreControl.ScoresVictory += (s, e) => MessageBox.Show("Victory");
            _scoreControl.ScoresDefeat += (s, e) => MessageBox.Show("Defeat");

            _scoreControl.ScoresChanged += (s, e) => _scoreStatus.Text = e.Scores.ToString();
        }

        private void _add15_Click(object sender, RoutedEventArgs e) {
            _scoreControl.Add(15);
        }

        private void _dec3_Click(object sender, RoutedEventArgs e) {
            // Points are taken away by passing a negative amount to the same Add method.
            _scoreControl.Add(-3);
        }

        private void _reset_Click(object sender, RoutedEventArgs e) {
            _scoreControl.Initialize();
        }
    }
}
