/*
 * Code-behind for the control that edits a measure unit. The two-argument constructor builds a
 * MeasureUnitEditViewModel from the parent list view model and the measure unit id and assigns it
 * before InitializeComponent runs.
 */
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.MeasureUnits
{
    /// <summary>
    /// Logica di interazione per MeasureUnitEdit.xaml
    /// </summary>
    public partial class MeasureUnitEdit : UserControl, DynaUserControl
    {
        /// <summary>
        /// Without arguments no view model is created, so DataContext comes from the parent
        /// element.
        /// </summary>
        public MeasureUnitEdit()
        {
            this.InitializeComponent();
        }

        public MeasureUnitEdit(MeasureUnitsEditableListViewModel editableListViewModel, int measureUnitId)
        {
            this.DataContext = new MeasureUnitEditViewModel(editableListViewModel, measureUnitId);
            this.InitializeComponent();
        }
    }
}
