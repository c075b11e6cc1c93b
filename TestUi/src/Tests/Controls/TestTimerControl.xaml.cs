/*
 * Test page for the timer control. Buttons start, stop and pause the timer, or shift it by ten
 * seconds either way. A Time Over dialog answers the defeat event, and the status text follows
 * StatusChanged.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using GameLogic.Controls;
using Microsoft.Phone.Controls;

namespace TestUi.Tests.Controls {
    public partial class TestTimerControl : PhoneApplicationPage {
        public TestTimerControl() {
            InitializeComponent();

            timerControl.TimerDefeat += (s, e) => MessageBox.Show("Time Over");
            timerControl.StatusChanged += (s, e) => _status.Text = string.Format("Status: {0}", e.TimerStatus);
            // These settings are read once at construction, so the labels keep showing the values
            // the control had when the page was built.
            _isCountdown.Text = string.Format("IsCountdown: {0}", timerControl.IsCountdown);
            _startValue.Text = string.Format("StartValue: {0}", timerControl.StartValue);
            _defeatValue.Text = string.Format("DefeatValue: {0}", timerControl.DefeatValue);
            _timerStepsInMilliseconds.Text = string.Format("TimerStepsInMilliseconds: {0}", timerControl.TimerStepsInMilliseconds);
        }

        private void _startTimer_Click(object sender, RoutedEventArgs e) {
            timerControl.Start();
        }

        private void _stopTimer_Click(object sender, RoutedEventArgs e) {
            timerControl.Stop();
        }

        private void _pauseTimer_Click(object sender, RoutedEventArgs e) {
            timerControl.Pause();
        }

        private void _add10_Click(object sender, RoutedEventArgs e) {
            timerControl.Add(new TimeSpan(0, 0,10));
        }

        private void _dec10_Click(object sender, RoutedEventArgs e) {
            // A seconds argument of -10 yields a TimeSpan of minus ten seconds, passed to the same
            // Add method that adds time.
            timerControl.Add(new TimeSpan(0, 0, -10));
        }
    }
}
