using System.Windows.Controls;

namespace Basketball
{
    public partial class ucBasketCover : UserControl
    {
        /// <summary>
        /// Front of the net whose XAML defines the body named "basketImg2".
        /// </summary>
        public ucBasketCover()
        {
            InitializeComponent();
        }
    }
}
