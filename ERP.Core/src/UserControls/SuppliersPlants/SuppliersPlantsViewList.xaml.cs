using System.Windows;
using System.Windows.Controls;

// ReSharper disable once CheckNamespace
namespace ERP.Core.UserControls.SuppliersPlants
{
    /// <summary>
    /// Interaction logic for SuppliersPlantsViewList.xaml
    /// </summary>
    public partial class SuppliersPlantsViewList : DynaUserControl
    {
        #region Constructors

        /// <summary>
        /// Read-only list view; DataContext is not set here and comes from XAML or the parent.
        /// </summary>
        public SuppliersPlantsViewList()
        {
            InitializeComponent();
        }

        #endregion Constructors
    }
}
