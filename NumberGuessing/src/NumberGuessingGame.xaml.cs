/*
 * Runs a number-guessing round inside a game host. A level button sets the upper bound to 10, 100
 * or 1000 and calls StartGame, which switches to the "Game" visual state and draws a secret number
 * from 1 up to that bound. Each Enter click compares the parsed input with the secret and reports
 * the result through ScoresChanged, and a correct guess also raises GameOver. Start shows the
 * level selection first, and the bound and the secret are shared fields that only a level handler
 * and StartGame set.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using GameLogic.Controls;

namespace NumberGuessing
{
    public partial class NumberGuessingGame : UserControl, IGameFeatures
    {
        private int numberRange;
        private Random random = new Random();
        /// <summary>
        /// Holds 0 until StartGame first runs.
        /// </summary>
        private int guessNumber;

        public NumberGuessingGame()
        {
            InitializeComponent();
        }

        private void _level1_Click(object sender, RoutedEventArgs e)
        {
            numberRange = 10;
            StartGame(numberRange);
        }

        private void _level2_Click(object sender, RoutedEventArgs e)
        {
            numberRange = 100;
            StartGame(numberRange);
        }

        private void _level3_Click(object sender, RoutedEventArgs e)
        {
            numberRange = 1000;
            StartGame(numberRange);
        }

        private void _enter_Click(object sender, RoutedEventArgs e)
        {
            int guess;
            // Empty or non-numeric input fails TryParse and is ignored, with no status text and no
            // score change.
            if (int.TryParse(_input.Text, out guess))
            {
                if (guess > guessNumber)
                {
                    _status.Text = "Falsch! Die geratene Zahl ist zu hoch.";
                    OnScoresChanged(-1);
                }
                else if (guess < guessNumber)
                {
                    _status.Text = "Falsch! Die geratene Zahl ist zu niedrig.";
                    OnScoresChanged(-1);
                }
                else
                {
                    _status.Text = "Richtig! Das war die gesuchte Zahl!";
                    // A hit scores the bound, for example 100 on the second level, against -1 for
                    // each miss, and then the round ends.
                    OnScoresChanged(numberRange);
                    OnGameOver();
                }
            }
        }

        private void StartGame(int maxValue)
        {
            VisualStateManager.GoToState(this, "Game", true);
            _input.Text = "";
            // random.Next(maxValue) returns 0 to maxValue-1, so adding 1 gives 1 to maxValue; with
            // a bound of 10, a draw of 9 becomes 10.
            guessNumber = random.Next(maxValue) + 1;
            // Shows numberRange rather than maxValue; each level handler sets the two to the same
            // value before calling.
            _challenge.Text = string.Format("Rate eine Zahl zwischen 1 und {0}", numberRange);
            _status.Text = "Bitte gib eine Zahl ein";
        }

        public void Start()
        {
            // Passing false switches to the level selection without playing transitions.
            VisualStateManager.GoToState(this, "LevelSelection", false);
        }

        public event EventHandler<GameOverEventArgs> GameOver;

        private void OnGameOver()
        {
            // The event is raised only when something has subscribed.
            if (GameOver != null)
            {
                GameOverEventArgs args = new GameOverEventArgs();
                args.Message = "Super";
                GameOver(this, args);
            }
        }


        public event EventHandler<ScoresChangedEventArgs> ScoresChanged;
        public event EventHandler<LivesChangedEventArgs> LivesChanged;
        public event EventHandler<TimeChangedEventArgs> TimeChanged;

        /// <summary>
        /// This method is empty, and LivesChanged and TimeChanged are not raised anywhere in this
        /// class.
        /// </summary>
        public void OnLivesChanged(int lives)
        {
        }

        public void OnScoresChanged(int scores)
        {
            if (ScoresChanged != null)
            {
                ScoresChangedEventArgs args = new ScoresChangedEventArgs();
                args.Scores = scores;
                ScoresChanged(this, args);
            }
        }

        public void Stop()
        {
        }

        public void Pause()
        {
        }

        public void Resume()
        {
        }

        public bool IsTimeBased
        {
            get { return false; }
        }

        public bool IsLifeBased
        {
            get { return false; }
        }

        public string GameName
        {
            get { return "Number Guessing"; }
        }

        /// <summary>
        /// Ends the game without a guess, so no score change is reported.
        /// </summary>
        private void _gameOverButton_Click(object sender, RoutedEventArgs e)
        {
            OnGameOver();
        }

        public TimeSpan GameDuration
        {
            // Matches IsTimeBased returning false.
            get { return TimeSpan.Zero; }
        }
        public string DeveloperName
        {
            get { return "Erika Mustermann"; }
        }

        public string CompanyName
        {
            get { return "Example Corp"; }
        }

        public string Description
        {
            get { return string.Empty; }
        }

        public Uri SettingsPage
        {
            get { return null; }
        }
    }
}
