/*
 * Manages the intervention checklist rows of a parent record as an inner list. The list works over
 * the parent's observable collection and shares its database context. Add opens a modal window for
 * a new row wrapped in a fresh model, and Edit opens one for an existing model. Both windows get a
 * minimum size and a title resource key. ModelBuilder wraps each entity together with the
 * OnChecked callback supplied by the owner, so row models can report back to it.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Database;
using System;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Windows.Controls;

namespace ERP.Core.ViewModels
{
    public class InterventionCheckListRowsInnerEditableListViewModel : BaseInnerEditableListViewModel<InterventionCheckListRowModel, InterventionCheckListRow>
    {
        #region BaseProperties

        /// <summary>
        /// Set from the constructor and handed to every row model built by ModelBuilder.
        /// </summary>
        public Action<InterventionCheckListRow> OnChecked;

        #endregion

        public InterventionCheckListRowsInnerEditableListViewModel(ObservableCollection<InterventionCheckListRow> fatherCollection, ErpDatabaseContainer dbContext, Action<InterventionCheckListRow> onChecked) : base(fatherCollection, dbContext)
        {
            OnChecked = onChecked;
        }

        public override void Add(dynamic param)
        {
            var window = new UserControls.ApplicationFunctionalities.Templates.Windows.AddWindow(new UserControls.InterventionCheckListRows.InterventionCheckListRowAdd(this, new InterventionCheckListRowModel(new InterventionCheckListRow())));
            // Both dialogs share the same minimum size of 650 by 150.
            window.MinHeight = 150;
            window.MinWidth = 650;
            // The window opens as a dialog over this list's window, with its title taken from the
            // resource key.
            WindowsManager.OpenWindowDialog(window, Window, nameResourceKey: "InterventionCheckListRows.InterventionCheckListRowAdd.Title.Label");
        }

        public override void Delete(InterventionCheckListRowModel model)
        {
        }

        public override void Edit(InterventionCheckListRowModel model)
        {
            var window = new UserControls.ApplicationFunctionalities.Templates.Windows.EditWindow(new UserControls.InterventionCheckListRows.InterventionCheckListRowEdit(this, model));
            window.MinHeight = 150;
            window.MinWidth = 650;
            WindowsManager.OpenWindowDialog(window, Window, nameResourceKey: "InterventionCheckListRows.InterventionCheckListRowEdit.Title.Label");
        }

        public override InterventionCheckListRowModel ModelBuilder(InterventionCheckListRow entity)
        {
            // Each row model gets the owner's callback, so a check on one row reaches the owning
            // view model.
            return new InterventionCheckListRowModel(entity, OnChecked);
        }
    }
}
