/*
 * Code-behind for an edit form that takes a ready-made BomAlternativeCycleEditViewModel from the
 * caller as its DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using ERP.Core.ViewModels.BomAlternativeCycles;

namespace ERP.Core.UserControls.BomAlternativeCycle
{
    public partial class BomAlternativeCycleEdit : UserControl
    {
        public BomAlternativeCycleEdit(BomAlternativeCycleEditViewModel viewModel)
        {
            this.InitializeComponent();
            // Assigned after InitializeComponent, so the XAML bindings re-evaluate against this
            // view model once it is set.
            this.DataContext = viewModel;
        }
    }
}
