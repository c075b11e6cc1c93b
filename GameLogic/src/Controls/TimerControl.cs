/*
 * A countdown or count-up clock built on a DispatcherTimer, shown as hh:mm:ss in a templated text
 * block. Start begins from StartValue, or continues from CurrentValue after Pause. Each tick adds
 * or subtracts the real wall-clock time since the last tick, measured through lastTick. CheckTime
 * compares the result with DefeatValue, and OnTimerDefeat stops the clock and raises TimerDefeat.
 * Status changes such as started, paused, resumed, stopped, time changed and defeat are reported
 * through StatusChanged.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace GameLogic.Controls
{
    [TemplatePart(Name = C_TimerTextName, Type = typeof(TextBlock))]
    public class TimerControl : Control

    {

        /// <summary>
        /// Defaults to a 30-second start value.
        /// </summary>
        public static readonly DependencyProperty StartValueProperty =
         DependencyProperty.Register("StartValue", typeof(TimeSpan), typeof(TimerControl),
                 new PropertyMetadata(new TimeSpan(0, 0, 30)));

        
        public static readonly DependencyProperty DefeatValueProperty =
            DependencyProperty.Register("DefeatValue", typeof(TimeSpan), typeof(TimerControl),
             new PropertyMetadata(new TimeSpan(0, 0, 0)));

        
        /// <summary>
        /// The tick interval, one second by default. Start reads it each time it runs, so changes
        /// while the timer runs take effect only at the next Start.
        /// </summary>
        public static readonly DependencyProperty TimerStepsInMillisecondsProperty =
           DependencyProperty.Register("TimerStepsInMilliseconds", typeof(int), typeof(TimerControl),
             new PropertyMetadata(1000));

        
        public static readonly DependencyProperty IsCountdownProperty =
          DependencyProperty.Register("TimerAsCountdown", typeof(bool), typeof(TimerControl),
                  new PropertyMetadata(true,null));

        
        public static readonly DependencyProperty IsDefeatConditionProperty =
          DependencyProperty.Register("IsDefeatCondition", typeof(bool), typeof(TimerControl),
                  new PropertyMetadata(true, null));

        
        private const string C_TimerTextName = "_timerText";

        private TextBlock timerText;
        /// <summary>
        /// The wall-clock time of the last tick or start. Elapsed time is measured from it, so late
        /// ticks do not make the clock drift.
        /// </summary>
        private DateTime lastTick;
        private DispatcherTimer timer;

        /// <summary>
        /// Occurs when the timer has changed its status (started, paused, resumed, stopped).
        /// </summary>
        public event EventHandler<TimerStatusEventArgs> StatusChanged;

        /// <summary>
        /// Occurs when the defeat value has been reached.
        /// </summary>
        public event EventHandler TimerDefeat;

        /// <summary>
        /// Gets or sets the start value of the timer.
        /// </summary>
        [System.ComponentModel.Category("Timer")]
        public TimeSpan StartValue
        {
            get { return (TimeSpan)GetValue(StartValueProperty); }
            set { SetValue(StartValueProperty, value); }
        }

        /// <summary>
        /// Gets or sets the defeat value.
        /// </summary>
        [System.ComponentModel.Category("Timer")]
        public TimeSpan DefeatValue
        {
            get { return (TimeSpan)GetValue(DefeatValueProperty); }
            set { SetValue(DefeatValueProperty, value); }
        }

        /// <summary>
        /// Gets or sets how fast the time changes per tick.
        /// </summary>
        [System.ComponentModel.Category("Timer")]
        public int TimerStepsInMilliseconds
        {
            get { return (int)GetValue(TimerStepsInMillisecondsProperty); }
            set { SetValue(TimerStepsInMillisecondsProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the timer counts down or not.
        /// </summary>
        [System.ComponentModel.Category("Timer")]
        public bool IsCountdown
        {
            get { return (bool)GetValue(IsCountdownProperty); }
            set { SetValue(IsCountdownProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether reaching the defeat value causes a TimerDefeat event.
        /// </summary>
        [System.ComponentModel.Category("Timer")]
        public bool IsDefeatCondition
        {
            get { return (bool)GetValue(IsDefeatConditionProperty); }
            set { SetValue(IsDefeatConditionProperty, value); }
        }

        /// <summary>
        /// Gets the current value
        /// </summary>
        public TimeSpan CurrentValue { get; private set; }

        /// <summary>
        /// Tells Start whether to resume with CurrentValue or to reset it to StartValue.
        /// </summary>
        private bool isPaused = false;

        public TimerControl()
        {
            DefaultStyleKey = typeof(TimerControl);
            timer = new DispatcherTimer();
            timer.Tick += OnTimerTick;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            timerText = GetTemplateChild(C_TimerTextName) as TextBlock;

            UpdateDisplay();
        }

        /// <summary>
        /// After a Pause the current value is kept and Resumed is reported; any other Start,
        /// including one after Stop, reloads StartValue.
        /// </summary>
        public void Start()
        {
            timer.Interval = new TimeSpan(0, 0, 0, 0, TimerStepsInMilliseconds);
            timer.Start();
            if (isPaused)
            {
                OnStatusChanged(TimerStatus.Resumed);
            }
            else
            {
                CurrentValue = StartValue;
                OnStatusChanged(TimerStatus.Started);
            }

            // Resetting lastTick here keeps the time spent paused or stopped from being counted on
            // the first tick after the start.
            SaveLastTick();
            isPaused = false;
            UpdateDisplay();
        }

        /// <summary>
        /// The added span may be negative. The defeat check runs right away, so time taken off can
        /// end the game without waiting for a tick.
        /// </summary>
        public void Add(TimeSpan timeSpan)
        {
            CurrentValue = CurrentValue.Add(timeSpan);
            UpdateDisplay();
            OnStatusChanged(TimerStatus.TimeChanged);
            CheckTime();
        }

        public void Pause()
        {
            timer.Stop();

            isPaused = true;
            OnStatusChanged(TimerStatus.Paused);
        }

        /// <summary>
        /// The timer stops but CurrentValue keeps its value, and clearing isPaused makes the next
        /// Start begin again from StartValue.
        /// </summary>
        public void Stop()
        {
            timer.Stop();

            OnStatusChanged(TimerStatus.Stopped);
            isPaused = false;
        }


        /// <summary>
        /// Uses the real elapsed time rather than the interval. With a one-second interval and a
        /// tick that arrives after 1.04 s, a countdown at 30 s goes to 28.96 s.
        /// </summary>
        private void OnTimerTick(object sender, EventArgs e)
        {
            TimeSpan tickDifference = DateTime.Now - lastTick;

            if (IsCountdown)
            {
                CurrentValue = CurrentValue.Add(-tickDifference);
            }
            else
            {
                CurrentValue = CurrentValue.Add(tickDifference);
            }


            // The defeat check runs before the display update. A defeat stops the timer first, and
            // the final value is still shown afterwards.
            CheckTime();

            UpdateDisplay();
            SaveLastTick();
        }

        private void OnStatusChanged(TimerStatus timerStatus)
        {
            if (StatusChanged != null)
            {
                var eventArgs = new TimerStatusEventArgs();
                eventArgs.TimerStatus = timerStatus;
                
                StatusChanged(this, eventArgs);
            }
        }

        /// <summary>
        /// For a countdown, defeat means at or below DefeatValue; for counting up, at or above it.
        /// With the defaults, a countdown from 30 s reaches defeat on the first tick that takes it
        /// to 0 or below, for example -0.04 s.
        /// </summary>
        private void CheckTime()
        {
            if (IsDefeatCondition && IsCountdown && CurrentValue <= DefeatValue)
            {
                OnTimerDefeat();
            }
            else if (IsDefeatCondition && !IsCountdown && CurrentValue >= DefeatValue)
            {
                OnTimerDefeat();
            }
        }

        /// <summary>
        /// Stopping first prevents further ticks from raising defeat again. Listeners get Stopped,
        /// then DefeatValueReached, then TimerDefeat.
        /// </summary>
        private void OnTimerDefeat()
        {
            Stop();
            OnStatusChanged(TimerStatus.DefeatValueReached);

            if (TimerDefeat != null)
            {
                TimerDefeat(this, EventArgs.Empty);
            }
        }

        private void SaveLastTick()
        {
            lastTick = DateTime.Now;
        }

        /// <summary>
        /// Only the hours, minutes and seconds parts are shown, so days and fractions drop out;
        /// 28.96 s displays as 00:00:28.
        /// </summary>
        private void UpdateDisplay()
        {
            if (timerText != null)
            {
                timerText.Text = String.Format("{0:00}:{1:00}:{2:00}", CurrentValue.Hours, CurrentValue.Minutes, CurrentValue.Seconds);
                UpdateLayout();
            }
        }
    }
}
