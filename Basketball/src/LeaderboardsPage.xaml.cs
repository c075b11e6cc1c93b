/*
 * Shows two leaderboards: a local list read from storage and decoded, and an online list fetched
 * through the OnlineLeaderboards helper. OnNavigatedTo resets state, requests the online list and
 * builds the local list. The helper's LatestOnlineLeaderboards event then fills and ranks the
 * online list and requests the player's personal entry, whose event fills the personal labels.
 * Submitting posts the top local score under the stored player id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using System.Windows.Navigation;
using System.Windows.Threading;
using Microsoft.Phone.Shell;
using System.ServiceModel;
using System.IO.IsolatedStorage;
using System.Xml.Serialization;
using Basketball.Helpers;

namespace Basketball
{
    public partial class LeaderboardsPage : PhoneApplicationPage
    {
        /// <summary>
        /// Holds the player id under "id" and the last submitted score under "previousScore".
        /// </summary>
        IsolatedStorageSettings settings = IsolatedStorageSettings.ApplicationSettings;
        List<HighScore> localHighScores;
        List<HighScore> onlineHighScores;

        /// <summary>
        /// Created once per page instance; its two events are wired in the constructor, so each
        /// navigation's requests report back to the handlers below.
        /// </summary>
        OnlineLeaderboards onlineLeaderboards;
        int onlineCount;

        public LeaderboardsPage()
        {
            InitializeComponent();
            try { onlineLeaderboards = new OnlineLeaderboards(); }
            catch { }
            onlineLeaderboards.LatestOnlineLeaderboards += new OnlineLeaderboards.LatestOnlineLeaderboardsHandler(onlineLeaderboards_LatestOnlineLeaderboards);
            onlineLeaderboards.LatestPersonalLeaderboards += new OnlineLeaderboards.LatestPersonalLeaderboardsHandler(onlineLeaderboards_LatestPersonalLeaderboards);
        }

        void onlineLeaderboards_LatestPersonalLeaderboards()
        {
            // Stays "None" unless the player's id appears in the online list. The index is turned
            // into a string only to mark a match, e.g. index 3 of 10 entries gives "-6", and only
            // the "None" test uses it; both branches show "Not available" as the rank.
            string change = "None";
            try
            {
                for (int i = 0; i < onlineLeaderboards.OnlineLeaderboardsList.Count; i++)
                    if (onlineLeaderboards.OnlineLeaderboardsList[i].PlayerId == settings["id"].ToString())
                    {
                        change = (i - onlineLeaderboards.OnlineLeaderboardsList.Count + 1).ToString();
                    }
                if (change != "None")
                {
                    lblRank.Text = "Not available";
                    lblPlayerName.Text = onlineLeaderboards.PersonalLeaderboardsScore.PlayerName.ToString();
                    lblPlayerScore.Text = onlineLeaderboards.PersonalLeaderboardsScore.Score.ToString();
                }
                else
                {
                    lblRank.Text = "Not available";
                    lblPlayerName.Text = "None";
                    lblPlayerScore.Text = "None";
                }
            }
            catch { }
        }

        /// <summary>
        /// Runs when the online list arrives. Scores are strings, so the sort converts each to int
        /// and compares scr2 to scr1 for descending order; e.g. "90","120" becomes "120","90" with
        /// ranks 1 and 2. A non-numeric score makes Sort throw, and ranks are then assigned in
        /// whatever order the list is left.
        /// </summary>
        void onlineLeaderboards_LatestOnlineLeaderboards()
        {
            progressBar.IsIndeterminate = false;
            try
            {
                if (onlineLeaderboards.OnlineLeaderboardsList.Count > 0)
                {
                    foreach (var item in onlineLeaderboards.OnlineLeaderboardsList)
                    {
                        HighScore highScore = new HighScore();
                        highScore.Name = item.PlayerName;
                        highScore.Score = item.Score.ToString();
                        // onlineHighScores is the list created in OnNavigatedTo; this handler adds
                        // to it without creating one.
                        onlineHighScores.Add(highScore);
                        onlineCount++;
                    }
                    try
                    {
                        onlineHighScores.Sort(
                            (hs1, hs2) =>
                            {
                                int scr1 = Convert.ToInt32(hs1.Score);
                                int scr2 = Convert.ToInt32(hs2.Score);
                                return scr2.CompareTo(scr1);
                            });
                    }
                    catch { }
                    for (int i = 0; i < onlineHighScores.Count; i++)
                        onlineHighScores[i].Rank = i + 1;
                    lstOnlineHighScores.ItemsSource = onlineHighScores;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
            // The personal lookup is chained after the list so
            // onlineLeaderboards_LatestPersonalLeaderboards can search the entries just received.
            try { onlineLeaderboards.GetPersonal(1, settings["id"].ToString()); } catch { }
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            onlineCount = 0;
            progressBar.IsIndeterminate = true;
            // The online request goes out before the local lists are built; its result arrives
            // later through the event handler.
            try{ onlineLeaderboards.GetLeaderboards(1); } catch { }
            try
            {
                lblNoLocalScores.Visibility = Visibility.Collapsed;
                // Loads stored scores into App.HighScoreList; new HighScore objects are copied
                // from it below, so decrypting and ranking leave the stored entries unchanged.
                ReadWrite.ReadLocalScores();
                localHighScores = new List<HighScore>();
                onlineHighScores = new List<HighScore>();
                if (App.HighScoreList.Count == 0)
                {
                    lblNoLocalScores.Visibility = Visibility.Visible;
                }
                else
                {
                    foreach (var item in App.HighScoreList)
                    {
                        HighScore highScore = new HighScore();
                        highScore.Name = item.Name;
                        highScore.Score = item.Score;
                        localHighScores.Add(highScore);
                    }
                    foreach (var item in localHighScores)
                        item.Score = EncDec.Decrypt(item.Score.ToString());
                    try
                    {
                        localHighScores.Sort(
                            (hs1, hs2) =>
                            {
                                int scr1 = Convert.ToInt32(hs1.Score);
                                int scr2 = Convert.ToInt32(hs2.Score);
                                return scr2.CompareTo(scr1);
                            });
                    }
                    catch { }
                    // Ranks are numbered from 1 before trimming, so the kept entries carry ranks 1
                    // to 100; e.g. 130 entries lose the 30 lowest.
                    for (int i = 0; i < localHighScores.Count; i++)
                        localHighScores[i].Rank = i + 1;
                    try
                    {
                        if (localHighScores.Count > 100)
                            localHighScores.RemoveRange(100, localHighScores.Count - 100);
                    }
                    catch { }
                    lstLocalHighScores.ItemsSource = localHighScores;
                }
            }
            catch (Exception ex) { MessageBox.Show(ex.Message); }
        }

        private void btnSubmit_Click(object sender, RoutedEventArgs e)
        {
            // With no local scores, indexing [0] throws. Each catch turns that into a message and
            // skips the post.
            if (!settings.Contains("previousScore"))
            { try { settings.Add("previousScore", localHighScores[0].Score); } catch { MessageBox.Show("You don't have any local scores! Play challange mode to get high scores and be sure to save your score."); return; } }
            else
            { try { settings["previousScore"] = localHighScores[0].Score; } catch { MessageBox.Show("You don't have any local scores! Play challange mode to get high scores and be sure to save your score."); return; } }
            // localHighScores[0] is the highest score because OnNavigatedTo sorted the list in
            // descending order; the button is then disabled, so one visit submits once.
            onlineLeaderboards.PostScore(settings["id"].ToString(), EncDec.Encrypt("1"), localHighScores[0].Name, EncDec.Encrypt(localHighScores[0].Score.ToString()));
            btnSubmit.IsEnabled = false;
        }
    }
}
