/*
 * Manages the rows of one garbage collection inside its parent's editor. The rows live in the
 * parent's observable collection, and the shared database context is exposed to the add and edit
 * views. The parent entity is passed to each of those views, which use its supplier for pricing.
 * Add and Edit open modal 600 by 150 windows centred on screen, and ModelBuilder wraps each entity
 * in a model.
 */
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.GarbageCollectionRows;
using ERP.Database;
using ERP.Domain.Utilities.MathExtensions;
using System.Collections.ObjectModel;
using System.Windows;

namespace ERP.Core.ViewModels.GarbageCollectionRows
{
    public class GarbageCollectionRowsInnerEditableListViewModel : BaseInnerEditableListViewModel<Models.GarbageCollectionRowModel, GarbageCollectionRow>
    {
        Database.GarbageCollection _fatherEntity;

        public GarbageCollectionRowsInnerEditableListViewModel(ObservableCollection<GarbageCollectionRow> fatherCollection, ErpDatabaseContainer dbContext, Database.GarbageCollection fatherEntity) : base(fatherCollection, dbContext)
        {
            _fatherEntity = fatherEntity;
        }

        public override void Add(object param)
        {
            // The add control gets this list as its owner, which is how its save reaches
            // FatherCollection, along with a new, empty row entity and the parent.
            var window = new AddWindow(new UserControls.GarbageCollectionRows.GarbageCollectionRowAdd(this, new Models.GarbageCollectionRowModel(new Database.GarbageCollectionRow()), _fatherEntity));
            window.SetStaticDimensions(600, 150);
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            WindowsManager.OpenWindowDialog(window, Window, "GarbageCollectionRow.GarbageCollectionRowAdd.Title.Label");
        }

        public override void Delete(Models.GarbageCollectionRowModel model)
        {

        }

        public override void Edit(Models.GarbageCollectionRowModel model)
        {
            // A model built by ModelBuilder wraps the row entity itself, so changes made in this
            // dialog alter the collection's row directly.
            var window = new EditWindow(new GarbageCollectionRowEdit(this, model, _fatherEntity));
            window.SetStaticDimensions(600, 150);
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            WindowsManager.OpenWindowDialog(window, Window, "GarbageCollectionRow.GarbageCollectionRowEdit.Title.Label");
        }

        public override Models.GarbageCollectionRowModel ModelBuilder(GarbageCollectionRow entity)
        {
            return new Models.GarbageCollectionRowModel(entity);
        }
    }
}
