/*
 * Defines an empty templated control whose look comes from a theme style.
 */
using System.Windows.Controls;

namespace GameLogic.Tests
{
    public class Playground : Control
    {
        public Playground()
        {
            // Makes the theme style keyed by this type supply the template.
            DefaultStyleKey = typeof(Playground);
        }
    }
}
