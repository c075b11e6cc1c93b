/*
 * Starts the phone application. The constructor hooks unhandled-exception handling, turns on the
 * frame-rate counter only under a debugger, loads the XAML and then creates the root navigation
 * frame. The frame becomes the visible root after its first navigation, through a handler that
 * runs once. Navigation failures and unhandled exceptions break into an attached debugger and are
 * otherwise left unhandled here.
 */
using System.Diagnostics;
using System.Resources;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace AirHockey.Phone
{
    public partial class App : Application
    {
        /// <summary>
        /// Guards InitializePhoneApplication, so a second call neither creates a second frame nor
        /// subscribes its events twice.
        /// </summary>
        private bool phoneApplicationInitialized = false;

        public App()
        {
            // Subscribed before InitializeComponent so that exceptions thrown while loading the
            // XAML also reach the handler.
            UnhandledException += Application_UnhandledException;

            if (Debugger.IsAttached)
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
            RootFrame.Navigated += CompleteInitializePhoneApplication;
            RootFrame.NavigationFailed += RootFrame_NavigationFailed;

            phoneApplicationInitialized = true;
        }

        /// <summary>
        /// Runs on the frame's first Navigated event, so RootVisual is set only once a page has
        /// been navigated to. The handler then removes itself, so later navigations skip this step.
        /// </summary>
        private void CompleteInitializePhoneApplication(object sender, NavigationEventArgs e)
        {
            if (RootVisual != RootFrame)
                RootVisual = RootFrame;
            RootFrame.Navigated -= CompleteInitializePhoneApplication;      
        }

        public PhoneApplicationFrame RootFrame { get; private set; }
    }
}
