/*
 * Lists BOMs for searching, either bound to an inherited DataContext or to a new
 * BomsSearchListViewModel built around one BOM id.
 */
using System.Windows.Controls;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels;

namespace ERP.Core.UserControls.Boms
{
    /// <summary>
    /// Lógica de interacción para BomsSearchList.xaml
    /// </summary>
    public partial class BomsSearchList : UserControl, DynaUserControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public BomsSearchList()
        {
            // No DataContext is set, so WPF inherits the parent element's one.
            this.InitializeComponent();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public BomsSearchList(int BomId, DynaWindow dynaWindow = null)
        {
            // Builds the view model from the BOM id, the optional hosting window (null when
            // omitted) and a fixed true as the third argument.
            this.DataContext = new BomsSearchListViewModel(BomId, dynaWindow, true);

            this.InitializeComponent();
        }
    }
}
