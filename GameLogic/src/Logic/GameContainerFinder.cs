using System;
using System.Windows;
using System.Windows.Media;

namespace GameLogic.Logic
{
    /// <summary>
    /// Finds the nearest GameContainer above a given element in the visual tree.
    /// </summary>
    public class GameContainerFinder
    {
        private GameLogic.Controls.GameContainer gameContainer;

        public GameLogic.Controls.GameContainer GameContainer
        {
            get { return this.gameContainer; }
        }

        public event EventHandler OnGameContainerLoaded;

        /// <summary>
        /// An element that already has a parent, or is the root visual, can be searched at once.
        /// Any other element has no visual ancestors until it loads, so the search waits for
        /// Loaded, as it also does when the search at once finds no container.
        /// </summary>
        public GameContainerFinder(FrameworkElement contextElement)
        {
            // When the search runs here, it happens during construction, before any handler can
            // subscribe to OnGameContainerLoaded, so callers read GameContainer afterwards.
            if (contextElement.Parent != null || (Application.Current.RootVisual != null &&
                (Application.Current.RootVisual).Equals(contextElement)))
                FindGameContainer(contextElement);
            if (this.gameContainer == null)
                contextElement.Loaded += OnContextElementLoaded;
        }

        private void OnContextElementLoaded(object sender, RoutedEventArgs e)
        {
            FindGameContainer((FrameworkElement)sender);
        }

        /// <summary>
        /// The walk starts at the element itself and stops at the first match, so the nearest
        /// container wins. If none is found, GameContainer stays null and the event is not raised.
        /// </summary>
        private void FindGameContainer(FrameworkElement contextElement)
        {
            var element = contextElement;
            while (element != null)
            {
                // IsAssignableFrom also accepts subclasses of GameContainer.
                if (typeof(GameLogic.Controls.GameContainer).IsAssignableFrom(element.GetType()))
                {
                    this.gameContainer = element as GameLogic.Controls.GameContainer;
                    if (OnGameContainerLoaded != null)
                        this.OnGameContainerLoaded(this, EventArgs.Empty);
                    break;
                }

                element = VisualTreeHelper.GetParent(element) as FrameworkElement;
            }        
        }
    }
}
