/*
 * Holds the developer, company and game names as shared text settings reachable through one lazily
 * created instance.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace GameLogic.Logic
{
    public class Storage
    {
        private static Storage _instance;
        /// <summary>
        /// Creates the instance on first read and returns that same object on every later read.
        /// </summary>
        public static Storage Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new Storage();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Each name stays null until it is assigned.
        /// </summary>
        private string _developerName;
        public string DeveloperName
        {
            get { return _developerName; }
            set { _developerName = value; }
        }

        private string _companyName;
        public string CompanyName
        {
            get { return _companyName; }
            set { _companyName = value; }
        }

        private string _gameName;
        public string GameName
        {
            get { return _gameName; }
            set { _gameName = value; }
        }

    }
}
