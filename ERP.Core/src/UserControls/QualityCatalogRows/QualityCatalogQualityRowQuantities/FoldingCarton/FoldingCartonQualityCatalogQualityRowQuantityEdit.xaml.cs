/*
 * Code-behind for a WPF user control that edits a quantity of a folding-carton quality catalog
 * row. The two-argument constructor binds it to a QualityCatalogQualityRowQuantityEditViewModel
 * over the parent inner list view model and the entity model.
 */
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Core.ViewModels.QualityCatalogRows.QualityCatalogQualityRowQuantities;

namespace ERP.Core.UserControls.QualityCatalogRows.QualityCatalogQualityRowQuantities.FoldingCarton
{
    public partial class FoldingCartonQualityCatalogQualityRowQuantityEdit : UserControl, DynaUserControl
    {
        #region Constructor
        /// <summary>
        /// Without arguments no view model is created here, so the control relies on an inherited
        /// DataContext.
        /// </summary>
        public FoldingCartonQualityCatalogQualityRowQuantityEdit()
        {
            InitializeComponent();
        }

        public FoldingCartonQualityCatalogQualityRowQuantityEdit(BaseInnerEditableListViewModel<QualityCatalogQualityRowQuantityModel, Database.QualityCatalogQualityRowQuantity> innerEditableListViewModel, QualityCatalogQualityRowQuantityModel entityModel)
        {
            this.DataContext = new QualityCatalogQualityRowQuantityEditViewModel(innerEditableListViewModel, entityModel);
            InitializeComponent();
        }
        #endregion
    }
}
