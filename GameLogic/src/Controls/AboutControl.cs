/*
 * Templated control that shows details about the game. Once its template is applied at run time,
 * it uses the shared GameContainer.Game object as its DataContext, so bindings in the template
 * read from that object.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace GameLogic.Controls
{
    [TemplatePart(Name = "_gameName", Type = typeof(TextBlock))]
    [TemplatePart(Name = "_developerName", Type = typeof(TextBlock))]
    [TemplatePart(Name = "_companyName", Type = typeof(TextBlock))]
    public class AboutControl : Control
    {
        public AboutControl()
        {
            DefaultStyleKey = typeof(AboutControl);
        }
                
        public const string C_GameNameTextBlockName = "_gameName";
        public const string C_DeveloperNameTextBlockName = "_developerName";
        public const string C_CompanyTextBlockName = "_companyName";

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // In the design tool the DataContext is left unset.
            if (!DesignerProperties.IsInDesignTool)
            {
                this.DataContext = GameLogic.Controls.GameContainer.Game;
            }
        }
    }
}
