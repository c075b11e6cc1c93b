/*
 * Sets up the application object. It hooks the unhandled-exception handler and turns on the frame
 * rate counter when a debugger is attached. It then loads the markup and builds the root frame.
 * The frame becomes the visual root only after its first navigation completes. Navigation failures
 * and unhandled exceptions break into an attached debugger.
 */
using System.Diagnostics;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using GameLogic.Controls;
using TestUi.Tests.Controls;

namespace TestUi {
    public partial class App : Application {
        /// <summary>
        /// Created by InitializePhoneApplication and assigned to RootVisual after the first
        /// navigation; the private setter means only this class replaces it.
        /// </summary>
        public PhoneApplicationFrame RootFrame { get; private set; }

        private bool phoneApplicationInitialized = false;

        public App() {
            UnhandledException += Application_UnhandledException;

            if(Debugger.IsAttached) {
                Application.Current.Host.Settings.EnableFrameRateCounter = true;
            }

            InitializeComponent();
            InitializePhoneApplication();
        }

        private void Application_Launching(object sender, LaunchingEventArgs e) {
        }

        private void Application_Activated(object sender, ActivatedEventArgs e) {
        }

        private void Application_Deactivated(object sender, DeactivatedEventArgs e) {
        }

        private void Application_Closing(object sender, ClosingEventArgs e) {
        }

        private void RootFrame_NavigationFailed(object sender, NavigationFailedEventArgs e) {
            if(Debugger.IsAttached) {
                Debugger.Break();
            }
        }

        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e) {
            MessageBox.Show(e.ExceptionObject.Message);
            if(Debugger.IsAttached) {
                Debugger.Break();
            }
        }

        private void InitializePhoneApplication() {
            // The flag makes a second call a no-op, so the frame is never rebuilt and its handlers
            // are never hooked twice.
            if(phoneApplicationInitialized)
                return;

            RootFrame = new PhoneApplicationFrame();
            RootFrame.Navigated += CompleteInitializePhoneApplication;
            RootFrame.NavigationFailed += RootFrame_NavigationFailed;

            phoneApplicationInitialized = true;
        }

        private void CompleteInitializePhoneApplication(object sender, NavigationEventArgs e) {
            if(RootVisual != RootFrame)
                RootVisual = RootFrame;

            // Unhooking after the first Navigated event means RootVisual is set once, not again on
            // every later navigation.
            RootFrame.Navigated -= CompleteInitializePhoneApplication;
        }
    }
}
