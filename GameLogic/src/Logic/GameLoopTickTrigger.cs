/*
 * Runs its attached actions on every game loop update. It subscribes to GameLoop.Update once the
 * base trigger reports that the loop has been initialized.
 */
using System;
using System.Windows;
using System.Windows.Interactivity;

namespace GameLogic.Logic
{
    public class GameLoopTickTrigger : GameLoopTrigger<FrameworkElement>
    {
        protected override void OnGameLoopInitialized()
        {          
            GameLoop.Update += GameLoop_Update;
        }

        private void GameLoop_Update(object sender, EventArgs e)
        {
            
            InvokeActions(EventArgs.Empty);
        }
    }
}
