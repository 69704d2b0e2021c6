/*
 * Shows a BOM finder by dimensions that binds straight to a shared advanced filter view model.
 */
using System.Windows.Controls;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.Boms
{
    /// <summary>
    /// Lógica de interacción para BomFinderByDimensions.xaml
    /// </summary>
    public partial class BomFinderByDimensions : UserControl, DynaUserControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public BomFinderByDimensions(BomsAdvancedFilterViewModel advancedFilterViewModel)
        {
            // The caller's instance is used as is, not copied, so filter values entered here land
            // in that shared view model.
            this.DataContext = advancedFilterViewModel;

            this.InitializeComponent();
        }
    }
}
