/*
 * Templated menu control whose buttons navigate to the game, settings, highscore and about pages.
 * The constructor binds the control to GameContainer.Game. OnApplyTemplate then looks up the
 * template buttons by name and attaches click handlers that call GameContainer.NavigationService.
 * The settings button is shown only when the game supplies a SettingsPage. Nothing is wired in a
 * design tool or when no game is set.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Controls.Primitives;
using GameLogic.Logic;

namespace GameLogic.Controls
{
    /// <summary>
    /// Each TemplatePart name must match an x:Name in the control template, because OnApplyTemplate
    /// fetches the buttons by these names.
    /// </summary>
    [TemplatePart(Name = C_HighscoreButtonName, Type = typeof(Button))]
    [TemplatePart(Name = C_GameButtonName, Type = typeof(Button))]
    [TemplatePart(Name = C_AboutButtonName, Type = typeof(Button))]
    [TemplatePart(Name = C_SettingsButtonName, Type = typeof(Button))]
    public class MenuControl : Control
    {
        private const string C_GameButtonName = "_startButton";
        private const string C_SettingsButtonName = "_settingsButton";
        private const string C_HighscoreButtonName = "_highscoreButton";
        private const string C_AboutButtonName = "_aboutButton";

        private Button _startButton;
        private Button _settingsButton;
        private Button _highscoreButton;
        private Button _aboutButton;

        public MenuControl()
            : base()
        {
            // Setting DefaultStyleKey to this type makes the default style and template for
            // MenuControl apply, and that template supplies the named buttons.
            this.DefaultStyleKey = typeof(MenuControl);

            // Set the DataContext to GameContainer.Game for proper databinding
            this.DataContext = GameContainer.Game;
        }

        // Get the control parts we need when the visual tree is loaded
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // In a design tool no handlers are attached, so navigation never runs at design time.
            if (DesignerProperties.IsInDesignTool)
                return;

            if (GameContainer.Game == null)
            {
                MessageBox.Show("Either GameContent is not set or GameContent does not implement IGameFeatures!",
                                "GameContent Error", MessageBoxButton.OK);
                return;
            }

            // The result is used without a null check, so the template must contain a Button with
            // this name.
            _startButton = GetTemplateChild(C_GameButtonName) as Button;

            _startButton.Click += (s, e) =>
            {
                GameContainer.NavigationService.Navigate(Const.GamePageUri);
            };

            _settingsButton = GetTemplateChild(C_SettingsButtonName) as Button;

            if (GameContainer.Game == null)
            {
                MessageBox.Show("No Game defined");
                return;
            }

            // A click navigates to whatever SettingsPage holds at click time, because the lambda
            // reads the property again.
            if (GameContainer.Game.SettingsPage != null)
            {
                _settingsButton.Visibility = System.Windows.Visibility.Visible;

                _settingsButton.Click += (s, e) =>
                {
                    GameContainer.NavigationService.Navigate(GameContainer.Game.SettingsPage);
                };
            }
            else
            {
                _settingsButton.Visibility = System.Windows.Visibility.Collapsed;
            }

            _highscoreButton = GetTemplateChild(C_HighscoreButtonName) as Button;

            _highscoreButton.Click += (s, e) =>
            {
                GameContainer.NavigationService.Navigate(Const.HighscorePageUri);
            };

            _aboutButton = GetTemplateChild(C_AboutButtonName) as Button;

            _aboutButton.Click += (s, e) =>
            {
                GameContainer.NavigationService.Navigate(Const.AboutPageUri);
            };
        }
    }
}
