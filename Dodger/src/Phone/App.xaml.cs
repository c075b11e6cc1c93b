/*
 * Sets up the phone application's root frame and sends failures to an attached debugger. The
 * constructor hooks the unhandled-exception handler, loads the markup, then creates the frame. The
 * frame becomes the visual root only after its first navigation completes, and that handler then
 * detaches itself. The lifecycle handlers do nothing.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.Windows.Navigation;

namespace Dodger.Phone
{
    public partial class App : Application
    {
        public PhoneApplicationFrame RootFrame { get; private set; }
        /// <summary>
        /// Guards against building a second root frame if initialization runs again.
        /// </summary>
        private bool phoneApplicationInitialized = false;
        public App()
        {            
            UnhandledException += Application_UnhandledException;

            if (Debugger.IsAttached)
            {  
            }

            InitializeComponent();
            InitializePhoneApplication();
        }

        private void Application_Launching(object sender, LaunchingEventArgs e)
        {
        }


        private void Application_Activated(object sender, ActivatedEventArgs e)
        {
        }


        private void Application_Deactivated(object sender, DeactivatedEventArgs e)
        {
        }

        private void Application_Closing(object sender, ClosingEventArgs e)
        {
        }

        private void RootFrame_NavigationFailed(object sender, NavigationFailedEventArgs e)
        {
            // Breaks into the debugger only when one is attached; otherwise nothing is done here.
            if (Debugger.IsAttached)
            {
                Debugger.Break();
            }
        }

        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            if (Debugger.IsAttached)
            {
                Debugger.Break();
            }
        }

        private void InitializePhoneApplication()
        {
            if (phoneApplicationInitialized)
                return;


            RootFrame = new PhoneApplicationFrame();
            // RootVisual is assigned in the first Navigated callback, not here.
            RootFrame.Navigated += CompleteInitializePhoneApplication;
            RootFrame.NavigationFailed += RootFrame_NavigationFailed;


            phoneApplicationInitialized = true;
        }

        private void CompleteInitializePhoneApplication(object sender, NavigationEventArgs e)
        {
            if (RootVisual != RootFrame)
                RootVisual = RootFrame;

            // Unsubscribing makes this run once, so later navigations leave RootVisual alone.
            RootFrame.Navigated -= CompleteInitializePhoneApplication;
        }
    }
}
