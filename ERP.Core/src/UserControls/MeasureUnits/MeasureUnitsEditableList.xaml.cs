/*
 * Code-behind for the measure units list. The constructor always creates its own
 * MeasureUnitsEditableListViewModel, passing true, and assigns it before the XAML is loaded.
 */
using ERP.Core.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.UserControls.MeasureUnits
{
    /// <summary>
    /// Logica di interazione per MeasureUnitsEditableList.xaml
    /// </summary>
    public partial class MeasureUnitsEditableList : UserControl, DynaUserControl
    {
        public MeasureUnitsEditableList()
        {
            this.DataContext = new MeasureUnitsEditableListViewModel(true);
            this.InitializeComponent();
        }
    }
}
