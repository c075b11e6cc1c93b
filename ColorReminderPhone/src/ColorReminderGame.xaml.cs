/*
 * Runs a repeat-the-sequence memory game on four bumpers. Start shows an intro message, and its
 * completion calls StartGame. Each round, DoRound appends a random bumper index to _gameValues and
 * replays the whole sequence one highlight at a time, chained through one-shot DispatcherTimers
 * and HighlightFinished. Taps are then checked against the sequence. A full correct entry leads
 * through NextRound and a round message back to DoRound. A wrong tap ends in PlayerLose, which
 * raises GameOver. _currentValue is the one cursor shared by playback and tap checking.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using GameLogic.Controls;
using System.Windows.Threading;

namespace ColorReminder.Phone
{
    public partial class ColorReminderGame : UserControl, IGameFeatures
    {
        /// <summary>
        /// Holds bumper indices from 0 to 3, one appended per round; the list is created in
        /// StartGame, so Start must run before any round.
        /// </summary>
        private List<int> _gameValues;
        /// <summary>
        /// Counts rounds. Before it is incremented, it also equals the score, one point per
        /// completed round.
        /// </summary>
        private int _round;
        /// <summary>
        /// Position in _gameValues, used first by playback and then by tap checking; it is reset to
        /// 0 before each phase.
        /// </summary>
        private int _currentValue;

        public ColorReminderGame()
        {
            InitializeComponent();
        }

        #region EVENTSSSSSSS


        #region IGameFeatures Members

        public event EventHandler<ScoresChangedEventArgs> ScoresChanged;

        public event EventHandler<TimeChangedEventArgs> TimeChanged;

        public event EventHandler<LivesChangedEventArgs> LivesChanged;

        public event EventHandler PauseTimerFired;

        public event EventHandler ResumeTimerFired;
        #endregion

        #endregion

        #region IGameFeatures Members

        /// <summary>
        /// The start handler is subscribed before Begin, so the game only begins once the intro
        /// message animation completes.
        /// </summary>
        public void Start()
        {
            _message.Text = "Let's go";
            _showMessage.Completed += new EventHandler(_showStartMessage_Completed);
            _showMessage.Begin();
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


        public void ChangeScores(int value)
        {
        }

        public void ChangeLives(int value)
        {
        }



        /// <summary>
        /// Both are false: the game has no timer and no lives, and a single wrong tap ends it.
        /// </summary>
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
            get { return "Color Reminder"; }
        }






        #endregion

        #region Game

        private void _showStartMessage_Completed(object sender, EventArgs e)
        {
            // Detaches itself, so later Begin calls on the shared _showMessage storyboard, for
            // round and lose messages, don't restart the game.
            _showMessage.Completed -= _showStartMessage_Completed;
            StartGame();


        }



        private Random _rnd = new Random();

        private void StartGame()
        {
            VisualStateManager.GoToState(this, "GameScreenState", false);
            this.OnScoresChanged(0);

            _gameValues = new List<int>();
            _round = 0;
            // Post-increment: DoRound receives 0, while _round becomes 1, the number of the round
            // now playing.
            DoRound(_round++);


        }


        private void DoRound(int round)
        {
            // Next(4) yields 0 to 3, one per bumper, so ShowValue's default branch is not reached
            // from values added here.
            _gameValues.Add(_rnd.Next(4));

            // Playback restarts at the first value, so the whole growing sequence is replayed each
            // round.
            _currentValue = 0;

            ShowValues();
        }

        private void ShowValues()
        {
            // One-shot delay: the tick stops the timer before acting, so the first highlight comes
            // one second after the round starts, on the UI thread.
            DispatcherTimer timer = new DispatcherTimer();
            timer.Interval = new TimeSpan(0, 0, 1);
            timer.Tick += new EventHandler((s, e) =>
            {
                timer.Stop();
                ShowValue(_currentValue);
               
            });

            timer.Start();
        }

        private void ShowValue(int valueIndex)
        {
            Bumper currentBumper;
            // The bumper is picked from the _currentValue field; the valueIndex argument is not
            // read.
            switch (this._gameValues[_currentValue])
            {
                case 0:
                    currentBumper = _bumper0;
                    break;
                case 1:
                    currentBumper = _bumper1;
                    break;
                case 2:
                    currentBumper = _bumper2;
                    break;
                case 3:
                    currentBumper = _bumper3;
                    break;
                default:
                    throw new Exception("No bumper defined");

            }

            // The handler removes itself on completion, so each highlight advances playback once.
            currentBumper.HighlightFinished += new EventHandler(currentBumper_HighlightFinished);
            currentBumper.Highlight();
        }

        void currentBumper_HighlightFinished(object sender, EventArgs e)
        {
            Bumper currentBumper = sender as Bumper;
            currentBumper.HighlightFinished -= currentBumper_HighlightFinished;

            DispatcherTimer timer = new DispatcherTimer();
            // Waits 250 ms after each highlight before moving on, so consecutive flashes, even of
            // the same bumper, are separated.
            timer.Interval = new TimeSpan(0, 0, 0, 0, 250);


            timer.Tick += new EventHandler((s, e1) =>
            {
                timer.Stop();
                ShowNextValue();

                
            });

            timer.Start();
            
        }

        private void ShowNextValue()
        {
            // With three values, ShowValues shows index 0. Here the post-increment then moves
            // _currentValue to 1 and then 2 before ShowValue reads it. At 2 the test fails and
            // input starts.
            if (_currentValue < (_gameValues.Count - 1))
            {
                ShowValue(_currentValue++);
            }
            else
            {
                StartPlayerTask();
            }
        }

        private void StartPlayerTask()
        {
            // Checking starts at the first value; handlers are attached only now, so taps during
            // playback are not checked.
            _currentValue = 0;
            _bumper0.MouseLeftButtonDown += new MouseButtonEventHandler(_bumper_MouseLeftButtonDown);
            _bumper1.MouseLeftButtonDown += new MouseButtonEventHandler(_bumper_MouseLeftButtonDown);
            _bumper2.MouseLeftButtonDown += new MouseButtonEventHandler(_bumper_MouseLeftButtonDown);
            _bumper3.MouseLeftButtonDown += new MouseButtonEventHandler(_bumper_MouseLeftButtonDown);
        }

        void _bumper_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Bumper currentBumper = sender as Bumper;
            currentBumper.HighlightFinished+= new EventHandler((s, e1) =>
            { 
            });

            currentBumper.Highlight();

            // Expected value at the cursor; _currentValue stays below Count while handlers are
            // attached, because they are removed when it reaches Count.
            int gameValue = this._gameValues[_currentValue];
            int playerValue;

            if (sender == _bumper0)
            {
                playerValue = 0;
            }
            else if (sender == _bumper1)
            {
                playerValue = 1;
            }
            else if (sender == _bumper2)
            {
                playerValue = 2;
            }
            else if (sender == _bumper3)
            {
                playerValue = 3;
            }
            else
            {
                throw new Exception("Unexpected value");
            }

            if (gameValue == playerValue)
            {
                _currentValue++;
                if (_currentValue >= _gameValues.Count)
                {
                    // With the whole sequence entered, all four handlers are detached before
                    // NextRound, so taps during the round message and the replay are not checked.
                    _bumper0.MouseLeftButtonDown -= _bumper_MouseLeftButtonDown;
                    _bumper1.MouseLeftButtonDown -= _bumper_MouseLeftButtonDown;
                    _bumper2.MouseLeftButtonDown -= _bumper_MouseLeftButtonDown;
                    _bumper3.MouseLeftButtonDown -= _bumper_MouseLeftButtonDown;
                    NextRound();

                }

            }
            else
            {
                // A wrong tap also detaches input, so no further taps are checked after the loss.
                _bumper0.MouseLeftButtonDown -= _bumper_MouseLeftButtonDown;
                _bumper1.MouseLeftButtonDown -= _bumper_MouseLeftButtonDown;
                _bumper2.MouseLeftButtonDown -= _bumper_MouseLeftButtonDown;
                _bumper3.MouseLeftButtonDown -= _bumper_MouseLeftButtonDown;
                PlayerLose();
                
            }





        }

        private void NextRound()
        {
           // Reports 1 for the completed round; StartGame reported 0 at the beginning.
           this.OnScoresChanged(1);
            // _round becomes the number of the round about to start, for example 2 after the first
            // round is cleared.
            _round++;
            _message.Text = "Round: " + _round.ToString();
            // Subscribed per round and removed in its own handler, so only this message's
            // completion schedules the next round.
            _showMessage.Completed += new EventHandler(_showNextRoundMessage_Completed);
            _showMessage.Begin();
        }

        public void OnLivesChanged(int lives)
        {
        }

        public void OnScoresChanged(int scores)
        {
            // The event is raised only when a listener is attached, with the given value as
            // Scores.
            if (this.ScoresChanged != null)
            {
                ScoresChangedEventArgs args = new ScoresChangedEventArgs();
                args.Scores = scores;
                ScoresChanged(this, args);
            }
        }

        void _showNextRoundMessage_Completed(object sender, EventArgs e)
        {
            _showMessage.Completed -= _showNextRoundMessage_Completed;


            DispatcherTimer timer = new DispatcherTimer();
            timer.Interval = new TimeSpan(0, 0, 1);

            timer.Tick += new EventHandler((s, e1) =>
            {
                timer.Stop();
                // DoRound ignores the argument; it appends one value and replays the sequence.
                DoRound(_round);

                
            });

            timer.Start();

            
            
        }

        private void PlayerLose()
        {

            _message.Text = "You lose.";
            // Begin runs with no Completed handler attached, so the message only displays and
            // nothing follows it.
            _showMessage.Begin();

            // Hides the playing area, then raises GameOver with the same text if a listener is
            // attached.
            _playGround.Visibility = Visibility.Collapsed;

            if (this.GameOver != null)
            {
                GameOverEventArgs args = new GameOverEventArgs();
                args.Message = "You lose.";
                this.GameOver(this, args);
            }
            
        }









        #endregion

        #region IGameFeatures Members


        public TimeSpan GameDuration
        {
            // Zero, in line with IsTimeBased being false.
            get { return TimeSpan.Zero; }
        }

        public event EventHandler<GameOverEventArgs> GameOver;




        #endregion


        #region IGameInfos Members

        public string DeveloperName
        {
            get { return "Alex Sample"; }
        }

        public string CompanyName
        {
            get { return "Sample Studio"; }
        }

        public string Description
        {
            get { return string.Empty; }
        }

        public Uri SettingsPage
        {
            get { return null; }
        }

        #endregion
    }
}
