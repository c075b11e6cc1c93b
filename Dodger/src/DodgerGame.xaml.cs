using System;
using System.Windows;
using System.Windows.Controls;
using GameLogic.Controls;
using GameLogic.Logic;

namespace Dodger
{
    public partial class DodgerGame : UserControl, IGameFeatures
    {
        private GameLoop gameLoop;

        /// <summary>
        /// Init the game
        /// </summary>
        public DodgerGame()
        {
            InitializeComponent();

            Loaded += OnLoaded;
        }

        #region Required by IGameFeatures

        /// <summary>
        /// Scores changed event handler
        /// </summary>
        public event EventHandler<ScoresChangedEventArgs> ScoresChanged;

        /// <summary>
        /// Lives changed event handler
        /// </summary>
        public event EventHandler<LivesChangedEventArgs> LivesChanged;

        /// <summary>
        /// Time changed event handler
        /// </summary>
        public event EventHandler<TimeChangedEventArgs> TimeChanged;

        /// <summary>
        /// GameOver event handler
        /// </summary>
        public event EventHandler<GameOverEventArgs> GameOver;

        /// <summary>
        /// Called whenever the game got loaded
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            //Create a gameloop by passing the layout root
            var gameLoopFinder = new GameLoopFinder(LayoutRoot);
            // The loop is created here and not in the constructor because it needs the loaded
            // LayoutRoot canvas; until then gameLoop is null.
            this.gameLoop = gameLoopFinder.GameLoop;
            
        }

        /// <summary>
        /// Start the game.
        /// </summary>
        public void Start()
        {
            // Only shows the Start overlay; the loop runs once the player taps Start.
            VisualStateManager.GoToState(this, "GameReady", false);
        }

        /// <summary>
        /// Stops the game.
        /// </summary>
        public void Stop()
        {
            // Stop and Pause are no-ops until OnLoaded has created the loop.
            if (gameLoop != null)
            {
                gameLoop.ResetGameLoop();
                
            }


        }

        /// <summary>
        /// Pause the game.
        /// </summary>
        public void Pause()
        {
            if (gameLoop != null)
            {
                
                gameLoop.PauseGameLoop();
            }
        }

        /// <summary>
        /// Resume the game.
        /// </summary>
        public void Resume()
        {
            // Before Loaded has fired there is no loop yet, so the call does nothing and the state
            // stays unchanged.
            if (gameLoop != null)
            {
            
                gameLoop.StartGameLoop();
                // Going to the Playing state removes the LifeLost and GameReady overlays, because
                // Playing has no storyboard to make either one visible.
                VisualStateManager.GoToState(this, "Playing", false);

              
            }
        }

        /// <summary>
        /// Raise the Score event
        /// </summary>
        public void OnScoresChanged(int scores)
        {

            // With no subscribers the score change is dropped.
            if (ScoresChanged != null)
            {
                var eventArgs = new ScoresChangedEventArgs();
                eventArgs.Scores = scores;
                ScoresChanged(this, eventArgs);
            }
        }

        /// <summary>
        /// Raise the Lives event
        /// </summary>
        public void OnLivesChanged(int lives)
        {
            // A negative count, not zero, is what ends play: the loop is reset and the Continue
            // overlay is shown before listeners hear of the new count.
            if (lives < 0)
            {
                Stop();
                VisualStateManager.GoToState(this, "LifeLost", false); 
            }

            // Listeners still receive the negative value after the overlay is shown.
            if (LivesChanged != null)
            {
                var eventArgs = new LivesChangedEventArgs();
                eventArgs.Lives = lives;
                LivesChanged(this, eventArgs); 
            }
        }

        #endregion

        /// <summary>
        /// Continue the game after a life was lost.
        /// </summary>
        private void _continue_Click(object sender, RoutedEventArgs e)
        {
            // Reset before restarting so the round after a lost life does not resume from the
            // position where it ended.
            Stop();
            Resume();
        }

        /// <summary>
        /// Same sequence as Continue: resetting first means every new round starts from a fresh
        /// loop state.
        /// </summary>
        private void _startGame_Click(object sender, RoutedEventArgs e)
        {
            Stop();
            Resume();
        }

        #region IGameFeatures Members

        /// <summary>
        /// Determines whether the game is a time-based game.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance is time based; otherwise, <c>false</c>.
        /// </value>
        public bool IsTimeBased
        {
            get { return false; }
        }

        /// <summary>
        /// Determines whether the game is a life-based game.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance is life based; otherwise, <c>false</c>.
        /// </value>
        public bool IsLifeBased
        {
            get { return true; }
        }

        /// <summary>
        /// Gets the name of the game.
        /// </summary>
        /// <value>The name of the game.</value>
        public string GameName
        {
            get { return "Dodger"; }
        }

        /// <summary>
        /// Gets the duration of the game, i.e. how long it takes the player to complete the game (if it is a time-based game), or an empty TimeSpan if this is a life-based game.
        /// </summary>
        /// <value>The duration of the game.</value>
        public TimeSpan GameDuration
        {
            // A zero TimeSpan matches IsTimeBased returning false.
            get { return new TimeSpan(); }
        }

        /// <summary>
        /// Gets the Name of the developer.
        /// </summary>
        /// <value>The Name of the developer.</value>
        public string DeveloperName
        {
            get { return "Jane Doe"; }
        }

        /// <summary>
        /// Gets the Name of the company.
        /// </summary>
        /// <value>The Name of the company.</value>
        public string CompanyName
        {
            get { return "Contoso Games Ltd."; }
        }

        /// <summary>
        /// Gets the game description.
        /// </summary>
        /// <value>The description.</value>
        public string Description
        {
            get { return "Evade the moving black boxes as long as you can!"; }
        }

        /// <summary>
        /// Gets the settings page, or <c>null</c> if the game does not associate itself with a settings page.
        /// </summary>
        /// <value>The settings page.</value>
        public Uri SettingsPage
        {
            // Null tells the host there is no settings page.
            get { return null; }
        }

        #endregion
    }
}
