/*
 * A base class for behaviors that need the surrounding GameContainer. On attach it creates a
 * GameContainerFinder for the associated element and listens for the container being loaded. If
 * the finder has already found it, the handler runs at once instead. Subclasses override
 * OnGameContainerInitialized, which runs at most once per behavior instance. Detaching
 * unsubscribes and drops the finder.
 */
using System;
using System.Windows;
using System.Windows.Interactivity;
using GameLogic.Controls;

namespace GameLogic.Logic
{
    public abstract class GameContainerBehavior<T> : Behavior<T> where T : FrameworkElement
    {
        private GameContainerFinder gameContainerFinder;

        public FrameworkElement Element
        {
            get { return this.AssociatedObject; }
        }

        /// <summary>
        /// This is null until the finder has located the container.
        /// </summary>
        protected GameContainer GameContainer
        {
            get { return gameContainerFinder.GameContainer; }
        }

        protected override void OnAttached()
        {
            base.OnAttached();

            this.gameContainerFinder = new GameContainerFinder(this.AssociatedObject);            
            this.gameContainerFinder.OnGameContainerLoaded += OnGameContainerLoaded;
            // A finder that searched at once has found the container before this subscription.
            if (this.gameContainerFinder.GameContainer != null)
                OnGameContainerLoaded(this.gameContainerFinder, EventArgs.Empty);
        }
        
        protected override void OnDetaching()
        {
            base.OnDetaching();

            // Unsubscribes before dropping the finder so a late load event does not call this
            // handler.
            this.gameContainerFinder.OnGameContainerLoaded -= OnGameContainerLoaded;
            this.gameContainerFinder = null;
        }

        /// <summary>
        /// Both the immediate call in OnAttached and a later load event can reach this handler; the
        /// flag keeps OnGameContainerInitialized to a single run.
        /// </summary>
        private bool loaded;
        private void OnGameContainerLoaded(object sender, EventArgs e)
        {
            if (!loaded)
            {
                OnGameContainerInitialized();
                loaded = true;
            }
        }

        /// <summary>
        /// The override point for subclass setup that needs GameContainer; it is called once, after
        /// the container is available.
        /// </summary>
        protected virtual void OnGameContainerInitialized() { }
    }
}
