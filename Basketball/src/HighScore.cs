namespace Basketball
{
    /// <summary>
    /// One row of a leaderboard as the app keeps and shows it. Score is a string: encrypted in
    /// the local scores file and in App.HighScoreList, plain once the leaderboards page has
    /// decrypted it. Rank is the 1-based place the page gives after sorting.
    /// </summary>
    public class HighScore
    {
        public string Name { get; set; }
        public string Score { get; set; }
        public int Rank { get; set; }
    }
}
