/*
 * Edit-form counterpart of the row add control. The same three arguments go to
 * GarbageCollectionRowEditViewModel, which becomes DataContext before InitializeComponent, so XAML
 * bindings find it while the layout loads.
 */
namespace ERP.Core.UserControls.GarbageCollectionRows
{
    using System.Windows.Controls;

    using Database;
    using Models;
    using ViewModels;
    using ViewModels.GarbageCollectionRows;

    public partial class GarbageCollectionRowEdit : UserControl
    {
        public GarbageCollectionRowEdit(BaseInnerEditableListViewModel<GarbageCollectionRowModel, Database.GarbageCollectionRow> innerEditableList, GarbageCollectionRowModel model, Database.GarbageCollection fatherEntity)
        {
            this.DataContext = new GarbageCollectionRowEditViewModel(innerEditableList, model, fatherEntity);

            this.InitializeComponent();
        }
    }
}
