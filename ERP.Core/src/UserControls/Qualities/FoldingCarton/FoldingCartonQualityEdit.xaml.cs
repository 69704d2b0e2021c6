/*
 * Edit form for a folding-carton quality: the constructor creates a
 * FoldingCartonQualityEditViewModel from the owning list view model and a quality id, and sets it
 * as DataContext before loading the XAML.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.UserControls.Components;
using ERP.Core.ViewModels;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Qualities.FoldingCarton
{
    /// <summary>
    /// Lógica de interacción para FoldingCartonQualityEdit.xaml
    /// </summary>
    public partial class FoldingCartonQualityEdit : DynaUserControl
    {
        /// <summary>
        /// Loads only the XAML, with no view model.
        /// </summary>
        public FoldingCartonQualityEdit() => InitializeComponent();
        public FoldingCartonQualityEdit(IEditableListViewModel<QualityModel, Quality> editableListViewModel, int qualityId)
        {
            DataContext = new FoldingCartonQualityEditViewModel(editableListViewModel, qualityId);
            InitializeComponent();
        }
    }
}
