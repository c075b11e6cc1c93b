/*
 * Sets up the phone application. It hooks unhandled exceptions and turns on the frame-rate counter
 * when a debugger is attached, then creates the root navigation frame. The frame is built at once
 * but becomes RootVisual only after the first navigation completes, and that one-shot handler then
 * unhooks itself. The lifecycle handlers are empty. Navigation failures and unhandled exceptions
 * only break into an attached debugger.
 */
using System.Windows;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft;

namespace Bubbles.Phone
{
    public partial class App : Application
    {
        public PhoneApplicationFrame RootFrame { get; private set; }
        /// <summary>
        /// Guards InitializePhoneApplication so that a second call creates no second frame and adds
        /// no duplicate handlers.
        /// </summary>
        private bool phoneApplicationInitialized = false;

        public App()
        {
            UnhandledException += Application_UnhandledException;
            if (System.Diagnostics.Debugger.IsAttached)
            {
                Application.Current.Host.Settings.EnableFrameRateCounter = true;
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
            if (System.Diagnostics.Debugger.IsAttached)
            {
                System.Diagnostics.Debugger.Break();
            }
        }

        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            if (System.Diagnostics.Debugger.IsAttached)
            {
                System.Diagnostics.Debugger.Break();
            }
        }

        private void InitializePhoneApplication()
        {
            if (phoneApplicationInitialized)
                return;
            RootFrame = new PhoneApplicationFrame();
            // Assigning RootVisual is deferred until the first navigation has completed.
            RootFrame.Navigated += CompleteInitializePhoneApplication;
            RootFrame.NavigationFailed += RootFrame_NavigationFailed;
            phoneApplicationInitialized = true;
        }

        private void CompleteInitializePhoneApplication(object sender, NavigationEventArgs e)
        {
            // The check avoids reassigning RootVisual when it already holds the frame.
            if (RootVisual != RootFrame)
                RootVisual = RootFrame;
            // Unsubscribing makes this run once, so later navigations leave RootVisual alone.
            RootFrame.Navigated -= CompleteInitializePhoneApplication;
        }
    }
}
