/*
 * Lists seven timer status values, such as Started, Paused and DefeatValueReached.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace GameLogic.Controls
{
    public enum TimerStatus { Started, Resumed, Paused, Stopped, Resetted, DefeatValueReached, TimeChanged }
}
