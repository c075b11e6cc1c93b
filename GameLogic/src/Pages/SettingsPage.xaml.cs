/*
 * Code-behind for the settings page; construction just loads its XAML-declared content.
 */
using System.Windows;
using System.Windows.Controls;

namespace GameLogic.Pages
{
    public partial class SettingsPage : UserControl
    {
        public SettingsPage()
        {
            InitializeComponent();
        }

    }
}
