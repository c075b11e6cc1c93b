/*
 * Hosts a game inside a user control and passes its control and progress through IGameFeatures.
 * Once the control has loaded, it finds its GameLoop under LayoutRoot. Start shows the GameReady
 * visual state, and a start or continue button then resets the loop, restarts it and shows
 * GameRunning. Score and lives changes are raised to subscribers, and a negative lives count stops
 * the game and shows LifeLost.
 */
namespace Bounce.Phone
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Media.Animation;
    using GameLogic.Controls;
    using GameLogic.Logic;

    public partial class BounceGame : UserControl, IGameFeatures
    {
        #region ctor
        public BounceGame()
        {
            InitializeComponent();

            // gameLoop stays null until Loaded fires, so Stop, Pause and Resume called before then
            // do nothing.
            this.Loaded += new RoutedEventHandler(OnLoaded);
        }

        void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The methods below all null-check gameLoop, so they remain no-ops if the finder
            // supplies no loop.
            var finder = new GameLoopFinder(this.LayoutRoot);
            gameLoop = finder.GameLoop;
        }
        #endregion ctor

        private GameLoop gameLoop;

        #region IGameFeatures
        public event EventHandler<ScoresChangedEventArgs> ScoresChanged;

        public event EventHandler<LivesChangedEventArgs> LivesChanged;

        public event EventHandler<TimeChangedEventArgs> TimeChanged;

        public event EventHandler<GameOverEventArgs> GameOver;

        public void Start()
        {
            VisualStateManager.GoToState(this, "GameReady", false);
        }

        public void Stop()
        {
            if (gameLoop != null)
            {
                gameLoop.ResetGameLoop();
            }
        }

        public void Pause()
        {
            if (gameLoop != null)
            {
                gameLoop.PauseGameLoop();
            }
        }

        public void Resume()
        {
            if (gameLoop != null)
            {
                gameLoop.StartGameLoop();
                VisualStateManager.GoToState(this, "GameRunning", false);
            }
        }

        /// <summary>
        /// The event is raised only when something has subscribed, and the score is passed on
        /// unchanged.
        /// </summary>
        public void OnScoresChanged(int scores)
        {
            if (ScoresChanged != null)
            {
                ScoresChangedEventArgs args = new ScoresChangedEventArgs();
                args.Scores = scores;
                this.ScoresChanged(this, args);
            }
        }

        public void OnLivesChanged(int lives)
        {
            // Zero lives still leaves the game running; at -1 the loop is reset and LifeLost is
            // shown, and listeners below are still told the negative count.
            if (lives < 0)
            {
                this.Stop();
                VisualStateManager.GoToState(this, "LifeLost", false);
            }
            
            if (this.LivesChanged != null)
            {
                LivesChangedEventArgs args = new LivesChangedEventArgs();
                args.Lives = lives;
                this.LivesChanged(this, args);
            }
        }

 

        #endregion IGameFeatures

        /// <summary>
        /// Stop runs before Resume, so the loop is reset before it starts again; the continue
        /// button does exactly the same.
        /// </summary>
        private void _startGameBtn_Click(object sender, RoutedEventArgs e)
        {
            Stop();
            Resume();
        }

        private void _continueGameBtn_Click(object sender, RoutedEventArgs e)
        {
            Stop();
            Resume();
        }

        #region IGameInformation
        /// <summary>
        /// The game is life-based and not time-based, which fits the zero GameDuration and the null
        /// SettingsPage below.
        /// </summary>
        public bool IsTimeBased
        {
            get { return false; }
        }

        public bool IsLifeBased
        {
            get { return true; }
        }

        public string GameName
        {
            get { return "Bounce"; }
        }

        public string DeveloperName
        {
            get { return "Jane Example"; }
        }

        public string CompanyName
        {
            get { return "Example Studio Ltd"; }
        }

        public string Description
        {
            get { return String.Empty; }
        }

        public TimeSpan GameDuration
        {
            get { return new TimeSpan(); }
        }

        public Uri SettingsPage
        {
            get { return null; }
        }
        #endregion IGameInformation
    }
}
