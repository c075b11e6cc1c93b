/*
 * Wraps a game loop found in its own content after load and drives it through IGameFeatures. Start
 * and Resume both call StartGameLoop, Stop resets the loop and Pause pauses it. Every call is
 * skipped while the loop reference is still null. Score and life changes are ignored. A public
 * non-generic GameOver event sits beside an explicit interface GameOver whose accessors store
 * nothing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using GameLogic.Controls;
using GameLogic.Logic;

namespace TestUi.Content {
    public partial class SingleCollisionGame : UserControl, IGameFeatures {
        /// <summary>
        /// This field is null until OnLoaded runs, which is why each lifecycle method checks it
        /// first.
        /// </summary>
        private GameLoop gameLoop;
        public SingleCollisionGame() {
            InitializeComponent();
            Loaded += OnLoaded;
        }

        /// <summary>
        /// Runs on Loaded, after InitializeComponent has built LayoutRoot, and keeps the GameLoop
        /// that the finder reports.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e) {
            var finder = new GameLoopFinder(LayoutRoot);
            gameLoop = finder.GameLoop;
        }

        #region IGameFeatures Members
        public event EventHandler<ScoresChangedEventArgs> ScoresChanged;
        public event EventHandler<LivesChangedEventArgs> LivesChanged;
        public event EventHandler<TimeChangedEventArgs> TimeChanged;
        /// <summary>
        /// This is a separate event from IGameFeatures.GameOver, and no code here raises it.
        /// </summary>
        public event EventHandler GameOver;
        public void Start() {
            if (gameLoop != null) gameLoop.StartGameLoop();
        }

        public void Stop() {
            if (gameLoop != null) gameLoop.ResetGameLoop();
        }

        public void Pause() {
            if (gameLoop != null) gameLoop.PauseGameLoop();
        }

        public void Resume() {
            if (gameLoop != null) gameLoop.StartGameLoop();
        }

        /// <summary>
        /// Both methods are empty, so score and life changes requested through them have no effect
        /// on this control.
        /// </summary>
        public void ChangeScores(int inc) { }
        public void ChangeLives(int inc) { }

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

        /// <summary>
        /// Adding or removing a handler through IGameFeatures does nothing, so interface
        /// subscribers are never stored or called.
        /// </summary>
        event EventHandler<GameOverEventArgs> IGameFeatures.GameOver {
            add { }
            remove { }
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

        public void OnScoresChanged(int scores) { }
        public void OnLivesChanged(int lives) { }
        #endregion
    }
}
