/*
 * Edit control for a material picking backed by a production order row, linked to the editable
 * list that opened it.
 */
using System.Windows.Controls;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels;
using ERP.Database;

namespace ERP.Core.UserControls.MaterialPickings
{
    /// <summary>
    /// Interaction logic for MaterialPickingEdit.xaml
    /// </summary>
    public partial class MaterialPickingEdit : UserControl, DynaUserControl
    {
        /// <summary>
        /// This overload leaves DataContext unset.
        /// </summary>
        public MaterialPickingEdit()
        {
            InitializeComponent();
        }

        public MaterialPickingEdit(IEditableListViewModel<ProductionOrderRowModel, ProductionOrderRow> editableListViewModel, ProductionOrderRowModel model)
        {
            // The list view model and row model go into one edit view model, which serves as the
            // binding source.
            DataContext = new MaterialPickingEditViewModel(editableListViewModel, model);

            InitializeComponent();
        }
    }
}
