/*
 * Code-behind for the folding-carton quality catalog edit form. The three-argument constructor
 * builds the edit view model from the parent list, the catalog id and the quality type.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.QualityCatalogs
{
    public partial class FoldingCartonQualityCatalogEdit : UserControl, DynaUserControl
    {
        public FoldingCartonQualityCatalogEdit()
        {
            InitializeComponent();
        }
        public FoldingCartonQualityCatalogEdit(QualityCatalogsEditableListViewModel editableListViewModel, 
            int qualityCatalogId, 
            QualityType qualityType)
        {
            // Only the id is handed over, not a model, so the view model gets the record from that
            // id. DataContext is set before InitializeComponent so the XAML bindings resolve
            // against it.
            DataContext = new FoldingCartonQualityCatalogEditViewModel(editableListViewModel, qualityCatalogId, qualityType);
            InitializeComponent();
        }
    }
}
