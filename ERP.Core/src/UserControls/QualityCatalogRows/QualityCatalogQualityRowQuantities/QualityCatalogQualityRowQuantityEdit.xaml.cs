/*
 * Code-behind for the general WPF user control that edits a quality catalog row quantity. It uses
 * the same QualityCatalogQualityRowQuantityEditViewModel as the folding-carton edit control, built
 * from the parent inner list view model and the entity model.
 */
using ERP.Core.ViewModels;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ERP.Database;
using ERP.Core.Models;
using ERP.Core.ViewModels.QualityCatalogRows.QualityCatalogQualityRowQuantities;

namespace ERP.Core.UserControls.QualityCatalogRows.QualityCatalogQualityRowQuantities
{
    public partial class QualityCatalogQualityRowQuantityEdit : System.Windows.Controls.UserControl, DynaUserControl
    {
        #region Constructor
        public QualityCatalogQualityRowQuantityEdit()
        {
            InitializeComponent();
        }

        public QualityCatalogQualityRowQuantityEdit(BaseInnerEditableListViewModel<QualityCatalogQualityRowQuantityModel, Database.QualityCatalogQualityRowQuantity> innerEditableListViewModel, QualityCatalogQualityRowQuantityModel entityModel)
        {
            // The view model is set first, so the bindings created by InitializeComponent find it.
            this.DataContext = new QualityCatalogQualityRowQuantityEditViewModel(innerEditableListViewModel, entityModel);
            InitializeComponent();
        }
        #endregion
    }
}
