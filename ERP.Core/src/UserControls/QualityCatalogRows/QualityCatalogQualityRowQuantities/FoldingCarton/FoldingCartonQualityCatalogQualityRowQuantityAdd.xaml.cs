/*
 * Code-behind for a WPF user control that adds a quantity to a folding-carton quality catalog row.
 * The two-argument constructor binds it to a QualityCatalogQualityRowQuantityAddViewModel built
 * from the parent inner list view model and the entity model.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ERP.Database;
using ERP.Core.Models;
using ERP.Core.ViewModels.QualityCatalogRows.QualityCatalogQualityRowQuantities;

namespace ERP.Core.UserControls.QualityCatalogRows.QualityCatalogQualityRowQuantities.FoldingCarton
{
    public partial class FoldingCartonQualityCatalogQualityRowQuantityAdd :  UserControl, DynaUserControl
    {

        #region Constructor
        public FoldingCartonQualityCatalogQualityRowQuantityAdd()
        {
            InitializeComponent();
        }

        /// <summary>
        /// DataContext is assigned before InitializeComponent, so XAML bindings resolve against the
        /// view model as the elements are created.
        /// </summary>
        public FoldingCartonQualityCatalogQualityRowQuantityAdd(BaseInnerEditableListViewModel<QualityCatalogQualityRowQuantityModel, Database.QualityCatalogQualityRowQuantity> innerEditableListViewModel, QualityCatalogQualityRowQuantityModel entityModel)
        {
            this.DataContext = new QualityCatalogQualityRowQuantityAddViewModel(innerEditableListViewModel, entityModel);
            InitializeComponent();
        }
        #endregion
    }
}
