/*
 * Lets the player pick a difficulty. Each of the three buttons stores a GameLevel in Settings and
 * navigates to the menu page. The page's data context is the current game's name.
 */
using System.Windows;
using Bubbles;
using GameLogic.Controls;

namespace Bubbles
{
	public partial class SettingsPage : Microsoft.Phone.Controls.PhoneApplicationPage
	{
		// Konstruktor
		public SettingsPage()
		{
			this.InitializeComponent();
			// A binding with no path on this page shows the game name string.
			this.DataContext = GameContainer.Game.GameName;
		}

		private void _easy_Click(object sender, RoutedEventArgs e)
		{
			Settings.Level = GameLevel.Easy;
			// This navigates forward to the menu page instead of going back.
			NavigationService.Navigate(GameLogic.Const.MenuPageUri);
		}

		private void _normal_Click(object sender, RoutedEventArgs e)
		{
			Settings.Level = GameLevel.Normal;
			NavigationService.Navigate(GameLogic.Const.MenuPageUri);
		}

		private void _hard_Click(object sender, RoutedEventArgs e)
		{
			Settings.Level = GameLevel.Hard;
			NavigationService.Navigate(GameLogic.Const.MenuPageUri);
		}
	}
}
