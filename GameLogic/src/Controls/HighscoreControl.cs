/*
 * A templated control that shows a ranked highscore list, stored as XML in isolated storage, and
 * offers an entry panel when the last game's score qualifies. OnApplyTemplate looks up the named
 * parts, wires the Continue button and the Enter key to SaveCurrentEntry, then loads and displays
 * the list. On Loaded, CheckForEntry uses GameContainer.LastPoints to decide whether the panel
 * shows a rank. Saving reloads the file, adds the entry, sorts by score descending, trims the list
 * to Range entries, refreshes the display and writes the file back.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using System.IO;
using System.Xml.Serialization;
using System.Linq;
using System.Windows.Input;

namespace GameLogic.Controls
{
    [TemplatePart(Name = C_HighscoresListBoxName, Type = typeof(ListBox))]
    [TemplatePart(Name = C_NewEntryPanelName, Type = typeof(StackPanel))]
    [TemplatePart(Name = C_RankTextBlockName, Type = typeof(TextBlock))]
    [TemplatePart(Name = C_PlayerTextBoxName, Type = typeof(TextBox))]
    [TemplatePart(Name = C_ContinueButtonName, Type = typeof(Button))]
    public class HighscoreControl : Control
    {
        #region Members


        /// <summary>
        /// Names the template must give its parts. OnApplyTemplate looks the parts up by these
        /// names.
        /// </summary>
        private const string C_HighscoresListBoxName = "_highscoresListBox";
        private const string C_NewEntryPanelName = "_newEntryPanel";
        private const string C_RankTextBlockName = "_rankTextBlock";
        private const string C_PlayerTextBoxName = "_playerTextBox";
        private const string C_ContinueButtonName = "_continueButton";

        private ListBox highscoresListBox;
        private StackPanel newEntryPanel;
        private TextBlock rankTextBlock;
        private TextBox playerTextBox;
        private Button continueButton;

        private List<HighscoreEntry> highscoreList;

        #endregion

        #region DependencyProperties

        /// <summary>
        /// Defaults to 10. It is both the most entries kept in the list and the worst rank that
        /// still opens the entry panel.
        /// </summary>
        public static readonly DependencyProperty RangeProperty =
           DependencyProperty.Register("Range",
           typeof(int), typeof(HighscoreControl), new PropertyMetadata(10, null));

        /// <summary>
        /// Defaults to highscores.xml, the isolated storage file that Load reads and Save
        /// overwrites.
        /// </summary>
        public static readonly DependencyProperty FileNameProperty =
           DependencyProperty.Register("FileName",
           typeof(string), typeof(HighscoreControl), new PropertyMetadata("highscores.xml", null));

        #endregion

        #region Properties

        [Category("Highscores")]
        public int Range
        {
            get { return (int)GetValue(RangeProperty); }
            set { SetValue(RangeProperty, value); }
        }

        // Using a DependencyProperty as the backing store for FileName.  This enables animation, styling, binding, etc...
        [Category("Highscores")]
        public string FileName
        {
            get { return (string)GetValue(FileNameProperty); }
            set { SetValue(FileNameProperty, value); }
        }

        #endregion

        public HighscoreControl()
            : base()
        {
            DefaultStyleKey = typeof(HighscoreControl);

            if (DesignerProperties.IsInDesignTool)
            {
                return;
            }
            else
            {
                // The Loaded handler and the list are only set up outside the designer. Each load
                // of the control checks the pending score again.
                Loaded += (s, e) =>
                {
                    CheckForEntry(GameContainer.LastPoints);
                };
                highscoreList = new List<HighscoreEntry>();
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            this.highscoresListBox = GetTemplateChild(C_HighscoresListBoxName) as ListBox;
            this.newEntryPanel = GetTemplateChild(C_NewEntryPanelName) as StackPanel;
            this.playerTextBox = GetTemplateChild(C_PlayerTextBoxName) as TextBox;
            this.rankTextBlock = GetTemplateChild(C_RankTextBlockName) as TextBlock;
            this.continueButton = GetTemplateChild(C_ContinueButtonName) as Button;

            // The Continue button and the player text box are used without null checks, so the
            // template must provide both. Pressing Enter in the box saves just like the button
            // does.
            continueButton.Click += (s, e) =>
                {
                    SaveCurrentEntry();
                };

            // Prefills the name entered last time, as kept by SaveCurrentEntry.
            playerTextBox.Text = GameContainer.LastUserName;

            playerTextBox.KeyUp += delegate(object s, KeyEventArgs e)
            {
                if (e.Key == Key.Enter)
                {
                    SaveCurrentEntry();
                }
            };

            if (DesignerProperties.IsInDesignTool)
            {
                return;
            }
            else
            {
                Load();

                UpdateDisplay();
            }
        }

        public void CheckForEntry(int score)
        {
            // A zero or negative score, including the -1 left after saving, hides the entry panel.
            if (score <= 0)
            {
                newEntryPanel.Visibility = Visibility.Collapsed;
                return;
            }

            int rank = GetRank(score);

            // The panel shows only for ranks within Range. For example, with Range 10 and ten
            // stored scores all above the new one, GetRank returns 11 and the panel stays hidden.
            if (rank > 0 && rank <= Range)
            {
                newEntryPanel.Visibility = Visibility.Visible;

                this.rankTextBlock = GetTemplateChild(C_RankTextBlockName) as TextBlock;

                if (rankTextBlock != null)
                {
                    rankTextBlock.Text = rank.ToString();
                }
            }
            else
            {
                newEntryPanel.Visibility = Visibility.Collapsed;
            }
        }

        private void SaveCurrentEntry()
        {
            // The name is kept for the next prefill.
            GameContainer.LastUserName = playerTextBox.Text;

            Insert(playerTextBox.Text, GameContainer.LastPoints);

            UpdateDisplay();

            newEntryPanel.Visibility = Visibility.Collapsed;

            // LastPoints is reset last, so a later Loaded finds no pending score and does not
            // offer the same score again.
            GameContainer.LastPoints = -1;
        }

        /// <summary>
        /// Returns the 1-based position the score would take in the descending list. Because the
        /// comparison is strict, it goes after any equal scores. Example: for scores 500, 300 and
        /// 100, a score of 400 gets rank 2, 300 gets rank 3 and 50 gets rank 4. An empty list gives
        /// rank 1.
        /// </summary>
        public int GetRank(int score)
        {
            SortList();

            if (this.highscoreList.Count == 0)
            {
                return 1;
            }

            for (int i = 0; i < this.highscoreList.Count; i++)
            {
                if (this.highscoreList[i].Score < score)
                {
                    return (i + 1);
                }
            }

            return (this.highscoreList.Count + 1);
        }

        private void SortList()
        {
            // OrderBy is stable, so entries with equal scores keep their order and a newly added
            // entry stays behind them, which matches GetRank.
            IOrderedEnumerable<HighscoreEntry> query = from h in this.highscoreList
                                                       orderby h.Score descending
                                                       select h;

            this.highscoreList = query.ToList();
        }


        private void Insert(string player, int score)
        {
            if (DesignerProperties.IsInDesignTool)
            {
                return;
            }
            else
            {
                HighscoreEntry newEntry = new HighscoreEntry();
                newEntry.Player = player;
                newEntry.Score = score;
                // The entry is stamped with the local time of saving.
                newEntry.Date = DateTime.Now;

                this.AddEntry(newEntry);
            }
        }


        private void AddEntry(HighscoreEntry entry)
        {
            if (DesignerProperties.IsInDesignTool)
            {
                return;
            }
            else
            {
                // Reloading first merges the new entry into what is stored. If the file is missing
                // or cannot be read, the in-memory list is used instead.
                Load();

                this.highscoreList.Add(entry);

                this.SortList();

                // Trims from the bottom. For example, with Range 10 and eleven entries,
                // RemoveRange(10, 1) drops the lowest score.
                if (this.highscoreList.Count > this.Range)
                {
                    this.highscoreList.RemoveRange(this.Range, this.highscoreList.Count - this.Range);
                }

                this.UpdateDisplay();

                this.Save();
            }
        }

        private void UpdateDisplay()
        {
            if (DesignerProperties.IsInDesignTool)
            {
                return;
            }
            else
            {
                SortList();

                if (highscoresListBox != null)
                {
                    // The list box is rebuilt from scratch on each call, with one item per entry
                    // formatted as rank - player - score - date.
                    highscoresListBox.Items.Clear();

                    for (int i = 0; i < highscoreList.Count; i++)
                    {
                        ListBoxItem newItem = new ListBoxItem();
                        newItem.Content = string.Format("{0} - {1} - {2} - {3}", i + 1, highscoreList[i].Player, highscoreList[i].Score, highscoreList[i].Date);

                        highscoresListBox.Items.Add(newItem);
                    }

                    UpdateLayout();
                }
            }
        }



        private void Load()
        {
            if (DesignerProperties.IsInDesignTool)
            {
                return;
            }

            using (var isoStore = IsolatedStorageFile.GetUserStoreForApplication())
            {
                // Without a file, the current list is kept, which is empty on first use.
                if (!isoStore.FileExists(FileName))
                {
                    return;
                }

                using (IsolatedStorageFileStream stream = new IsolatedStorageFileStream(FileName, FileMode.Open, isoStore))
                {
                    TextReader reader = null;
                    try
                    {
                        try
                        {
                            XmlSerializer serializer = new XmlSerializer(typeof(List<HighscoreEntry>));

                            reader = new StreamReader(stream);

                            // Deserializes straight from the stream. Any exception is swallowed
                            // and leaves highscoreList as it was.
                            this.highscoreList = (List<HighscoreEntry>)serializer.Deserialize(stream);

                            reader.Close();
                        }
                        catch { }
                    }
                    finally
                    {
                        if (reader != null)
                        {
                            reader.Dispose();
                        }
                    }
                    stream.Close();
                }
            }
        }

        private void Save()
        {
            if (DesignerProperties.IsInDesignTool)
            {
                return;
            }
            else
            {
                SortList();

                using (var isoStore = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    // FileMode.Create replaces any existing file, so the whole sorted list is
                    // written each time. Serialization errors are swallowed.
                    using (IsolatedStorageFileStream stream = new IsolatedStorageFileStream(FileName, FileMode.Create, isoStore))
                    {
                        TextWriter writer = null;
                        try
                        {
                            try
                            {
                                XmlSerializer serializer = new XmlSerializer(typeof(List<HighscoreEntry>));

                                writer = new StreamWriter(stream);

                                serializer.Serialize(writer, this.highscoreList);

                                writer.Close();
                            }
                            catch { }
                        }
                        finally
                        {
                            if (writer != null)
                            {
                                writer.Dispose();
                            }
                        }
                        stream.Close();
                    }
                }
            }
        }

    }
}
