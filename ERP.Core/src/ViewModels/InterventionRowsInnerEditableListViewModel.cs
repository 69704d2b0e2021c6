/*
 * Opens add and edit dialogs for intervention rows held in a parent collection and shared database
 * context, and wraps each entity in an InterventionRowModel. The owner supplies an action in the
 * constructor, and only the edit dialog receives it as its closing handler. Delete is empty and
 * ModelBuilder attaches no callback.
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
    public class InterventionRowsInnerEditableListViewModel : BaseInnerEditableListViewModel<InterventionRowModel, InterventionRow>
    {
        /// <summary>
        /// Runs when the edit window closes so the owner can react to changed rows.
        /// </summary>
        private Action OnCollectionChanged;

        /// <summary>
        /// The action is stored as given; a null value is passed on unchanged to the edit dialog.
        /// </summary>
        public InterventionRowsInnerEditableListViewModel(ObservableCollection<InterventionRow> fatherCollection, ErpDatabaseContainer dbContext, Action onCollectionChanged) : base(fatherCollection, dbContext)
        {
            OnCollectionChanged = onCollectionChanged;
        }

        public override void Add(dynamic param)
        {
            // The fresh entity is not placed in FatherCollection here, and no closing action is
            // passed, so adding never calls OnCollectionChanged.
            var window = new UserControls.ApplicationFunctionalities.Templates.Windows.AddWindow(new UserControls.InterventionRows.InterventionRowAdd(this, new InterventionRowModel(new InterventionRow())));
            window.MinHeight = 150;
            window.MinWidth = 650;
            WindowsManager.OpenWindowDialog(window, Window, nameResourceKey: "InterventionRows.InterventionRowAdd.Title.Label");
        }

        /// <summary>
        /// Intentionally empty in this class; calling it changes neither the collection nor the
        /// context.
        /// </summary>
        public override void Delete(InterventionRowModel model)
        {
        }

        public override void Edit(InterventionRowModel model)
        {
            var window = new UserControls.ApplicationFunctionalities.Templates.Windows.EditWindow(new UserControls.InterventionRows.InterventionRowEdit(this, model));
            window.MinHeight = 150;
            window.MinWidth = 650;
            // Only editing passes the closing action; adding does not trigger OnCollectionChanged.
            WindowsManager.OpenWindowDialog(window, Window, nameResourceKey: "InterventionRows.InterventionRowEdit.Title.Label", onClosed: OnCollectionChanged);
        }

        public override InterventionRowModel ModelBuilder(InterventionRow entity)
        {
            // Unlike the edit dialog path, the model gets no reference to OnCollectionChanged.
            return new InterventionRowModel(entity);
        }
    }
}
