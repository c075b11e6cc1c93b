/*
 * A trigger action that, when invoked, passes its configured values to the current game's
 * OnLivesChanged and OnScoresChanged. It reaches the game through the static GameContainer.Game,
 * and each of the two changes is switched on by its own flag.
 */
using System.Windows;
using System.Windows.Controls;
using GameLogic.Controls;

namespace GameLogic.Logic
{
    public class ChangeGamePropertiesAction : GameTriggerAction<FrameworkElement>
    {
        #region DependencyProperties
        /// <summary>
        /// These are registered without metadata, so the flags default to false and the values to
        /// 0. An action with nothing set does nothing when invoked.
        /// </summary>
        public static readonly DependencyProperty ChangeLivesOnActionProperty =
           DependencyProperty.Register("ChangeLivesOnAction",
           typeof(bool), typeof(ChangeGamePropertiesAction), null);

        public static readonly DependencyProperty ChangeScoresOnActionProperty =
           DependencyProperty.Register("ChangeScoresOnAction",
           typeof(bool), typeof(ChangeGamePropertiesAction), null);

        public static readonly DependencyProperty LivesIncrementValueProperty =
           DependencyProperty.Register("LivesIncrementValue",
           typeof(int), typeof(ChangeGamePropertiesAction), null);

        public static readonly DependencyProperty ScoresIncrementValueProperty =
           DependencyProperty.Register("ScoresIncrementValue",
           typeof(int), typeof(ChangeGamePropertiesAction), null);

        #endregion

        protected override void OnAttached()
        {
            base.OnAttached();
        }

        public bool ChangeLivesOnAction
        {
            get { return (bool)GetValue(ChangeLivesOnActionProperty); }
            set { SetValue(ChangeLivesOnActionProperty, value); }
        }

        public bool ChangeScoresOnAction
        {
            get { return (bool)GetValue(ChangeScoresOnActionProperty); }
            set { SetValue(ChangeScoresOnActionProperty, value); }
        }

        public int LivesIncrementValue
        {
            get { return (int)GetValue(LivesIncrementValueProperty); }
            set { SetValue(LivesIncrementValueProperty, value); }
        }

        public int ScoresIncrementValue
        {
            get { return (int)GetValue(ScoresIncrementValueProperty); }
            set { SetValue(ScoresIncrementValueProperty, value); }
        }

        /// <summary>
        /// GameContainer.Game is used without a null check, so a GameContainer must have set it
        /// from a GameControl that implements IGameFeatures before the trigger fires. When both
        /// flags are set, lives are sent before scores.
        /// </summary>
        protected override void Invoke(object parameter)
        {
            if (ChangeLivesOnAction)
            {
                GameContainer.Game.OnLivesChanged(LivesIncrementValue);
            }

            if (ChangeScoresOnAction)
            {
                GameContainer.Game.OnScoresChanged(ScoresIncrementValue);
            }
        }
    }
}
