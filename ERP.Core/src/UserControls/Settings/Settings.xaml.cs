/*
 * Code-behind for the settings control, which creates its own SettingsViewModel and sets it as
 * DataContext before loading the markup.
 */
namespace ERP.Core.UserControls.Settings
{
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using ERP.Core.ViewModels.Settings;

    /// <summary>
    /// Interaction logic for Settings.xaml
    /// </summary>
    public partial class Settings : UserControl
    {
        public Settings()
        {
            this.DataContext = new SettingsViewModel();
            this.InitializeComponent();
        }
    }
}
