/*
 * Runs the app's start menu. The constructor stores a generated id in application settings the
 * first time, and one click handler routes buttons by their x:Name, either to a play sub-menu or
 * to other pages. The gridPlayOpen flag mirrors whether that sub-menu grid is showing, so the back
 * key can close the sub-menu instead of leaving the page. The sound toggle writes App.soundOn,
 * which the practice control checks before playing a bounce.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;

using System.IO.IsolatedStorage;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using System.Windows.Resources;

using Basketball.Helpers;

namespace Basketball
{
    public partial class MainPage : PhoneApplicationPage
    {
        /// <summary>
        /// True only while gridPlay is visible. btnPlay sets it, and it is cleared by the back key
        /// or by navigating back to this page.
        /// </summary>
        private bool gridPlayOpen;

        IsolatedStorageSettings settings = IsolatedStorageSettings.ApplicationSettings;

        public MainPage()
        {
            InitializeComponent();

            // The id is added only when the key is absent, so later constructions keep the first
            // generated value.
            if (!settings.Contains("id"))
            {
                //Create Unique ID
                settings.Add("id", Helper.CreateUniqueID());
            }
        }

        #region Navigated
        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            try
            {
                // Coming back to the page always shows the menu with the sub-menu closed. It also
                // stops the spinner that btnLeaderboards started.
                gridPlayOpen = false;
                gridPlay.Visibility = Visibility.Collapsed;
                progressBar.IsIndeterminate = false;

                Animation_Shots.Begin();
            }
            catch { }
        }

        protected override void OnNavigatedFrom(System.Windows.Navigation.NavigationEventArgs e)
        {
            try
            {
                Animation_Shots.Stop();
            }
            catch { }
        }
        #endregion

        #region Button Click
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Button btn = sender as Button;
                // Routes by the sender's x:Name, and a name not listed does nothing. The three
                // game modes open the same GamePage and differ only in the key query value.
                switch (btn.Name)
                {
                    case "btnPlay":
                        gridPlay.Visibility = Visibility.Visible;
                        gridPlayOpen = true;
                        break;
                    case "btnLeaderboards":
                        // The spinner runs while the leaderboard page loads and is switched off
                        // again in OnNavigatedTo.
                        progressBar.IsIndeterminate = true;
                        NavigationService.Navigate(new Uri("/LeaderboardsPage.xaml", UriKind.Relative));
                        break;
                    case "btnAbout":
                        NavigationService.Navigate(new Uri("/InfoPage.xaml", UriKind.Relative));
                        break;
                    case "btnChallenge":
                        NavigationService.Navigate(new Uri("/GamePage.xaml?key=challenge", UriKind.Relative));
                        break;
                    case "btnPractice":
                        NavigationService.Navigate(new Uri("/GamePage.xaml?key=practice", UriKind.Relative));
                        break;
                    case "btnTutorial":
                        NavigationService.Navigate(new Uri("/GamePage.xaml?key=tutorial", UriKind.Relative));
                        break;
                }
            }
            catch { }
        }
        #endregion

        //Handles back button press
        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            // With the sub-menu open, the press is cancelled and only closes it. Otherwise the
            // default back handling proceeds.
            if (gridPlayOpen)
            {
                e.Cancel = true;
                gridPlay.Visibility = Visibility.Collapsed;
                gridPlayOpen = false;
            }
        }

        #region Checkbox Click
        private void radSoundOn_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                radSoundOn.IsChecked = true;
                // App.soundOn is the flag ucPractice reads before playing the bounce sound.
                App.soundOn = true;
            }
            catch { }
        }

        private void radSoundOn_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                radSoundOn.IsChecked = false;
                App.soundOn = false;
            }
            catch { }
        }
        #endregion
    }
}
