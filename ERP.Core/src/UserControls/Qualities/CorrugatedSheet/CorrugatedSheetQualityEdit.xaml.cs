/*
 * WPF code-behind binding the corrugated-sheet quality edit form to a
 * CorrugatedSheetQualityEditViewModel, which takes the editable quality list and the id of the
 * quality to edit.
 */
using DiffPlex.Wpf.Controls;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;
using System.Windows.Controls;

namespace ERP.Core.UserControls.Qualities.CorrugatedSheet
{
    /// <summary>
    /// Interaction logic for CorrugatedSheetQualityEdit.xaml
    /// </summary>
    public partial class CorrugatedSheetQualityEdit : UserControl, DynaUserControl
    {
        public CorrugatedSheetQualityEdit()
        {
            InitializeComponent();
        }

        public CorrugatedSheetQualityEdit(IEditableListViewModel<QualityModel, Quality> editableListViewModel, int qualityId)
        {
            // Set before InitializeComponent so bindings built from the XAML see it at once.
            DataContext = new CorrugatedSheetQualityEditViewModel(editableListViewModel, qualityId);
            InitializeComponent();
        }

    }
}
