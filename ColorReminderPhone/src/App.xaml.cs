using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using GameLogic.Controls;

namespace ColorReminder.Phone
{
    public partial class App : Application
    {
        /// <summary>
        /// Provides easy access to the root frame of the Phone Application.
        /// </summary>
        /// <returns>The root frame of the Phone Application.</returns>
        public PhoneApplicationFrame RootFrame { get; private set; }

        /// <summary>
        /// Guards InitializePhoneApplication so a repeat call cannot build a second frame or attach
        /// its handlers twice.
        /// </summary>
        private bool phoneApplicationInitialized = false;

        // Constructeur pour l'objet Application
        public App()
        {
            // Global handler for uncaught exceptions. 
            UnhandledException += Application_UnhandledException;

            // Affichez les informations de profilage de la trame graphique lors du débogage.
            if (System.Diagnostics.Debugger.IsAttached)
            {
                // Affichez les compteurs actuels des trames par seconde.
                Application.Current.Host.Settings.EnableFrameRateCounter = true;
            }

            // Initialisation de Silverlight
            InitializeComponent();

            // Initialisation spécifique au téléphone
            InitializePhoneApplication();
        }

        // Code à exécuter lorsque l'application est démarrée (par exemple, à partir du menu Démarrer)
        // Ce code ne sera pas exécuté lors de la réactivation
        private void Application_Launching(object sender, LaunchingEventArgs e)
        {
          
        }

        // Code à exécuter lorsque l'application est activée (au premier plan)
        // Ce code ne sera pas exécuté au premier lancement de l'application
        private void Application_Activated(object sender, ActivatedEventArgs e)
        {
          

        }

        // Code à exécuter quand l'application est désactivée (envoyée en arrière-plan)
        // Ce code ne sera pas exécuté lorsque l'application se ferme
        private void Application_Deactivated(object sender, DeactivatedEventArgs e)
        {
        }

        // Code à exécuter lors de la fermeture de l'application (en appuyant sur Précédent)
        // Ce code ne sera pas exécuté lorsque l'application est désactivée
        private void Application_Closing(object sender, ClosingEventArgs e)
        {
        }

        // Code à exécuter si la navigation sur l'application a échoué
        private void RootFrame_NavigationFailed(object sender, System.Windows.Navigation.NavigationFailedEventArgs e)
        {
            // Outside a debugger nothing happens here, and the failed navigation is left as it is.
            if (System.Diagnostics.Debugger.IsAttached)
            {
                // Une exception de navigation s'est produite, basculez dans le débogueur
                System.Diagnostics.Debugger.Break();
            }
        }

        // Code à exécuter sur les exceptions non gérées
        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // Handled is never set, so after the break the exception still takes its default
            // course.
            if (System.Diagnostics.Debugger.IsAttached)
            {
                // Une exception non gérée s'est produite, basculez dans le débogueur
                System.Diagnostics.Debugger.Break();
            }
        }

        #region Initialisation de l'application Phone

        // Éviter l'initialisation en double
        private void InitializePhoneApplication()
        {
            // The flag is only set at the end of this method, so any later call returns here and
            // RootFrame is never replaced.
            if (phoneApplicationInitialized)
                return;

            // Créer le cadre mais ne pas le définir comme étant RootVisual ; cela permet à l'écran de démarrage pour 
            // rester actif jusqu’à ce que l’application soit rendue.
            RootFrame = new PhoneApplicationFrame();
            // RootVisual is assigned only once the first navigation completes, and that handler
            // removes itself after one run.
            RootFrame.Navigated += CompleteInitializePhoneApplication;

            // Gérer les échecs de navigation
            RootFrame.NavigationFailed += RootFrame_NavigationFailed;

            // Set last, after the frame and both of its handlers are in place.
            phoneApplicationInitialized = true;
        }

        // Ne pas éviter l'initialisation en double
        private void CompleteInitializePhoneApplication(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            // Définir le visuel racine pour que l'application puisse s'afficher
            if (RootVisual != RootFrame)
                RootVisual = RootFrame;

            // Supprimer ce gestionnaire, puisqu'il n'est plus nécessaire
            RootFrame.Navigated -= CompleteInitializePhoneApplication;
        }

        #endregion
    }
}
