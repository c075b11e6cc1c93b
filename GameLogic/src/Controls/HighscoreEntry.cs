/*
 * Plain record of one score: player name, points and date.
 */
using System;

namespace GameLogic.Controls
{
    public class HighscoreEntry
    {
        public string Player { get; set; }
        public int Score { get; set; }
        public DateTime Date { get; set; }
    }
}
