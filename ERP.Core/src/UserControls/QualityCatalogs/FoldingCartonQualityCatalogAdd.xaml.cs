/*
 * Code-behind for the folding-carton quality catalog add form; binding happens in its view model.
 * The three-argument constructor builds that view model from the parent list, the model and the
 * quality type.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.QualityCatalogs
{
    public partial class FoldingCartonQualityCatalogAdd : UserControl, DynaUserControl
    {
        public FoldingCartonQualityCatalogAdd()
        {
            InitializeComponent();
        }
        public FoldingCartonQualityCatalogAdd(QualityCatalogsEditableListViewModel editableListViewModel, 
            QualityCatalogModel model, 
            QualityType qualityType)
        {
            // DataContext is assigned before InitializeComponent, so the bindings created from the
            // XAML see the view model when they are first set up. The parameterless constructor
            // sets none and inherits the host's.
            DataContext = new FoldingCartonQualityCatalogAddViewModel(editableListViewModel, model, qualityType);
            InitializeComponent();
        }
    }
}
