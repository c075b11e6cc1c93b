using System.Windows;
using System.Windows.Controls;

namespace GameLogic.Controls
{
    /// <summary>
    /// Templated control whose look comes from its default style.
    /// </summary>
    public class Playground : Control
    {
        public Playground()
        {
            this.DefaultStyleKey = typeof(Playground);
        }
    }
}
