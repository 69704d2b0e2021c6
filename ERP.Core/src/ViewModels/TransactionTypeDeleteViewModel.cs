/*
 * Deletes a transaction type through the base delete, then removes a menu entry whose Name equals
 * the deleted type's Description. That entry's first link row in
 * MenuItemsTableApplicationFunctionalities is removed with it, and both are saved on
 * App.DatabaseContext. Last, the source list is re-filtered.
 */
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Models;
using ERP.Core.Properties;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

namespace ERP.Core.ViewModels
{
    public class TransactionTypeDeleteViewModel : BaseDeleteViewModel<TransactionTypeModel, TransactionType>
    {
        #region Constructor

        public TransactionTypeDeleteViewModel(IEditableListViewModel<TransactionTypeModel, TransactionType> editableListViewModel, TransactionTypeModel model) : base(editableListViewModel, model) { }

        #endregion

        #region Methods

        public override void Delete()
        {
            // Description is read from the in-memory entity after base.Delete has run, so the menu
            // lookup still has the text to match.
            base.Delete();

            // The menu entry is matched by text only. If no entry matches, menuItem is null and
            // the menu cleanup is skipped.
            var menuItem = App.DatabaseContext.MenuItems.Where(x => x.Name.Equals(Model.Entity.Description)).FirstOrDefault();
            if (menuItem != null)
            {
            var functionalityId = App.DatabaseContext.MenuItemsTableApplicationFunctionalities.Where(x => x.MenuItemId == menuItem.Id).FirstOrDefault();

            App.DatabaseContext.MenuItemsTableApplicationFunctionalities.Remove(functionalityId);
            App.DatabaseContext.MenuItems.Remove(menuItem);
            App.DatabaseContext.SaveChanges();
            }

            // Runs whether or not a menu entry was found, so the list always reflects the delete.
            SourceEditableListViewModel.Filter();
        }

        #endregion
    }
}
