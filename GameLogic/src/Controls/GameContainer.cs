using System.Windows;
using System.Windows.Controls;
using System.Resources;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using System.ComponentModel;

namespace GameLogic.Controls
{
    using GameLogic.Logic;

    public enum GameContainerState
    {
        StartScreen,
        HighscoreScreen,
        SettingsScreen,
        GameScreenGameReady,
        GameScreenGameRunning,
        GameScreenGamePaused,
        GameScreenGameOver,
    }

    /// <summary>
    /// Der Container für ein Spiel. Die eigentliche Spiellogik wird in der Eigenschaft GameControl angegeben.
    /// <para>Spiele die diese Logik verwenden müssen das IGameFeatures Interface implementieren, das u.a. die Methoden OnScoresChanged und OnLivesChanged enthält.</para>
    /// </summary>
    public class GameContainer : Control
    {
        /// <summary>
        /// Static so that pages and actions reach it without an instance. It is set on Loaded and
        /// in OnApplyTemplate, and the last container to set it wins.
        /// </summary>
        public static NavigationService NavigationService;
        bool _loaded;
        bool _menuOpened;
        GameContainerState currentGameContainerState;

        public static FrameworkElement GameControlStatic;
        static IGameFeatures _game;


        // Using a DependencyProperty as the backing store for GameControlProperty.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty GameControlProperty =
            DependencyProperty.Register("GameControl", typeof(FrameworkElement), typeof(GameContainer), null);

        public GameContainer()
            : base()
        {
            _loaded = false;

            DefaultStyleKey = typeof(GameContainer);
            // Only the first Loaded opens the menu: Loaded comes again when Back leaves the menu,
            // and opening the menu then would trap the Back key.
            Loaded += (s, e) =>
            {
                NavigationService = GameLogic.Logic.Helper.GetNavigationService(this);
                if (_menuOpened) return;
                _menuOpened = true;
                NavigationService.Navigate(Const.MenuPageUri);
            };

        }

        /// <summary>
        /// -1 means there is no score waiting for entry. HighscoreControl treats any value of zero
        /// or less the same way.
        /// </summary>
        private static int _lastPoints = -1;
        public static int LastPoints
        {
            get
            {
                return _lastPoints;
            }
            set
            {
                _lastPoints = value;
            }
        }

        private static string _lastUserName = string.Empty;
        public static string LastUserName
        {
            get
            {
                return _lastUserName;
            }
            set
            {
                _lastUserName = value;
            }
        }


        /// <summary>
        /// Runs once per container because of the _loaded guard. Game becomes null when GameControl
        /// does not implement IGameFeatures.
        /// </summary>
        void InitGameContainer()
        {
            if (DesignerProperties.IsInDesignTool)
            {
                return;
            }

            if (_loaded)
            {
                return;
            }

            GameControlStatic = this.GameControl;

            Game = this.GameControl as IGameFeatures;

            _loaded = true;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            NavigationService = GameLogic.Logic.Helper.GetNavigationService(this);

            // This must run before _loaded is set, otherwise the guard skips registration.
            InitGameContainer();

            _loaded = true;
        }

        /// <summary>
        /// Gibt das FrameworkElement an, in dem die eigentliche Spiellogik enthalten ist.
        /// </summary>
        [Category("GameContainer")]
        [Description("Gibt das FrameworkElement an, in dem die eigentliche Spiellogik enthalten ist.")]
        public FrameworkElement GameControl
        {
            get { return (FrameworkElement)GetValue(GameControlProperty); }
            set
            {
                SetValue(GameControlProperty, value);
            }
        }


        /// <summary>
        /// Shared by all containers. ChangeGamePropertiesAction calls it without a null check.
        /// </summary>
        public static IGameFeatures Game
        {
            get
            {
                return _game;
            }
            set
            {
                _game = value;
            }
        }

        private void StopGame()
        {
            if (Game != null)
            {
                Game.Stop();
            }
        }
    }
}
