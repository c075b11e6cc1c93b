/*
 * Hosts the air hockey game as a user control that implements IGameFeatures. It supplies fixed
 * metadata, declares life-based rather than time-based play, and offers Start, Stop, Pause and
 * Resume commands. When the control has loaded, a GameLoopFinder is built over LayoutRoot and its
 * GameLoop is kept. Each command is forwarded to that loop and does nothing until a loop has been
 * found. Score and lives updates arrive through OnScoresChanged and OnLivesChanged, which pass
 * them on as events.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using GameLogic.Controls;
using GameLogic.Logic;

namespace AirHockey.Phone
{
    public partial class GameContent : UserControl, IGameFeatures
    {
        /// <summary>
        /// Null until the Loaded handler has run, and still null if the finder yields no loop.
        /// Every command method checks for null first.
        /// </summary>
        private GameLoop gameLoop;

        public GameContent()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(GameContent_Loaded);
        }

        /// <summary>
        /// Runs on Loaded rather than in the constructor, when the content under LayoutRoot has
        /// been built.
        /// </summary>
        void GameContent_Loaded(object sender, RoutedEventArgs e)
        {
            GameLoopFinder finder = new GameLoopFinder(this.LayoutRoot);
            this.gameLoop = finder.GameLoop;
        }

        #region Game Events

        public event EventHandler<ScoresChangedEventArgs> ScoresChanged;

        public event EventHandler<LivesChangedEventArgs> LivesChanged;

        public event EventHandler<TimeChangedEventArgs> TimeChanged;

        public event EventHandler<GameOverEventArgs> GameOver;

        #endregion

        #region Game Features

        public string GameName
        {
            get { return "AirHockey"; }
        }

        public string DeveloperName
        {
            get { return "Jonas Brenner"; }
        }

        public string CompanyName
        {
            get { return "Example Games GmbH"; }
        }

        public string Description
        {
            get { return ""; }
        }

        /// <summary>
        /// A zero duration, consistent with IsTimeBased returning false.
        /// </summary>
        public TimeSpan GameDuration
        {
            get { return default(TimeSpan); }
        }

        public Uri SettingsPage
        {
            get { return null; }
        }

        public bool IsTimeBased
        {
            get { return false; }
        }

        public bool IsLifeBased
        {
            get { return true; }
        }

        public void Start()
        {
            if (this.gameLoop != null)
                this.gameLoop.StartGameLoop();
        }

        public void Stop()
        {
            if (this.gameLoop != null)
                this.gameLoop.ResetGameLoop();
        }

        public void Pause()
        {
            if (this.gameLoop != null)
                this.gameLoop.PauseGameLoop();
        }

        /// <summary>
        /// Resume calls the same StartGameLoop as Start, whereas Stop calls ResetGameLoop instead.
        /// </summary>
        public void Resume()
        {
            if (this.gameLoop != null)
                this.gameLoop.StartGameLoop();
        }

        #endregion

        #region Called Functions

        /// <summary>
        /// The event is raised only when a handler is attached. Each call builds a new args object
        /// carrying the passed value, so calling OnScoresChanged(3) delivers Scores = 3.
        /// </summary>
        public void OnScoresChanged(int scores)
        {
            if (this.ScoresChanged != null)
            {
                ScoresChangedEventArgs e = new ScoresChangedEventArgs();
                e.Scores = scores;
                ScoresChanged(this, e);
            }
        }

        public void OnLivesChanged(int lives)
        {
            if (this.LivesChanged != null)
            {
                LivesChangedEventArgs e = new LivesChangedEventArgs();
                e.Lives = lives;
                LivesChanged(this, e);
            }
        }

        #endregion
    }
}
