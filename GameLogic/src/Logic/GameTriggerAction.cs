/*
 * A base class for trigger actions that need the surrounding GameContainer. It finds the container
 * through a GameContainerFinder on attach and calls OnGameContainerInitialized when the container
 * is available. That happens either at once, if the finder already found it, or on the finder's
 * load event.
 */
using System;
using System.Windows;
using System.Windows.Interactivity;
using GameLogic.Controls;

namespace GameLogic.Logic
{
    public abstract class GameTriggerAction<T> : TriggerAction<T> where T : FrameworkElement
    {
        private GameContainerFinder gameContainerFinder;


        public GameContainer GameContainer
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

        protected virtual void OnGameContainerInitialized() { }

        /// <summary>
        /// The handler is removed before the finder is dropped, so a later load event cannot reach
        /// this action.
        /// </summary>
        protected override void OnDetaching()
        {
            base.OnDetaching();

            this.gameContainerFinder.OnGameContainerLoaded -= OnGameContainerLoaded;
            this.gameContainerFinder = null;
        }

        /// <summary>
        /// Unlike GameContainerBehavior, there is no once-only flag here; every load notification
        /// calls OnGameContainerInitialized again.
        /// </summary>
        private void OnGameContainerLoaded(object sender, EventArgs e)
        {
            this.OnGameContainerInitialized();
        }


    }
}
