/*
 * Code-behind for the control that adds a measure unit. The two-argument constructor builds a
 * MeasureUnitAddViewModel from the parent list view model and the model and assigns it before
 * InitializeComponent runs.
 */
using ERP.Core.Models;
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.MeasureUnits
{
    /// <summary>
    /// Logica di interazione per MeasureUnitAdd.xaml
    /// </summary>
    public partial class MeasureUnitAdd : UserControl, DynaUserControl
    {
        /// <summary>
        /// Without arguments no view model is created, so DataContext comes from the parent
        /// element.
        /// </summary>
        public MeasureUnitAdd()
        {
            this.InitializeComponent();
        }
        public MeasureUnitAdd(MeasureUnitsEditableListViewModel editableListViewModel, MeasureUnitModel model)
        {
            this.DataContext = new MeasureUnitAddViewModel(editableListViewModel, model);
            this.InitializeComponent();
        }
    }
}
