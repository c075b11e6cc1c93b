using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Xml.Serialization;

namespace Basketball.Helpers
{
    /// <summary>
    /// The local high scores: an XML list of HighScore (name and encrypted score) in the app's
    /// isolated storage.
    /// </summary>
    public static class ReadWrite
    {
        const string FileName = "HighScores.xml";
        static readonly XmlSerializer serializer = new XmlSerializer(typeof(List<HighScore>));

        /// <summary>
        /// Fills App.HighScoreList from the file; an empty list when there is no file yet.
        /// </summary>
        public static void ReadLocalScores()
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (!store.FileExists(FileName))
                {
                    App.HighScoreList = new List<HighScore>();
                    return;
                }
                using (IsolatedStorageFileStream stream = store.OpenFile(FileName, FileMode.Open, FileAccess.Read))
                    App.HighScoreList = (List<HighScore>)serializer.Deserialize(stream);
            }
        }

        /// <summary>
        /// Adds a finished challenge's score, encrypted, to the saved list and to App.HighScoreList.
        /// </summary>
        public static void SaveLocalScore(string name, int score)
        {
            ReadLocalScores();
            App.HighScoreList.Add(new HighScore { Name = name, Score = EncDec.Encrypt(score.ToString()) });
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            using (IsolatedStorageFileStream stream = store.OpenFile(FileName, FileMode.Create, FileAccess.Write))
                serializer.Serialize(stream, App.HighScoreList);
        }
    }
}
