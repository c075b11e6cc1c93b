/*
 * Declares a control with no behavior of its own; its whole appearance comes from the default
 * style found through its type key.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;

namespace GameLogic.Logic
{
    #region Animation definition

    public class AnimatingFrame : Control 
    {
        public AnimatingFrame()
        {
            this.DefaultStyleKey = typeof(AnimatingFrame);
        }
    }
    #endregion
}
