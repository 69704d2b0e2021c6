/*
 * Builds a BomStatusAddViewModel from the parent editable-list view model and the model to add,
 * and uses it as this control's data context.
 */
using System.Windows.Controls;

namespace ERP.Core.UserControls.BomStatus
{
    using System.Windows;

    using ERP.Core.Models;
    using ERP.Core.ViewModels;

    /// <summary>
    /// Interaction logic for BomStatusAdd.xaml
    /// </summary>
    public partial class BomStatusAdd : UserControl, DynaUserControl
    {
        public BomStatusAdd()
        {
            this.InitializeComponent();
        }

        public BomStatusAdd(BomStatusEditableListViewModel editableListViewModel, BomStatusModel model)
        {
            // Assigned before InitializeComponent so the XAML bindings find the view model as they
            // are created.
            this.DataContext = new BomStatusAddViewModel(editableListViewModel, model);
            this.InitializeComponent();
        }
    }
}
