/*
 * Runs an info page whose single click handler dispatches on the pressed button's Name. Some
 * buttons launch phone tasks (store review, support email, store search), and others reveal an
 * overlay grid and set a matching flag. The back key override reads those flags to close the open
 * overlay instead of leaving the page, so each flag must change together with its grid's
 * visibility.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Tasks;

namespace Basketball
{
    public partial class InfoPage : PhoneApplicationPage
    {
        /// <summary>
        /// Each flag is true while its overlay grid is shown; OnBackKeyPress checks them in the
        /// order release notes, how to play, web feed.
        /// </summary>
        bool releaseNotes;
        bool howToPlay;
        bool twitter;
        public InfoPage()
        {
            InitializeComponent();
        }

        private void btn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Button button = sender as Button;
                // Dispatches on the XAML Name, so a button renamed in markup no longer matches any
                // case; a sender that isn't a Button leaves button null, and the resulting
                // exception ends in the empty catch.
                switch (button.Name)
                {
                    case "btnRate":
                        MarketplaceReviewTask marketplaceReviewTask = new MarketplaceReviewTask();
                        marketplaceReviewTask.Show();
                        break;
                    case "btnHowToPlay":
                        gridHowToPlay.Visibility = Visibility.Visible;
                        howToPlay = true;
                        break;
                    case "btnSupport":
                        EmailComposeTask emailComposeTask = new EmailComposeTask();
                        emailComposeTask.To = "support@lanvefen.example";
                        emailComposeTask.Subject = "Trick Shot - WP7 | Customer Support Ticket";
                        emailComposeTask.Show();
                        break;
                    case "btnReleaseNotes":
                        gridReleaseNotes.Visibility = Visibility.Visible;
                        releaseNotes = true;
                        break;
                    case "btnDevelop":
                        MarketplaceSearchTask marketplaceSearchTask = new MarketplaceSearchTask();
                        marketplaceSearchTask.ContentType = MarketplaceContentType.Applications;
                        marketplaceSearchTask.SearchTerms = "LanveFen";
                        marketplaceSearchTask.Show();
                        break;
                    case "btnTwitter":
                        gridTwitter.Visibility = Visibility.Visible;
                        // Setting Source starts loading the page into the embedded browser on
                        // every press.
                        webBrowser.Source = new Uri("http://mobile.twitter.com/LanveFen");
                        twitter = true;
                        break;
                }
            }
            catch { }
        }

        /// <summary>
        /// Cancelling the event keeps the user on this page and closes one overlay per press; with
        /// no flag set, the back key navigates away as usual.
        /// </summary>
        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                if (releaseNotes)
                {
                    e.Cancel = true;
                    gridReleaseNotes.Visibility = Visibility.Collapsed;
                    releaseNotes = false;
                }
                else if (howToPlay)
                {
                    e.Cancel = true;
                    gridHowToPlay.Visibility = Visibility.Collapsed;
                    howToPlay = false;
                }
                else if (twitter)
                {
                    e.Cancel = true;
                    gridTwitter.Visibility = Visibility.Collapsed;
                    twitter = false;
                }
            }
            catch { }
        }
    }
}
