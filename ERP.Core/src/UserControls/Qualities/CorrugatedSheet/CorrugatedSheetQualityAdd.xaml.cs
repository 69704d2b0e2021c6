/*
 * WPF code-behind that binds the corrugated-sheet quality add form to a
 * CorrugatedSheetQualityAddViewModel built from the editable quality list and a model; unlike the
 * bag form, it accepts any QualityModel.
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
    /// Interaction logic for CorrugatedSheetQualityAdd.xaml
    /// </summary>
    public partial class CorrugatedSheetQualityAdd : UserControl, DynaUserControl
    {
        /// <summary>
        /// Without arguments no view model is created.
        /// </summary>
        public CorrugatedSheetQualityAdd()
        {
            InitializeComponent();
        }
        public CorrugatedSheetQualityAdd(IEditableListViewModel<QualityModel, Quality> editableListViewModel, QualityModel model)
        {
            DataContext = new CorrugatedSheetQualityAddViewModel(editableListViewModel, model);
            InitializeComponent();
        }
    }
}
