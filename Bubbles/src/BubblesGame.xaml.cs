/*
 * Adapts the PlayGround to the IGameFeatures contract that a host game container uses. The play
 * ground's GameFinished event is forwarded as GameOver, and each removal is forwarded through
 * ScoresChanged. Start reveals the board and rebuilds it. Stop, Pause, Resume and OnLivesChanged
 * return without doing anything. The game reports itself as neither time-based nor life-based.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using GameLogic.Controls;
using System;

namespace Bubbles
{
    public partial class BubblesGame : UserControl, IGameFeatures
    {
        public BubblesGame()
        {
            InitializeComponent();
			_playground.GameFinished += new EventHandler((s, e) => { if (GameOver != null) { GameOver(this, new GameOverEventArgs()); } });
            // The score is the square of the group size, so removing 3 bubbles reports 9 and
            // removing 5 reports 25. A large group is worth more than the same bubbles popped in
            // small groups. The value passed is for this one removal only.
            _playground.BubblesRemoved += new BubblesRemovedEventHandler((s, e) => OnScoresChanged(e.BubbleCount * e.BubbleCount));
			// Outside the designer, assigning Level to itself runs the Level setter once at
			// startup.
			if (!DesignerProperties.GetIsInDesignMode(this))
			{
				// hack um Settings zu forcen
				Settings.Level = Settings.Level;
			}
        }
		
        #region Implementation of IGameFeatures
		
        public void Start()
        {
			// Makes the play area fully visible before PlayGround.Start replaces any board built
			// on Loaded with a new random one.
			_playground.Opacity = 1;
            _playground.Start();
        }

        public void Stop()
        {
            return;
        }
		public void OnScoresChanged(int scores)
        {
            // ScoresChanged is raised only when something is subscribed, so with no listeners a
            // score is silently dropped.
            if (ScoresChanged != null)
            {
                var args = new ScoresChangedEventArgs();
                args.Scores = scores;
                ScoresChanged(this, args);
            }
        }
		
        public event EventHandler<ScoresChangedEventArgs> ScoresChanged;

        public event EventHandler<LivesChangedEventArgs> LivesChanged;

        public void Pause()
        {
            return ;
        }

        public void Resume()
        {
            return;
        }
		
        public bool IsTimeBased
        {
            get { return false; }
        }

        public bool IsLifeBase
        {
            get { return false; }
        }

        public string GameName
        {
            get { return "Bubbles"; }
        }

        public bool IsLifeBased
        {
            get { return false; }
        }

        public TimeSpan GameDuration
        {
            // A zero duration goes with IsTimeBased returning false.
            get { return new TimeSpan(0, 0, 0); }
        }

        public event EventHandler<GameOverEventArgs> GameOver;

        public string DeveloperName
        {
            get { return "Jane Doe"; }
        }

        public string CompanyName
        {
            get { return "Example Games Ltd"; }
        }

        public string Description
        {
            get { return string.Empty; }
        }

    	public System.Uri SettingsPage
    	{
			// The relative URI points to the page where the difficulty level is chosen.
			get { return new System.Uri("/SettingsPage.xaml", System.UriKind.Relative); }
    	}

        public event EventHandler<TimeChangedEventArgs> TimeChanged;

        public void OnLivesChanged(int lives)
        {
            return;
        }
        #endregion
    }
}
