/*
 * Finds the PhoneApplicationPage that holds an element and hands back its navigation service,
 * navigation context or application bar. Each method walks the logical Parent chain upward from
 * the element, returns null inside a design tool, and throws if no page is found.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;


namespace GameLogic.Logic
{
    public class Helper
    {
        /// <summary>
        /// Return a NavigationService, used to navigate to other pages
        /// </summary>
        /// <param name="element">The current behavior</param>
        /// <returns>A NavigationService</returns>
        public static NavigationService GetNavigationService(FrameworkElement element)
        {
            if (DesignerProperties.IsInDesignTool) return null;

            // The walk starts with the element itself and follows FrameworkElement.Parent, the
            // logical parent, not the visual tree.
            while (element != null)
            {
                if (element is PhoneApplicationPage)
                    break;
                element = element.Parent as FrameworkElement;
            }
            PhoneApplicationPage page = element as PhoneApplicationPage;
            // Reached when the chain ends without a page, including when element was null from the
            // start.
            if (page == null)
                throw new Exception("Parent must be of PhoneApplicationPage");
            return page.NavigationService;
        }

        /// <summary>
        /// Return a NavigationContext, used to find params in the query string
        /// </summary>
        /// <param name="element">The current behavior</param>
        /// <returns>A NavigationContext</returns>
        public static System.Windows.Navigation.NavigationContext GetNavigationContext(FrameworkElement element)
        {
            if (DesignerProperties.IsInDesignTool) return null;

            while (element != null)
            {
                if (element is PhoneApplicationPage)
                    break;
                element = element.Parent as FrameworkElement;
            }
            PhoneApplicationPage page = element as PhoneApplicationPage;
            if (page == null)
                throw new Exception("Parent must be of PhoneApplicationPage");
            return page.NavigationContext;
        }

        /// <summary>
        /// Same page search as above; if the page has no bar yet, an empty ApplicationBar is
        /// created and assigned to it, so callers get the page's own bar to add to.
        /// </summary>
        internal static IApplicationBar GetApplicationBar(FrameworkElement element)
        {
            if (DesignerProperties.IsInDesignTool) return null;

            while (element != null)
            {
                if (element is PhoneApplicationPage)
                    break;
                element = element.Parent as FrameworkElement;
            }
            PhoneApplicationPage page = element as PhoneApplicationPage;
            if (page == null)
                throw new Exception("Parent must be of PhoneApplicationPage");
            if (page.ApplicationBar == null)
            {
                page.ApplicationBar = new ApplicationBar();
            }
            return page.ApplicationBar;
        }

    }
}
