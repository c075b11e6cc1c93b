/*
 * Hosts a game loop inside a user control and exposes it through IGameFeatures. When the control's
 * Loaded event fires, a GameLoopFinder built over LayoutRoot supplies the GameLoop, and Start,
 * Stop, Pause and Resume forward to it. Until then the field is null, so every control call checks
 * it and does nothing. The game metadata members return fixed values.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using GameLogic.Logic;
using GameLogic.Controls;

namespace TestUi.Content {
    public partial class CollisionTypeGame : UserControl, IGameFeatures {
        /// <summary>
        /// Assigned only in OnLoaded, so it is null for any call made before the control has
        /// loaded.
        /// </summary>
        private GameLoop gameLoop;
        public CollisionTypeGame() {
            InitializeComponent();
            Loaded += OnLoaded;
        }

        /// <summary>
        /// Runs on Loaded rather than in the constructor, after InitializeComponent has built the
        /// content, including LayoutRoot.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e) {
            var finder = new GameLoopFinder(LayoutRoot);
            gameLoop = finder.GameLoop;
        }

        #region IGameFeatures Members

        /// <summary>
        /// None of these four events is raised by code in this class, so subscribers here get no
        /// notifications.
        /// </summary>
        public event EventHandler<ScoresChangedEventArgs> ScoresChanged;
        public event EventHandler<LivesChangedEventArgs> LivesChanged;
        public event EventHandler<TimeChangedEventArgs> TimeChanged;
        public event EventHandler<GameOverEventArgs> GameOver;

        public void Start() {
            if (gameLoop != null) gameLoop.StartGameLoop();
        }

        public void Stop() {
            if (gameLoop != null) gameLoop.ResetGameLoop();
        }

        public void Pause() {
            if (gameLoop != null) gameLoop.PauseGameLoop();
        }

        /// <summary>
        /// Resume calls the same StartGameLoop as Start, so resuming and starting behave the same
        /// way here.
        /// </summary>
        public void Resume() {
            if (gameLoop != null) gameLoop.StartGameLoop();
        }

        public void OnScoresChanged(int scores) {}
        public void OnLivesChanged(int lives) {}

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

        #endregion
    }
}
