/*
 * Runs the dot-catching game for an IGameFeatures host: a DispatcherTimer adds a Dot on each tick,
 * and each tap on a dot scores a point and removes it. The host calls Start, and then the _start
 * button runs StartLevel, which begins adding dots. Once the taps reach the level's DotCount,
 * LevelFinished stops the timer and loads the next level, which then waits for another button
 * press.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using GameLogic.Controls;
using System.Windows.Threading;
namespace CatchTheDot.Phone {
	public partial class MyGame : UserControl, IGameFeatures
    {
        private Level[] _levels;

		public event EventHandler<GameLogic.Controls.ScoresChangedEventArgs> ScoresChanged;

		/// <summary>
		/// Puts the given points into Scores, and each tap passes 1; nothing is raised when no
		/// handler is attached.
		/// </summary>
		private void OnChangeScore(int points) {
        if (this.ScoresChanged != null) {
                GameLogic.Controls.ScoresChangedEventArgs args = new GameLogic.Controls.ScoresChangedEventArgs();
                args = new GameLogic.Controls.ScoresChangedEventArgs();
                args.Scores = points;
                this.ScoresChanged(this, args);
          }
       }

		public event EventHandler<GameLogic.Controls.LivesChangedEventArgs> LivesChanged;
			
		/// <summary>
		/// Resets the host's timer, shows the info panel and selects level 1; dots appear only once
		/// StartLevel runs.
		/// </summary>
		public void Start() {
            var args = new TimeChangedEventArgs();
            args.ResetTimer = true;
            this.TimeChanged(this, args);
            _info.Visibility = System.Windows.Visibility.Visible;
            // _level is the 1-based number of the current level, so level 1 is read from index 0.
            _level = 1;
            _timer.Stop();

            _currentLevel = Levels.Get()[_level - 1];
		}

		private int _level=0;
		private DispatcherTimer _timer = new DispatcherTimer();
		private Random _rnd = new Random();

		private void ShowNewDot() {
			var dot = new Dot();
			// The tap that brings the caught count up to DotCount ends the level.
			dot.MouseLeftButtonDown += new MouseButtonEventHandler((s, e) => {
                dot.Hide();
				this.OnChangeScore(1);
				LayoutRoot.Children.Remove(s as UIElement);
                _currentDotCount++;

                if (_currentDotCount >= _currentLevel.DotCount)
                {
                    LevelFinished();
                }
				});

              

            dot.Width = _currentLevel.DotSize;
            dot.Height = _currentLevel.DotSize;
            // Left is a random whole number below 480 minus the truncated size, then shifted by
            // half the size; for size 95.5 it lies between -47.75 and 336.25.
            dot.SetValue(Canvas.LeftProperty, _rnd.Next(480 - (int)_currentLevel.DotSize  )-_currentLevel.DotSize/2);
            dot.SetValue(Canvas.TopProperty, _rnd.Next(750 - (int)_currentLevel.DotSize)-_currentLevel.DotSize/2);
			
			LayoutRoot.Children.Add(dot);
		}

        /// <summary>
        /// Zeigt das Ergebnis nach einem Level
        /// </summary>
        private void LevelFinished() {
            _timer.Stop();
            var args = new TimeChangedEventArgs();
            args.ResetTimer = true;
            this.TimeChanged(this, args);
            
            _info.Visibility = System.Windows.Visibility.Visible;
            _infoText.Text = "Super, nächstes Level";

            // With _level at 1 after Start, this moves it to 2 and loads _levels[1].
            _level++;
            _currentLevel = _levels[_level - 1];
            _currentDotCount = 0;
        }



		public void Stop() {
		}

		public void Pause() {
			_timer.Stop();
		}

		public void Resume() {
			_timer.Start();
		}

		public bool IsTimeBased {
			get { return true; }
		}

		public bool IsLifeBased {
			get { return false; }
		}

		public string GameName {
			get { return "Catch The Dot"; }
		}

		/// <summary>
		/// Every level from Levels.Get lasts 30 seconds.
		/// </summary>
		public TimeSpan GameDuration {
			get { return _currentLevel.GameDuration; }
        }

		public MyGame() {
			InitializeComponent();
            _levels = Levels.Get();
            _currentLevel = _levels[_level];
		}

        private void _start_Click(object sender, RoutedEventArgs e) {
            StartLevel();
        }


        private void StartLevel() {
            _info.Visibility = System.Windows.Visibility.Collapsed;
            LayoutRoot.Children.Clear();
            _currentDotCount = 0;
            var args = new TimeChangedEventArgs();
            args.ResumeTimer = true;
            this.TimeChanged(this, args);
            // A new timer for each level carries a single ShowNewDot handler, whereas adding to
            // the old timer would stack one more handler on every start.
            _timer = new DispatcherTimer();
            _timer.Interval = _currentLevel.TimeBetweenDots;
            _timer.Tick += new EventHandler((s, e) => { ShowNewDot(); });
            _timer.Start();

        }

        public event EventHandler<GameLogic.Controls.GameOverEventArgs> GameOver;

        public string DeveloperName {
            get { return "Sample Developer"; }
        }

        public string CompanyName {
            get { return "Sample Company"; }
        }

        public string Description {
            get { return string.Empty; }
        }

        public Uri SettingsPage {
            get { return null; }
        }

        public event EventHandler<GameLogic.Controls.TimeChangedEventArgs> TimeChanged;

        private void OnTimeChanged(int seconds) {
            if (this.TimeChanged != null)
            {
                GameLogic.Controls.TimeChangedEventArgs args = new TimeChangedEventArgs();
                args.TimeInSeconds = seconds;
                this.TimeChanged(this, args);
            }
        }

        private int _currentDotCount;
        private Level _currentLevel;

        public void OnScoresChanged(int scores) {
        }

        public void OnLivesChanged(int lives) {
        }
    }
}
