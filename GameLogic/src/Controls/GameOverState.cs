/*
 * Two possible outcomes of a finished game: Victory or Defeat.
 */
using System.Windows;
using System.Windows.Controls;

namespace GameLogic.Controls
{
    public enum GameOverState
    {
        Victory,
        Defeat
    }

}
