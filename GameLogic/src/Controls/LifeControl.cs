/*
 * A templated counter of remaining lives. Add changes the count by a delta, refreshes the text
 * part and raises LivesChanged with that delta. LivesDefeat follows whenever the count is then at
 * zero or below. Initialize restores the count to StartValue.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using GameLogic;

namespace GameLogic.Controls
{
    [TemplatePart(Name = C_LivesTextName, Type = typeof(TextBlock))]
    public class LifeControl : Control
    {
        [System.ComponentModel.Category("LifeControl")]
        public int StartValue
        {
            get { return (int)GetValue(StartValueProperty); }
            set { SetValue(StartValueProperty, value); }
        }

        /// <summary>
        /// The starting number of lives, 3 unless it is set in XAML or a style.
        /// </summary>
        public static readonly DependencyProperty StartValueProperty =
          DependencyProperty.Register("StartValue", typeof(int), typeof(LifeControl),
                  new PropertyMetadata(3, null));

        private const string C_LivesTextName = "_livesText";

        private TextBlock livesText;
        private int currentValue;
        public int CurrentValue { get { return currentValue; } }

        public LifeControl()
        {
            DefaultStyleKey = typeof(LifeControl);
            // In the constructor StartValue holds whatever value it has at that moment, normally
            // the default. Initialize reads it again later, after XAML values have been applied.
            currentValue = StartValue;

        }


        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            
            livesText = GetTemplateChild(C_LivesTextName) as TextBlock;            
            UpdateDisplay();

        }

        /// <summary>
        /// Until the template is applied there is no text block, so only the field changes;
        /// OnApplyTemplate shows the value later.
        /// </summary>
        private void UpdateDisplay()
        {
            if (livesText != null)
            {
                livesText.Text = currentValue.ToString();
                UpdateLayout();
            }
        }

        /// <summary>
        /// The value may be negative. From 1, Add(-1) gives 0 and shows "0". LivesChanged then
        /// carries -1, and LivesDefeat fires.
        /// </summary>
        public void Add(int value)
        {
            currentValue += value;
            UpdateDisplay();
            OnLivesChanged(value);
        }

        public void Initialize()
        {
            currentValue = StartValue;
            UpdateDisplay();
        }

        public event EventHandler<LivesChangedEventArgs> LivesChanged;

        private void OnLivesChanged(int value)
        {
            if (LivesChanged != null)
            {
                var eventArgs = new LivesChangedEventArgs();
                eventArgs.Lives = value;
                LivesChanged(this, eventArgs);
            }

            // Defeat is checked after every Add, so each further change while the count stays at
            // or below zero raises LivesDefeat again.
            if (currentValue <= 0)
            {
                OnLivesDefeat();
            }
        }

        public event EventHandler LivesDefeat;

        private void OnLivesDefeat()
        {
            if (LivesDefeat != null)
            {
                LivesDefeat(this, EventArgs.Empty);
            }
        }
    }
    
}
