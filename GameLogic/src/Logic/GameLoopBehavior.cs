/*
 * Base for behaviours that need the game loop: on attach it looks the loop up through a
 * GameLoopFinder and calls OnGameLoopInitialized once the loop is known, at most once per
 * attachment.
 */
using System;
using System.Windows;
using System.Windows.Interactivity;
using System.Windows.Controls;

namespace GameLogic.Logic
{
    public abstract class GameLoopBehavior<T> : Behavior<T> where T : FrameworkElement
    {
        private GameLoopFinder gameLoopFinder;
        /// <summary>
        /// The finder can raise its event again on each later Loaded of the element, so this flag
        /// keeps initialisation to one call.
        /// </summary>
        private bool loaded;

        public FrameworkElement Element { get { return AssociatedObject; } }

        protected GameLoop GameLoop { get { return gameLoopFinder.GameLoop; } }

        protected override void OnAttached()
        {
            base.OnAttached();
            gameLoopFinder = new GameLoopFinder(AssociatedObject);
            gameLoopFinder.OnGameLoopLoaded += OnGameLoopLoaded;
            // A finder that searched at once has raised its event before this subscription.
            if (gameLoopFinder.GameLoop != null)
                OnGameLoopLoaded(gameLoopFinder, EventArgs.Empty);

        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            gameLoopFinder.OnGameLoopLoaded -= OnGameLoopLoaded;
            gameLoopFinder = null;
            // Cleared so that attaching again runs OnGameLoopInitialized anew.
            loaded = false;
        }

        private void OnGameLoopLoaded(object sender, EventArgs e)
        {
            if (!loaded)
            {
                OnGameLoopInitialized();
                loaded = true;
            }
        }

        protected virtual void OnGameLoopInitialized() { }

    }
}
