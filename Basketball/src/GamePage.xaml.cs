/*
 * Hosts one game mode, chosen by the "key" query value. "tutorial" adds a ucTutorial. Any other
 * value, or no key at all, adds a ucPractice, and "challenge" also starts a one-second countdown
 * from RoundSeconds. When the countdown reaches zero, the practice control is paused and its score
 * is shown with a box for saving it under a name. Leaving the page stops every timer it knows of.
 */
using System;
using System.Windows;
using System.Windows.Navigation;
using System.Windows.Threading;
using Microsoft.Phone.Controls;
using Basketball.Helpers;

namespace Basketball
{
    /// <summary>
    /// Hosts the mode the key query value names: practice, tutorial, or challenge, which is
    /// practice played against the clock, after which the player's name and score are saved.
    /// </summary>
    public partial class GamePage : PhoneApplicationPage
    {
        /// <summary>Length of a challenge round in seconds.</summary>
        public static int RoundSeconds = 60;

        ucPractice practice;
        ucTutorial tutorial;
        DispatcherTimer roundTimer;
        int secondsLeft;
        int finalScore;

        public GamePage()
        {
            InitializeComponent();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            // A later navigation to this page keeps the control already added instead of stacking
            // a second one.
            if (practice != null || tutorial != null)
                return;
            string key;
            // TryGetValue leaves key null when the value is absent, so that case falls through to
            // plain practice.
            NavigationContext.QueryString.TryGetValue("key", out key);
            if (key == "tutorial")
            {
                tutorial = new ucTutorial(this);
                gridGame.Children.Add(tutorial);
                return;
            }
            practice = new ucPractice(this);
            gridGame.Children.Add(practice);
            if (key == "challenge")
            {
                stackChallenge.Visibility = Visibility.Visible;
                secondsLeft = RoundSeconds;
                // Fills the labels before the first tick, so the full time shows at once.
                ShowRound();
                roundTimer = new DispatcherTimer();
                roundTimer.Interval = TimeSpan.FromSeconds(1);
                roundTimer.Tick += roundTimer_Tick;
                roundTimer.Start();
            }
        }

        void roundTimer_Tick(object sender, EventArgs e)
        {
            secondsLeft--;
            ShowRound();
            // Example: with RoundSeconds at 60, the sixtieth tick brings secondsLeft to 0, shows
            // "Time: 0" and ends the round.
            if (secondsLeft > 0)
                return;
            roundTimer.Stop();
            practice.pause = true;
            // The score is fixed at time-out, so the save button stores this value and not the
            // live practice score.
            finalScore = practice.score;
            lblFinalScore.Text = "Score: " + finalScore;
            gridSave.Visibility = Visibility.Visible;
        }

        void ShowRound()
        {
            lblTime.Text = "Time: " + secondsLeft;
            lblScore.Text = "Score: " + practice.score;
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            ReadWrite.SaveLocalScore(txtName.Text, finalScore);
            NavigationService.GoBack();
        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            if (roundTimer != null) roundTimer.Stop();
            if (practice != null)
                foreach (DispatcherTimer t in new[] { practice.timer, practice.bounceTimer, practice.resetTimer })
                    if (t != null) t.Stop();
            if (tutorial != null)
                foreach (DispatcherTimer t in new[] { tutorial.timer, tutorial.bounceTimer })
                    if (t != null) t.Stop();
        }
    }
}
