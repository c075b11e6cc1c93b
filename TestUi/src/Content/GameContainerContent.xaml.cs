/*
 * Provides a manual test harness with no game loop of its own. Buttons raise ScoresChanged and
 * LivesChanged with fixed deltas, and each lifecycle call (Start, Stop, Pause, Resume) only logs a
 * line to the status text. The continue button raises NewGameFired and hides itself, and Start
 * also hides it, so it stays collapsed unless other code shows it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using GameLogic.Controls;

namespace TestUi.Content {
    public partial class GameContainerContent : UserControl, IGameFeatures {
        public GameContainerContent() {
            InitializeComponent();
        }

        public event EventHandler<ScoresChangedEventArgs> ScoresChanged;
        public event EventHandler<LivesChangedEventArgs> LivesChanged;
        public event EventHandler<TimeChangedEventArgs> TimeChanged;
        /// <summary>
        /// PauseTimerFired, ResumeTimerFired, TimeChanged and GameOver are declared but not raised
        /// anywhere in this class.
        /// </summary>
        public event EventHandler PauseTimerFired;
        public event EventHandler ResumeTimerFired;
        public event EventHandler<GameOverEventArgs> GameOver;
        public event EventHandler NewGameFired;

        /// <summary>
        /// Collapsing the continue button on start keeps it from offering a new game while one is
        /// running.
        /// </summary>
        public void Start() {
            _continueButton.Visibility = Visibility.Collapsed;
            WriteToStatus("Game started.");
        }

        public void Stop() {
            WriteToStatus("Game stopped.");
        }

        public void Pause() {
            WriteToStatus("Game paused.");
        }

        public void Resume() {
            WriteToStatus("Game resumed.");
        }

        private void _incScores_Click(object sender, RoutedEventArgs e) {
            ChangeScores(50);
        }

        /// <summary>
        /// Args.Scores carries the change, not a running total. The increment button sends 50 and
        /// the decrement button sends -50. The event is raised only when a handler is attached.
        /// </summary>
        public void ChangeScores(int inc) {
            if (ScoresChanged != null) {
                var args = new ScoresChangedEventArgs();
                args.Scores = inc;
                ScoresChanged(this, args);
            }
        }

        private void _decScores_Click(object sender, RoutedEventArgs e) {
            ChangeScores(-50);
        }

        private void _incLives_Click(object sender, RoutedEventArgs e) {
            ChangeLives(1);
        }

        /// <summary>
        /// Like ChangeScores, args.Lives holds the delta: +1 or -1 from the buttons. Nothing
        /// happens if there is no subscriber.
        /// </summary>
        public void ChangeLives(int inc) {
            if (LivesChanged != null) {
                var args = new LivesChangedEventArgs();
                args.Lives = inc;
                LivesChanged(this, args);
            }
        }

        private void _decLives_Click(object sender, RoutedEventArgs e) {
            ChangeLives(-1);
        }

        public bool IsTimeBased {
            get { return true; }
        }

        public bool IsLifeBased {
            get { return true; }
        }

        public string GameName {
            get { return "Test UI"; }
        }

        public TimeSpan GameDuration {
            get { return TimeSpan.Zero; }
        }

        public string DeveloperName {
            get { return string.Empty; }
        }

        public string CompanyName {
            get { return string.Empty; }
        }

        public string Description {
            get { return string.Empty; }
        }

        public Uri SettingsPage {
            get { return null; }
        }

        /// <summary>
        /// The button raises NewGameFired before hiding itself, so handlers run while it is still
        /// visible.
        /// </summary>
        private void _continueButton_Click(object sender, RoutedEventArgs e) {
            if (NewGameFired != null) {
                NewGameFired(this, EventArgs.Empty);
            }
            _continueButton.Visibility = Visibility.Collapsed;
        }

        public void OnScoresChanged(int scores) { }
        public void OnLivesChanged(int lives) { }

        /// <summary>
        /// Each message is prepended, so the newest line comes first. If the status holds "Game
        /// started." and Pause is called, it becomes "Game paused.\nGame started.".
        /// </summary>
        private void WriteToStatus(string s) {
            _status.Text = string.Format("{0}\n{1}", s, _status.Text);
        }
    }
}
