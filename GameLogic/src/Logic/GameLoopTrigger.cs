using System;
using System.Windows;
using System.Windows.Interactivity;

namespace GameLogic.Logic
{
    /// <summary>
    /// Base for triggers that need the GameLoop of their element or an ancestor; subclasses hook
    /// the loop's events in OnGameLoopInitialized and compare its elements with Source.
    /// </summary>
    public abstract class GameLoopTrigger<T> : TriggerBase<T> where T : FrameworkElement
    {
        private GameLoopFinder gameLoopFinder;
        private bool loaded;

        /// <summary>
        /// The element the trigger is attached to.
        /// </summary>
        public T Source { get { return AssociatedObject; } }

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
