/*
 * A user control that shows live accelerometer readings on a red panel. It also keeps each axis as
 * an offset from a baseline reading, plus a running sum of those offsets. Setting IsSensorEnabled
 * to true subscribes _acc_ReadingChanged to the sensor and starts it, and setting it to false
 * stops the sensor and unsubscribes. Each reading updates the three text blocks through the
 * Dispatcher, sets X, Y and Z to the reading minus the baseline, adds them to XSum, YSum and ZSum,
 * and raises ValueChanged. In the designer the sensor is never created or touched.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Devices.Sensors;
using System.ComponentModel;

namespace GameLogic.Controls
{
    public class AccelerometerHelper : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Defaults to false. Its change callback, OnIsSensorEnabledChanged, turns the sensor on
        /// and off, so readings arrive only while this is true.
        /// </summary>
        public static readonly DependencyProperty IsSensorEnabledProperty =
            DependencyProperty.Register("IsSensorEnabled", typeof(bool),
                typeof(AccelerometerHelper),
                    new PropertyMetadata(false, OnIsSensorEnabledChanged));

        private TextBlock _accelX;
        private TextBlock _accelY;
        private TextBlock _accelZ;

        /// <summary>
        /// Baseline reading, captured from the first sensor reading. X, Y and Z are measured
        /// against it.
        /// </summary>
        private double _initX;
        private double _initY;
        private double _initZ;
        private double _x;
        private double _y;
        private double _z;

        /// <summary>
        /// Running sums of the offsets, with one term added per reading, so they grow with the
        /// reading rate as well as with the tilt.
        /// </summary>
        private double _xSum;
        private double _ySum;
        private double _zSum;

        public AccelerometerHelper()
        {
            StackPanel panel = new StackPanel();
            panel.Background = new SolidColorBrush(Colors.Red);
            this.Content = panel;
            TextBlock box = new TextBlock();
            box.Text = "[ Accelerometer ]";
            panel.Children.Add(box);
            box = new TextBlock();
            box.Text = "X:";
            panel.Children.Add(box);
            _accelX = new TextBlock();
            panel.Children.Add(_accelX);
            box = new TextBlock();
            box.Text = "Y:";
            panel.Children.Add(box);
            _accelY = new TextBlock();
            panel.Children.Add(_accelY);
            box = new TextBlock();
            box.Text = "Z:";
            panel.Children.Add(box);
            _accelZ = new TextBlock();
            panel.Children.Add(_accelZ);

            // The Accelerometer is only created outside the designer. SensorOn, SensorOff and the
            // change callback all return early in the designer, so _acc is never used there.
            if (!DesignerProperties.IsInDesignTool)
            {
                this._acc = new Accelerometer();
                this.IsSensorEnabled = this.IsSensorEnabled;
            }
        }


        /// <summary>
        /// Über diese Eigenschaft kann die Beschleunigung der X-Achse ausgelesen werden.
        /// Ein weiterer Wert, 
        /// <see cref="XSum"/>
        /// wird in dieser Klasse verwaltet.
        /// </summary>
        public double X
        {
            get
            {
                return _x;
            }
            set
            {
                _x = value;
            }
        }

        /// <summary>
        /// Über diese Eigenschaft kann die Beschleunigung der Y-Achse ausgelesen werden.
        /// Ein weiterer Wert, 
        /// <see cref="YSum"/>
        /// wird in dieser Klasse verwaltet.
        /// </summary>
        public double Y
        {
            get
            {
                return _y;
            }
            set
            {
                _y = value;
            }
        }

        /// <summary>
        /// Über diese Eigenschaft kann die Beschleunigung der Z-Achse ausgelesen werden.
        /// Ein weiterer Wert, 
        /// <see cref="ZSum"/>
        /// wird in dieser Klasse verwaltet.
        /// </summary>
        public double Z
        {
            get
            {
                return _z;
            }
            set
            {
                _z = value;
            }
        }

        /// <summary>
        /// Enthält die aufsummierte Beschleunigung in X-Richtung.
        /// </summary>
        public double XSum
        {
            get
            {
                return _xSum;
            }
            set
            {
                _xSum = value;
            }
        }

        /// <summary>
        /// Enthält die aufsummierte Beschleunigung in Y-Richtung.
        /// </summary>
        public double YSum
        {
            get
            {
                return _ySum;
            }
            set
            {
                _ySum = value;
            }
        }

        /// <summary>
        /// Enthält die aufsummierte Beschleunigung in Z-Richtung.
        /// </summary>
        public double ZSum
        {
            get
            {
                return _zSum;
            }
            set
            {
                _zSum = value;
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChangedEventArgs args = new PropertyChangedEventArgs(propertyName);
                PropertyChanged(this, args);
            }
        }

        #endregion

        private void SensorOn()
        {
            if (DesignerProperties.IsInDesignTool)
            {
                return;
            }

            this._acc.ReadingChanged += new EventHandler<AccelerometerReadingEventArgs>(_acc_ReadingChanged);
            this._acc.Start();
        }

        private void SensorOff()
        {
            if (DesignerProperties.IsInDesignTool)
            {
                return;
            }

            this._acc.Stop();
            // The removed delegate is new, but it has the same method and instance as the one
            // added in SensorOn, so it matches and each on/off pair leaves no handler behind.
            this._acc.ReadingChanged -= new EventHandler<AccelerometerReadingEventArgs>(_acc_ReadingChanged);
        }

        #region ValueChanged
        public event EventHandler ValueChanged;

        private void OnValueChanged()
        {
            if (ValueChanged != null)
            {
                ValueChanged(this, EventArgs.Empty);
            }
        }
        #endregion

        /// <summary>
        /// Ereignisbehandler, bei jeder Erfassung neuer Daten
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _acc_ReadingChanged(object sender, AccelerometerReadingEventArgs e)
        {
            // Only the text updates are queued on the control's Dispatcher, because TextBlocks may
            // only be changed on the UI thread. The numeric fields below are updated, and
            // ValueChanged is raised, on whatever thread delivered the reading.
            if (_accelX != null)
            {
                this.Dispatcher.BeginInvoke(() =>
                {
                    this._accelX.Text = e.X.ToString();
                    this._accelY.Text = e.Y.ToString();
                    this._accelZ.Text = e.Z.ToString();
                });
            }

            // The baseline is taken while _initX is still zero, that is, on the first reading.
            // While incoming X readings are exactly zero, the baseline is taken again on the next
            // reading.
            if (_initX == 0)
            {
                _initX = e.X;
                _initY = e.Y;
                _initZ = e.Z;
            }

            // Example: with a baseline X of 0.1, readings of 0.3 and then 0.5 give X of 0.2 and
            // then 0.4, and XSum of 0.2 and then 0.6.
            this._x = e.X - _initX;
            this._y = e.Y - _initY;
            this._z = e.Z - _initZ;
            this._xSum += _x;
            this._ySum += _y;
            this._zSum += _z;
            OnValueChanged();
        }

        /// <summary>
        /// Über diese Eigenschaft/DependencyProperty kann der Beschleunigungssensor ein- oder ausgeschaltet werden.<para>Werte: true/false.</para>
        /// </summary>
        public bool IsSensorEnabled
        {
            get { return (bool)GetValue(IsSensorEnabledProperty); }
            set { SetValue(IsSensorEnabledProperty, value); }
        }

        private Accelerometer _acc;

        /// <summary>
        /// Like any dependency property callback, this runs only when the value actually changes,
        /// so setting true twice does not start the sensor or subscribe twice.
        /// </summary>
        private static void OnIsSensorEnabledChanged(object sender, DependencyPropertyChangedEventArgs args)
        {
            if (DesignerProperties.IsInDesignTool)
            {
                return;
            }

            AccelerometerHelper helper = sender as AccelerometerHelper;

            if ((bool)args.NewValue)
            {
                helper.SensorOn();
            }
            else
            {
                helper.SensorOff();
            }
        }
    }

}
