using GameLogic.Controls;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using GameLogic.Logic;

namespace Demo_End
{
    public partial class GameContent : UserControl, IGameFeatures
    {

        #region GameLoop privat fields
        /// <summary>
        /// Set in OnLoaded, not in the constructor.
        /// </summary>
        private GameLoop gameLoop;

        private MovingCollidableBehavior ballBehavior;
        #endregion

        /// <summary>
        /// ctor, create the game objects
        /// </summary>
        public GameContent()
        {
            InitializeComponent();
            // The game loop and ball behavior are looked up only once the control has loaded.
            // Until then both fields stay null.
            Loaded += OnLoaded;
        }

        #region event handlers

        /// <summary>
        /// Takes the first behavior on _ball whose type is, or derives from,
        /// MovingCollidableBehavior. If there is none, ballBehavior stays null.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            GameLoopFinder gameLoopFinder = new GameLoopFinder(LayoutRoot);
            // Start, Stop, Pause and Resume do nothing while gameLoop is null.
            gameLoop = gameLoopFinder.GameLoop;

            //find ball(MovingCollidableBehavior) behavior and save for later use
            ballBehavior = (from behavior in System.Windows.Interactivity.Interaction.GetBehaviors(_ball)
                            where typeof(MovingCollidableBehavior).IsAssignableFrom(behavior.GetType())
                            select behavior).FirstOrDefault() as MovingCollidableBehavior;

        }

        #endregion

        #region IGameFeatures
        /// <summary>
        /// Company name for seller.
        /// </summary>
        public string CompanyName { get { return "Example Games Ltd"; } }

        /// <summary>
        /// game description for seller.
        /// </summary>
        public string Description { get { return string.Empty; } }

        /// <summary>
        /// Developer name for seller.
        /// </summary>
        public string DeveloperName { get { return "Jane Doe"; } }

        /// <summary>
        /// Short name of game for seller.
        /// </summary>
        public string GameName { get { return "SillyTestGame"; } }

        /// <summary>
        /// Url for game settings page(optionall)
        /// </summary>
        public Uri SettingsPage { get { return null; } }

        /// <summary>
        /// Uggest life based game(example: flippy birds - life based, tetris -time based)
        /// </summary>
        public bool IsLifeBased { get { return true; } }

        /// <summary>
        /// Uggest time based game
        /// </summary>
        public bool IsTimeBased { get { return false; } }

        /// <summary>
        /// Uggest game time span if IsTimeBased is true.
        /// </summary>
        public TimeSpan GameDuration { get { return TimeSpan.Zero; } }

        /// <summary>
        /// games is over. 
        /// </summary>
        public event EventHandler<GameOverEventArgs> GameOver;

        /// <summary>
        /// lives changed in game
        /// </summary>
        public event EventHandler<LivesChangedEventArgs> LivesChanged;

        /// <summary>
        /// scores changed in game. 
        /// </summary>
        public event EventHandler<ScoresChangedEventArgs> ScoresChanged;

        /// <summary>
        /// time changed in game. 
        /// </summary>
        public event EventHandler<TimeChangedEventArgs> TimeChanged;


        /// <summary>
        /// raise LivesChanged event
        /// </summary>
        /// <param name="lives">Lives count</param>
        public void OnLivesChanged(int lives)
        {
            // Checked first so raising with no subscribers does not throw.
            if (LivesChanged != null)
            {
                var lcea = new LivesChangedEventArgs();
                lcea.Lives = lives;
                LivesChanged(this, lcea);
            }
        }
        /// <summary>
        /// raise ScoresChanged event
        /// </summary>
        /// <param name="scores">Scores count</param>
        public void OnScoresChanged(int scores)
        {
            // The speed-up below runs whether or not anyone handles ScoresChanged.
            if (ScoresChanged != null)
            {
                var scea = new ScoresChangedEventArgs();
                scea.Scores = scores;
                ScoresChanged(this, scea);
            }

            //Bestrafung
            //wird der Ball bei Kollision zu langsam, erhöht sich die geschwindigkeit
           
            if (ballBehavior.Velocity.Length < 15)
            {
                // Grows speed by 10 percent per score while below 15. A speed of 14 becomes 15.4
                // and then stops growing, so the final speed lies between 15 and 16.5.
                ballBehavior.Velocity = ballBehavior.Velocity * 1.1;
            }




        }


        /// <summary>
        /// start the game
        /// </summary>
        public void Start()
        {
            // Null before OnLoaded has run, so an early Start is ignored.
            if (gameLoop != null)
                gameLoop.StartGameLoop();
        }

        /// <summary>
        /// stop the game
        /// </summary>
        public void Stop()
        {
            // Stop resets the loop, while Pause only pauses it.
            if (gameLoop != null)
                gameLoop.ResetGameLoop();
        }

        /// <summary>
        /// pause the game
        /// </summary>
        public void Pause()
        {
            if (gameLoop != null)
                gameLoop.PauseGameLoop();
        }

        /// <summary>
        /// resume the game
        /// </summary>
        public void Resume()
        {
            // Resume makes the same call as Start.
            if (gameLoop != null)
                gameLoop.StartGameLoop();
        }
        #endregion
    }
}
