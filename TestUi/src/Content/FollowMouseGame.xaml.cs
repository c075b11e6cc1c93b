using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using GameLogic.Controls;

namespace TestUi.Content
{
    /// <summary>
    /// Test case
    /// </summary>
    public partial class FollowMouseGame : UserControl, IGameFeatures
    {
        /// <summary>
        /// ctor
        /// </summary>
        public FollowMouseGame()
        {
            // Loads the XAML and sets the _moveMe field; named elements are null before this call.
            InitializeComponent();
        }

        /// <summary>
        /// Event delegate
        /// </summary>
        public event EventHandler<ScoresChangedEventArgs> ScoresChanged;
        /// <summary>
        /// Event delegate
        /// </summary>
        public event EventHandler<LivesChangedEventArgs> LivesChanged;
        /// <summary>
        /// Event delegate
        /// </summary>
        public event EventHandler<TimeChangedEventArgs> TimeChanged;
        /// <summary>
        /// Event delegate
        /// </summary>
        public event EventHandler<GameOverEventArgs> GameOver;

        /// <summary>
        /// GameSetup Info
        /// </summary>
        public bool IsTimeBased
        {
            // Fixed value that does not depend on any game state.
            get { return true; }
        }
        /// <summary>
        /// GameSetup Info
        /// </summary>
        public bool IsLifeBased
        {
            // Fixed value that does not depend on any game state.
            get { return true; }
        }

        /// <summary>
        /// GameInfo
        /// </summary>
        public string GameName
        {
            // Constant name returned on every call.
            get { return "Test UI"; }
        }

        /// <summary>
        /// GameInfo
        /// </summary>
        public TimeSpan GameDuration
        {
            get
            {
                // Always TimeSpan.Zero, whatever IsTimeBased reports.
                return TimeSpan.Zero;
            }
        }

        /// <summary>
        /// GameInfo
        /// </summary>
        public string DeveloperName
        {
            // Null, not an empty string; readers of these info properties get no value at all.
            get { return null; }
        }

        /// <summary>
        /// GameInfo
        /// </summary>
        public string CompanyName
        {
            get { return null; }
        }

        /// <summary>
        /// GameInfo
        /// </summary>
        public string Description
        {
            get { return null; }
        }

        /// <summary>
        /// GameInfo
        /// </summary>
        public Uri SettingsPage
        {
            // Null, so no settings page Uri is offered.
            get { return null; }
        }

        /// <summary>
        /// Eventhandler
        /// </summary>
        public void OnScoresChanged(int scores)
        {
        }

        /// <summary>
        /// Eventhandler
        /// </summary>
        public void OnLivesChanged(int lives)
        {
        }

        /// <summary>
        /// GameLogic Interface implementation
        /// </summary>
        public void Start()
        {
        }

        /// <summary>
        /// GameLogic Interface implementation
        /// </summary>
        public void Stop()
        {
        }

        /// <summary>
        /// GameLogic Interface implementation
        /// </summary>
        public void Pause()
        {
        }

        /// <summary>
        /// GameLogic Interface implementation
        /// </summary>
        public void Resume()
        {
        }

    }
}
