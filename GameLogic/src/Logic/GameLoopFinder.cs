using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Interactivity;

namespace GameLogic.Logic
{
    /// <summary>
    /// Locates the GameLoop behavior attached to the given element or the nearest ancestor in the
    /// visual tree, and raises OnGameLoopLoaded once it is found.
    /// </summary>
    public class GameLoopFinder
    {
        public event EventHandler OnGameLoopLoaded;

        private GameLoop gameLoop;

        public GameLoop GameLoop 
        {
            get { return gameLoop; }
        }

        public GameLoopFinder(FrameworkElement contextElement)
        {
            // An element with a parent, or the root visual itself, already sits in the tree, so
            // the search can run now; otherwise, or when the tree above does not reach a loop yet,
            // it waits for Loaded.
            if (contextElement.Parent != null || (Application.Current.RootVisual != null && Application.Current.RootVisual.Equals(contextElement)))
            {
                FindGameLoop(contextElement);
            }
            if (gameLoop == null)
            {
                contextElement.Loaded += OnContextElementLoaded;
            }
        }

        private void OnContextElementLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            FindGameLoop((FrameworkElement)sender);
        }


        private void FindGameLoop(FrameworkElement contextElement)
        {
            while (contextElement != null)
            {
                BehaviorCollection behaviors = Interaction.GetBehaviors(contextElement);
                // Takes the first behavior that is a GameLoop or derives from it; null when this
                // element has none.
                gameLoop = (GameLoop)behaviors.Where(behavior => typeof(GameLoop).IsAssignableFrom(behavior.GetType())).FirstOrDefault();
                if (gameLoop != null)
                {
                    if (OnGameLoopLoaded != null)
                    {
                        OnGameLoopLoaded(this, EventArgs.Empty);
                    }

                    return;
                }
                // Climbs one level; the loop ends with GameLoop still null when a
                // non-FrameworkElement or the top of the tree is reached.
                contextElement = VisualTreeHelper.GetParent(contextElement) as FrameworkElement;
            }
        }
    }
}
