/*
 * Templated score counter that keeps a running total and shows it in the _scoresText template
 * part. After each Add it raises ScoresChanged and may raise defeat or victory. DefeatValue and
 * VictoryValue count as reached once the total gets to them moving away from StartValue. They are
 * only checked when IsDefeatCondition or IsVictoryCondition is set.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace GameLogic.Controls
{
    [TemplatePart(Name = "_scoresText", Type = typeof(TextBlock))]
    public class ScoreControl : Control
    {
        /// <summary>
        /// Defaults are StartValue 0, DefeatValue 0 and VictoryValue 100, and both condition flags
        /// start false.
        /// </summary>
        public static readonly DependencyProperty StartValueProperty = DependencyProperty.Register("StartValue", typeof(int), typeof(ScoreControl), new PropertyMetadata(0, null));
        public static readonly DependencyProperty DefeatValueProperty = DependencyProperty.Register("DefeatValue", typeof(int), typeof(ScoreControl), new PropertyMetadata(0, null));
        public static readonly DependencyProperty VictoryValueProperty = DependencyProperty.Register("VictoryValue", typeof(int), typeof(ScoreControl), new PropertyMetadata(100, null));

        public static readonly DependencyProperty IsVictoryConditionProperty = DependencyProperty.Register("IsVictoryCondition", typeof(bool), typeof(ScoreControl), new PropertyMetadata(false, null));
        public static readonly DependencyProperty IsDefeatConditionProperty = DependencyProperty.Register("IsDefeatCondition", typeof(bool), typeof(ScoreControl), new PropertyMetadata(false, null));

        private const string C_ScoresTextName = "_scoresText";
        
        /// <summary>
        /// Stays null until OnApplyTemplate, and UpdateDisplay draws nothing while it is null.
        /// </summary>
        private TextBlock scoresText;

        private int currentValue;

        public event EventHandler<ScoresChangedEventArgs> ScoresChanged;
        public event EventHandler ScoresVictory;
        public event EventHandler ScoresDefeat;

        [System.ComponentModel.CategoryAttribute("Scores")]
        public int StartValue
        {
            get { return (int)GetValue(StartValueProperty); }
            set { SetValue(StartValueProperty, value); }
        }
        [System.ComponentModel.CategoryAttribute("Scores")]
        public int DefeatValue
        {
            get { return (int)GetValue(DefeatValueProperty); }
            set { SetValue(DefeatValueProperty, value); }
        }
        [System.ComponentModel.CategoryAttribute("Scores")]
        public int VictoryValue
        {
            get { return (int)GetValue(VictoryValueProperty); }
            set { SetValue(VictoryValueProperty, value); }            
        }

        [System.ComponentModel.CategoryAttribute("Scores")]
        public bool IsVictoryCondition
        {
            get { return (bool)GetValue(IsVictoryConditionProperty); }
            set { SetValue(IsVictoryConditionProperty, value); }
        }
        [System.ComponentModel.CategoryAttribute("Scores")]
        public bool IsDefeatCondition
        {
            get { return (bool)GetValue(IsDefeatConditionProperty); }
            set { SetValue(IsDefeatConditionProperty, value); }
        }

        public int CurrentValue
        {
            get { return currentValue; }
        }

        public ScoreControl()
        {
            DefaultStyleKey = typeof(ScoreControl);

            // StartValue is read before any value set after construction, so a later StartValue
            // only takes effect when Initialize runs.
            this.currentValue = StartValue;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            scoresText = GetTemplateChild(C_ScoresTextName) as TextBlock;
            // Shows the total kept so far, since earlier Add or Initialize calls could not update
            // the display.
            scoresText.Text = CurrentValue.ToString();
        }

        public void Initialize()
        {
            this.currentValue = StartValue;
            UpdateDisplay();
        }

        public void Add(int value)
        {
            currentValue += value;

            UpdateDisplay();
            // Events fire after the display is updated, so handlers see the new total in
            // CurrentValue.
            OnScoresChanged(value);
        }

        private void OnScoresChanged(int value)
        {
            if (ScoresChanged != null)
            {
                ScoresChangedEventArgs args = new ScoresChangedEventArgs();
                // Carries the amount just added, not the new total; CurrentValue holds the total.
                args.Scores = value;

                ScoresChanged(this, args);
            }

            // Defeat is tested first, and victory only when the defeat flag is off. With
            // StartValue 10 and DefeatValue 0, a total of 0 or less fires defeat; with StartValue
            // 0 and DefeatValue 5, a total of 5 or more does. If StartValue equals DefeatValue,
            // neither branch is true, and the event fires again on every Add while the condition
            // holds.
            if (IsDefeatCondition)
            {
                if ((CurrentValue <= DefeatValue && (StartValue > DefeatValue)) ||
                   (CurrentValue >= DefeatValue && (StartValue < DefeatValue)))
                {
                    OnScoresDefeat();
                }
            }
            else if (IsVictoryCondition)
            {
                // This mirrors the defeat test: with StartValue 0 and the default VictoryValue
                // 100, a total of 100 or more fires on each Add.
                if ((CurrentValue >= VictoryValue && (StartValue < VictoryValue)) ||
                   (CurrentValue <= VictoryValue && (StartValue > VictoryValue)))
                {
                    OnScoresVictory();
                }
            }
        }

        private void OnScoresVictory()
        {
            if (ScoresVictory != null)
            {
                ScoresVictory(this, EventArgs.Empty);
            }
        }

        private void OnScoresDefeat()
        {
            if (ScoresDefeat != null)
            {
                ScoresDefeat(this, EventArgs.Empty);
            }
        }

        private void UpdateDisplay()
        {
            if (scoresText != null)
            {
                scoresText.Text = currentValue.ToString();
                // Forces a layout pass so the new text is measured at once.
                this.UpdateLayout();
            }
        }
    }
}
