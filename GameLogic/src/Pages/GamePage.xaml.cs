/*
 * Phone page that hosts the game. On load it takes GameContainer.GameControlStatic as its
 * IGameFeatures and subscribes to its lives, scores and game over events. Its pause, play and
 * cancel buttons call Pause, Start and Stop on GameContainer.Game. _gameFinished is cleared on
 * each load and set by GameOver.
 */
using System;
using System.Windows;
using GameLogic.Controls;
using Microsoft.Phone.Controls;
using System.Windows.Navigation;

namespace GameLogic.Pages
{
    public partial class GamePage : PhoneApplicationPage
    {
        private bool _gameFinished = false;
        private IGameFeatures _game;

        public GamePage()
        {
            InitializeComponent();

            Loaded += (s, e) =>
            {
                // Each Loaded run subscribes again, so a repeated load adds another set of
                // handlers to the same events.
                _game = GameContainer.GameControlStatic as IGameFeatures;
                
                _game.LivesChanged += (s1, e1) =>
                {

                };

                _game.ScoresChanged += (s1, e1) =>
                {
                    
                };

                _game.GameOver += (s1, e1) =>
                {
                    // Set only when the game ends.
                    _gameFinished = true;

                };

                _gameFinished = false;
                                
                NavigationService.Navigating += (s1, e1) =>
                {
                    
                };
            };
        }


        private void _pauseButton_Click(object sender, EventArgs e)
        {
            GameContainer.Game.Pause();            
        }

        private void _playButton_Click(object sender, EventArgs e)
        {
            GameContainer.Game.Start();
        }

        private void _cancelButton_Click(object sender, EventArgs e)
        {
            GameContainer.Game.Stop();
        }
    }
}
