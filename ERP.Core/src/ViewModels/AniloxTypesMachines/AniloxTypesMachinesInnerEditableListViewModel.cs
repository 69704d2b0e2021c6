/*
 * Manages the machines linked to one anilox type as an editable list inside its parent editor. The
 * rows are the parent's ObservableCollection of AniloxTypeMachine. Add and Edit open sized dialogs
 * whose view models get this list, so they can change FatherCollection. Delete confirms through a
 * dialog, and ModelBuilder fills in each row's Machine from the shared DbContext.
 */
using ERP.Core.Models;
using ERP.Core.UserControls.AniloxTypesMachines;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Dialogs;
using ERP.Database;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace ERP.Core.ViewModels.AniloxTypesMachines
{
    public class AniloxTypesMachinesInnerEditableListViewModel : BaseInnerEditableListViewModel<AniloxTypeMachineModel, AniloxTypeMachine>
    {
        private AniloxType _fatherEntity;
        /// <summary>
        /// The anilox type that owns the rows. Setting it raises a change notification.
        /// </summary>
        public AniloxType FatherEntity
        {
            get { return _fatherEntity; }
            set
            {
                _fatherEntity = value;
                NotifyPropertyChanged(nameof(FatherEntity));
            }
        }
        public AniloxTypesMachinesInnerEditableListViewModel(ObservableCollection<AniloxTypeMachine> fatherCollection, ErpDatabaseContainer dbContext, AniloxType fatherEntity) : base(fatherCollection, dbContext)
        {
            FatherEntity = fatherEntity;
        }

        /// <summary>
        /// Passes this list to the add screen, whose SaveAsync appends to FatherCollection. The
        /// dialog is 70% of the work area wide and at most the work area tall.
        /// </summary>
        public override void Add(object param)
        {
            var window = new AddWindow(new AniloxTypesMachineAdd(this, new AniloxTypeMachineModel(new AniloxTypeMachine())));
            window.MaxHeight = SystemParameters.WorkArea.Height;
            window.Width = SystemParameters.WorkArea.Width * 0.7;
            WindowsManager.OpenWindowDialog(window, Window, "AniloxTypesMachine.AniloxTypesMachineAdd.Title.Text");
        }

        /// <summary>
        /// Deletion is handled by AniloxTypesMachineDeleteViewModel inside the confirmation dialog.
        /// After the dialog call, FatherCollection is raised so bindings re-read it.
        /// </summary>
        public override void Delete(AniloxTypeMachineModel model)
        {
            var confirmDeletionDialog = new ConfirmDeletionDialog
            {
                DataContext = new AniloxTypesMachineDeleteViewModel(model)
            };
            ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(confirmDeletionDialog), string.Empty);
            NotifyPropertyChanged(nameof(FatherCollection));
        }

        /// <summary>
        /// Uses the same sizing as Add, so both dialogs are the same size.
        /// </summary>
        public override void Edit(AniloxTypeMachineModel model)
        {
            var window = new EditWindow(new AniloxTypesMachineEdit(this, model));
            window.MaxHeight = SystemParameters.WorkArea.Height;
            window.Width = SystemParameters.WorkArea.Width * 0.7;
            WindowsManager.OpenWindowDialog(window, Window, "AniloxTypesMachine.AniloxTypesMachineEdit.Title.Text");
        }

        /// <summary>
        /// Looks up the machine by the row's MachineId through this list's DbContext and replaces
        /// the entity's Machine navigation, so each row can show its machine.
        /// </summary>
        public override AniloxTypeMachineModel ModelBuilder(AniloxTypeMachine aniloxTypeMachine)
        {
            var model = new AniloxTypeMachineModel(aniloxTypeMachine);
            var machine = new MachineModel(model.Entity.MachineId, DbContext);
            model.Entity.Machine = machine.Entity;
            return model;
        }
    }
}
