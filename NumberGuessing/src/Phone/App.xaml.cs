using System.Diagnostics;
using System.Resources;
using System.Windows;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using GameLogic;


namespace NumberGuessing.Phone
{
    public partial class App : Application
    {

        // "true" wenn die PhoneApplicationService Initialisierung ausgeführt wurde, andernfalls ist es "false"
        private bool phoneApplicationInitialized = false;

        /// <summary>
        /// Registered first, so it is in place before the XAML is loaded and the phone frame is set
        /// up.
        /// </summary>
        public App()
        {
            // Einen globalen Überprüfungshandler für nicht abgefangene Ausnahmen in der Silverlight-Anwendung erstellen
            UnhandledException += Application_UnhandledException;

            if (Debugger.IsAttached)
            {
            }

            // Das Standard-XAML laden und Standardfarben-Dekoration auf die Anwendung anwenden
            InitializeComponent();

            // Die Phone-spezifische Initialisierung durchführen
            InitializePhoneApplication();
        }


		// Code, der beim Starten der Anwendung ausgeführt wird (wird z. B. bei Klicken auf das Symbol 
		// auf das Startmenü oder beim Drücken von Zurück+Start auf dem Gerät aufgerufen)
		private void Application_Launching(object sender, LaunchingEventArgs e)
        {
        }

        // Code, der beim Aktivieren der Anwendung ausgeführt wird (wird in den Vordergrund gebracht)
        // Dieser Code wird nicht beim ersten Starten der Anwendung ausgeführt
        private void Application_Activated(object sender, ActivatedEventArgs e)
        {
        }

        // Code, der ausgeführt wird, wenn die Anwendung deaktiviert wird (in den Hintergrund gesendet wird)
        // Dieser Code wird beim Beenden der Anwendung nicht ausgeführt
        private void Application_Deactivated(object sender, DeactivatedEventArgs e)
        {
        }

        // Code, der beim Beenden der Anwendung ausgeführt wird (beim Klicken auf die Schaltfläche "Zurück" auf
        // dem Gerät, wenn die Hauptseite angezeigt wird)
        private void Application_Closing(object sender, ClosingEventArgs e)
        {
        }

        // Code, der ausgeführt wird, wenn eine Navigation fehlschlägt
        private void RootFrame_NavigationFailed(object sender, NavigationFailedEventArgs e)
        {
            // Without a debugger this handler does nothing, and the failure keeps its default
            // handling.
            if (Debugger.IsAttached)
            {
                // Ein Navigationsfehler ist aufgetreten, den Debugger anhalten
                Debugger.Break();
            }
        }
 
        // Code, der bei einer unbehandelten Ausnahme ausgeführt wird
        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // e.Handled is never set, so with or without a debugger the exception is still left to
            // the platform's default handling.
            if (Debugger.IsAttached)
            {
                // Haben sie eine nicht abgefangene Ausnahme gefunden, starten Sie den Debugger
                Debugger.Break();
            }
        }

        #region Phone-Anwendungsinitialisierung

        /// <summary>
        /// Ruft die PhoneApplicationFrame-Hauptinstanz der Anwendung ab.
        /// </summary>
        public PhoneApplicationFrame RootFrame { get; private set; }


        // Erstellt den Stammframe und registriert die Navigationshandler; wird nur einmal ausgeführt
        private void InitializePhoneApplication()
        {
            // Guards against running twice, which would create a second frame and replace
            // RootFrame.
            if (phoneApplicationInitialized)
                return;

            // Bauen Sie einen Stammframe, so dass der Navigationskontext verfügbar ist,
            // wenn die Visual-Tree erstellt wird.
            RootFrame = new PhoneApplicationFrame();
            // The frame becomes the root visual only after its first navigation has finished, so
            // nothing is drawn before a page is loaded. The handler removes itself afterwards, so
            // this happens once.
            RootFrame.Navigated += CompleteInitializePhoneApplication;

            // Handle navigation failures
            RootFrame.NavigationFailed += RootFrame_NavigationFailed;

            // Stellen Sie sicher, dass wir nicht erneut initialisieren
            phoneApplicationInitialized = true;
        }

        // Setzt nach der ersten Navigation den Stammframe als Stamm-Visual der Anwendung
        private void CompleteInitializePhoneApplication(object sender, NavigationEventArgs e)
        {
            // Den Stammframe als Stamm-Visual festlegen, damit die Anwendung dargestellt wird
            if (RootVisual != RootFrame)
                RootVisual = RootFrame;

            // Dadurch wird sichergestellt, dass dieser Handler nicht mehr ausgeführt wird
            RootFrame.Navigated -= CompleteInitializePhoneApplication;
        }

        #endregion
    }
}
