/*
 * Settings window for a DynaGrid. Given a grid, it wraps it in a new DynaGridSettingsViewModel,
 * links that view model to the window and makes it the data context before the XAML loads.
 */
using ERP.Core.Interfaces.ViewModels;
using ERP.Core.UserControls.Styles.Components.Grids;
using ERP.Core.ViewModels.Base;
using System.Windows;

namespace ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows
{
    /// <summary>
    /// Interaction logic for DynaGridSettings.xaml
    /// </summary>
    public partial class DynaGridSettings : DynaWindow
    {
        public DynaGrid DynaGrid { get; set; }
        /// <summary>
        /// Loads only the XAML, with no data context.
        /// </summary>
        public DynaGridSettings() : base(null, false)
        {
            InitializeComponent();
        }

        public DynaGridSettings(DynaGrid dynaGrid) : base(null, false)
        {
            this.DataContext = new DynaGridSettingsViewModel(dynaGrid);

            (this.DataContext as BaseViewModel).Window = this;

            InitializeComponent();
        }
    }
}
