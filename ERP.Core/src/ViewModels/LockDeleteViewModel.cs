/*
 * Deletes locks for the lock list: either its model's single lock or, when IsDeleteAll was passed
 * in, every lock. It then saves and asks the source list to refresh.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System.Collections.Generic;

namespace ERP.Core.ViewModels
{
    public class LockDeleteViewModel : BaseDeleteViewModel<LockModel, Lock>
    {
        public bool IsDeleteAll { get; set; }

        public LockDeleteViewModel(IEditableListViewModel<LockModel, Lock> editableListViewModel, LockModel model, bool isDeleteAll) : base(editableListViewModel, model)
        {
            this.IsDeleteAll = isDeleteAll;
        }

        public override void Delete()
        {
            if (IsDeleteAll)
            {
                DbContext.Locks.RemoveRange(App.DatabaseContext.Locks);
            }
            else
            {
                DbContext.Locks.Remove(Model.Entity);
            }
            
            // Refreshing only after SaveChanges keeps the list from still showing the removed
            // locks.
            DbContext.SaveChanges();
            SourceEditableListViewModel.Filter();
        }
    }
}
