/*
 * Add-form code-behind for a row under a GarbageCollection. The constructor passes the inner
 * editable list, the row model and the parent entity to GarbageCollectionRowAddViewModel, which is
 * set as DataContext before the XAML loads.
 */
namespace ERP.Core.UserControls.GarbageCollectionRows
{
    using System.Windows.Controls;

    using Database;

    using Models;

    using ViewModels;
    using ViewModels.GarbageCollectionRows;

    public partial class GarbageCollectionRowAdd : UserControl
    {
        public GarbageCollectionRowAdd(BaseInnerEditableListViewModel<GarbageCollectionRowModel,GarbageCollectionRow> innerEditableList, GarbageCollectionRowModel model, GarbageCollection fatherEntity)
        {
            this.DataContext = new GarbageCollectionRowAddViewModel(innerEditableList, model, fatherEntity);

            this.InitializeComponent();
        }
    }
}
