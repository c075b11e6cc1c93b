/*
 * Hosts a shared game element inside a templated frame that has timer, score and life displays.
 * When the frame loads, it moves the element held in GameContainer.GameControlStatic out of its
 * previous Grid and into its own content grid. It then shows or hides the timer and lives
 * depending on what the game supports, and wires the game's events to those displays. Defeat from
 * the timer, from the lives or from the game itself ends in OnGameOver. OnGameOver stores the
 * score in GameContainer and navigates to the highscore page.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using GameLogic;


namespace GameLogic.Controls
{
    [TemplatePart(Name = C_TimerControlName, Type = typeof(TimerControl))]
    [TemplatePart(Name = C_ScoreControlName, Type = typeof(ScoreControl))]
    [TemplatePart(Name = C_GameContentName, Type = typeof(Grid))]
    [TemplatePart(Name = C_GamePauseButtonName, Type = typeof(Button))]
    [TemplatePart(Name = C_GameContinueButtonName, Type = typeof(Button))]
    [TemplatePart(Name = C_LifeControlName, Type = typeof(LifeControl))]
    
    public class GameControl : Control
    {
        #region attributes

        /// <summary>
        /// These names must match the x:Name values in the control template, or GetTemplateChild
        /// returns null for that part.
        /// </summary>
        private const string C_GamePauseButtonName = "_gamePauseButton";        
        private const string C_GameContinueButtonName = "_gameContinueButton";
        private const string C_TimerControlName = "_timer";
        private const string C_LifeControlName = "_lives";
        private const string C_ScoreControlName = "_scores";
        private const string C_GameContentName = "_gameContent";

        private Grid gameContent;
        private TimerControl timer;
        private LifeControl lives;
        private ScoreControl scores;
        private Button gamePauseButton;
        private Button gameContinueButton;

        /// <summary>
        /// The game content cast to IGameFeatures. It is set in the Loaded handler and used by
        /// StartGame and OnGameOver.
        /// </summary>
        private IGameFeatures Game;
        /// <summary>
        /// Loaded can fire more than once, for example after the control is removed and added
        /// again. This flag keeps the event wiring and StartGame to the first Loaded only, so
        /// handlers are not attached twice.
        /// </summary>
        private bool _loaded;
        #endregion 

        public GameControl()
        {
            _loaded = false;
            DefaultStyleKey = typeof(GameControl);

            // In the designer no game is shown and no Loaded wiring happens.
            if (DesignerProperties.IsInDesignTool) return;

            Loaded += (s2, e2) =>
            {
                if (_loaded) return;
                _loaded = true;

                // A UIElement can have only one parent. The shared game element is detached from
                // the grid of whichever frame held it before it is added here, and the code
                // expects that parent to be a Grid.
                if (GameContainer.GameControlStatic.Parent != null)
                {
                    Grid grid = GameContainer.GameControlStatic.Parent as Grid;
                    grid.Children.Remove(GameContainer.GameControlStatic);                    
                }

                var gameControl = GameContainer.GameControlStatic;
                // Clears the content grid first so the game ends up as its only child, which
                // OnGameOver's Contains check relies on.
                gameContent.Children.Clear();
                gameContent.Children.Add(gameControl);

                Game = gameControl as IGameFeatures;

                if (Game == null)
                {
                    MessageBox.Show("Game content does not implement IGameFeatures!", "Warning", MessageBoxButton.OK); return;
                }

                // The timer is shown and linked to game over only for time-based games; otherwise
                // it is collapsed and never started.
                if (Game.IsTimeBased)
                {
                    timer.Visibility = Visibility.Visible;
                    timer.TimerDefeat += (s, e) => OnGameOver();
                }
                else
                {
                    timer.Visibility = Visibility.Collapsed;
                }

                if (Game.IsLifeBased)
                {
                    lives.Visibility = Visibility.Visible;
                    lives.LivesDefeat += (s, e) => OnGameOver();
                }
                else
                {
                    lives.Visibility = Visibility.Collapsed;
                }

                // The scores and lives displays receive deltas from the game, not totals; the
                // displays add them to their own current values.
                Game.ScoresChanged += (s, e) => { scores.Add(e.Scores); };
                Game.LivesChanged += (s, e) => { lives.Add(e.Lives); };
                Game.GameOver += (s, e) => OnGameOver();
                // The flags are checked in a fixed priority: reset, then pause, then resume. Only
                // when none is set is TimeInSeconds applied. For example, TimeInSeconds = -5 with
                // no flags adds a negative five-second span, and that can trigger the timer's
                // defeat check at once.
                Game.TimeChanged += (s, e) =>
                {
                    if (e.ResetTimer)
                    {
                        this.timer.Stop();
                    }
                    else if (e.PauseTimer)
                    {
                        this.timer.Pause();
                    }
                    else if (e.ResumeTimer)
                    {
                        this.timer.Start();
                    }
                    else if (e.TimeInSeconds != 0)
                    {
                        this.timer.Add(new TimeSpan(0, 0, e.TimeInSeconds));
                    }
                };

                StartGame();
            };
        }

        /// <summary>
        /// The displays are reset before Game.Start, so any score or life change the game raises
        /// while starting lands on fresh values.
        /// </summary>
        private void StartGame()
        {
            if (Game.IsTimeBased)
            {
                // The countdown's start value comes from the game, and Start copies it into the
                // timer's current value.
                timer.StartValue = Game.GameDuration;
                timer.Start();
            }
            scores.Initialize();
            lives.Initialize();
            Game.Start();           
        }


        /// <summary>
        /// Caches the template parts that the Loaded handler and OnGameOver use; a part missing
        /// from the template leaves its field null.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            timer = GetTemplateChild(C_TimerControlName) as TimerControl;
            scores = GetTemplateChild(C_ScoreControlName) as ScoreControl;
            lives = GetTemplateChild(C_LifeControlName) as LifeControl;

            gameContent = GetTemplateChild(C_GameContentName) as Grid;

            gamePauseButton = GetTemplateChild(C_GamePauseButtonName) as Button;
            gameContinueButton = GetTemplateChild(C_GameContinueButtonName) as Button;
        }      

        private void OnGameOver()
        {
            // A frame of an earlier game page stays subscribed to the shared game; only the frame
            // that hosts the game now ends it.
            if (!gameContent.Children.Contains(Game as UIElement)) return;
            Game.Stop();
            timer.Stop();
            // The score is copied to GameContainer before scores.Initialize resets it, so the
            // highscore page can read the points of the game that just ended.
            GameContainer.LastPoints = scores.CurrentValue;
            scores.Initialize();
            lives.Initialize();
            GameContainer.NavigationService.Navigate(new Uri(Const.HighscorePageUrl, UriKind.Relative));
            
        }
    }
}
