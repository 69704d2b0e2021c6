/*
 * Opens add and edit dialogs for checklist rows whose entities sit in a parent
 * ObservableCollection shared with a database context, and wraps each entity in a
 * CheckListRowModel. Add gives its dialog a new model around a new CheckListRow, while Edit gives
 * its dialog the existing model, and both dialogs also receive this instance.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Database;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Windows.Controls;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Edits checklist rows held in a parent collection through the shared database context.
    /// </summary>
    public class CheckListRowsInnerEditableListViewModel : BaseInnerEditableListViewModel<CheckListRowModel, CheckListRow>
    {
        /// <summary>
        /// Only passes the collection and context to the base; this class keeps no state of its
        /// own.
        /// </summary>
        public CheckListRowsInnerEditableListViewModel(ObservableCollection<CheckListRow> fatherCollection, ErpDatabaseContainer dbContext) : base(fatherCollection, dbContext)
        {

        }

        public override void Add(dynamic param)
        {
            // The new row stays outside the collection until its add dialog saves it.
            var window = new UserControls.ApplicationFunctionalities.Templates.Windows.AddWindow(new UserControls.CheckListRows.CheckListRowAdd(this, new CheckListRowModel(new CheckListRow())));
            // Both dialogs use the same minimum size of 150 by 650.
            window.MinHeight = 150;
            window.MinWidth = 650;
            // The window title is looked up through this resource key.
            WindowsManager.OpenWindowDialog(window, Window, nameResourceKey: "CheckListRows.CheckListRowAdd.Title.Label");
        }

        /// <summary>
        /// This override does nothing; the shown CheckListRowEditViewModel.Delete is where a row
        /// leaves FatherCollection and the context and where Index is renumbered.
        /// </summary>
        public override void Delete(CheckListRowModel model)
        {
        }

        public override void Edit(CheckListRowModel model)
        {
            var window = new UserControls.ApplicationFunctionalities.Templates.Windows.EditWindow(new UserControls.CheckListRows.CheckListRowEdit(this, model));
            window.MinHeight = 150;
            window.MinWidth = 650;
            WindowsManager.OpenWindowDialog(window, Window, nameResourceKey: "CheckListRows.CheckListRowEdit.Title.Label");
        }

        /// <summary>
        /// No callback is passed, unlike intervention checklist rows, whose models receive
        /// OnChecked.
        /// </summary>
        public override CheckListRowModel ModelBuilder(CheckListRow entity)
        {
            return new CheckListRowModel(entity);
        }
    }
}
