/*
 * Code-behind for the inner list of rows under one GarbageCollection. One constructor builds the
 * list view model from the parent's row collection, the database context and the parent entity.
 */
using System.Collections.ObjectModel;
using System.Windows.Controls;
using ERP.Core.ViewModels.GarbageCollectionRows;
using ERP.Database;

namespace ERP.Core.UserControls.GarbageCollectionRows
{
    public partial class GarbageCollectionRowsInnerEditableList : UserControl, DynaUserControl
    {
        public GarbageCollectionRowsInnerEditableList(ObservableCollection<Database.GarbageCollectionRow> fatherCollection, ErpDatabaseContainer dbContext, GarbageCollection fatherEntity)
        {
            this.DataContext = new GarbageCollectionRowsInnerEditableListViewModel(fatherCollection, dbContext, fatherEntity);

            this.InitializeComponent();
        }

        /// <summary>
        /// Sets no DataContext, so WPF inherits it from the parent element.
        /// </summary>
        public GarbageCollectionRowsInnerEditableList()
        {
            this.InitializeComponent();
        }

    }
}
