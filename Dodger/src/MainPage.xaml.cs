/*
 * Phone page whose constructor only loads its markup-defined layout.
 */
using System.Windows;
using Microsoft.Phone.Controls;

namespace Dodger
{
    public partial class MainPage : PhoneApplicationPage
    {
        public MainPage()
        {
            InitializeComponent();
        }
    }
}
