/*
 * Lists user counters held in a parent's collection, with add and edit done in dialogs that
 * receive this list. Their saves therefore write back into the same collection.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.UsersCounters;
using ERP.Database;
using System.Collections.ObjectModel;

namespace ERP.Core.ViewModels
{
    public class UsersCountersInnerEditableListViewModel : BaseInnerEditableListViewModel<UserCounterModel, UserCounter>
    {
        public UsersCountersInnerEditableListViewModel(ObservableCollection<UserCounter> fatherCollection, ErpDatabaseContainer dbContext) : base(fatherCollection, dbContext)
        {
        }

        public override void Add(object param)
        {
            // A new empty counter, wrapped in its model, goes to the add control. It joins the
            // parent collection only when that dialog saves.
            var addWindow = new AddWindow(new UserCounterAdd(this, new UserCounterModel(new UserCounter())), false);
            WindowsManager.OpenWindowDialog(addWindow, this.Window, "Destinations.DestinationAdd.Title.Label");
        }

        public override void Edit(UserCounterModel model)
        {
            // The edit control gets the existing model, so edits act on the counter already in the
            // collection.
            var addWindow = new EditWindow(new UserCounterEdit(this, model), false);
            WindowsManager.OpenWindowDialog(addWindow, this.Window, "Destinations.DestinationEdit.Title.Label");
        }

        public override void Delete(UserCounterModel model)
        {
        }

        public override UserCounterModel ModelBuilder(UserCounter entity)
        {
            // Wraps each counter of the collection in its model.
            return new UserCounterModel(entity);
        }
    }
}
