/*
 * Edits the assemblies of one multi-BOM. Each assembly entity sits in the parent's collection and
 * is shown through an item view model that also receives the parent multi-BOM model. Add and
 * Delete keep the item list, the parent collection and the shared database context in step. Notes
 * and attachments of an assembly open in modal windows backed by that same context, and a machine
 * lookup for combo boxes is loaded once and cached.
 */
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.ViewModels.Boms
{
    public class MultiBomAssembliesInnerEditableListViewModel : BaseInnerEditableListViewModel<MultiBomAssemblyModel, MultiBomAssembly>
    {
        private DelegateCommand _openNotesCommand;
        /// <summary>
        /// The parameter is cast with as, so anything that is not a MultiBomAssemblyModel reaches
        /// OpenNotes as null.
        /// </summary>
        public DelegateCommand OpenNotesCommand { get { if (_openNotesCommand == null) _openNotesCommand = new DelegateCommand((param) => OpenNotes(param as MultiBomAssemblyModel)); return _openNotesCommand; } }
        private DelegateCommand _openAttachmentsCommand;
        public DelegateCommand OpenAttachmentsCommand { get { if (_openAttachmentsCommand == null) _openAttachmentsCommand = new DelegateCommand((param) => OpenAttachments(param as MultiBomAssemblyModel)); return _openAttachmentsCommand; } }

        private void OpenAttachments(MultiBomAssemblyModel bomModel)
        {
            AttachmentsViewModel<MultiBomAssembly, MultiBomAssemblyModel> attachmentsViewModel = new AttachmentsViewModel<MultiBomAssembly, MultiBomAssemblyModel>(DbContext.AttachmentTypes, DbContext.Attachments, bomModel);
            AttachmentsWindow attachmentsWindow = new AttachmentsWindow(attachmentsViewModel);

            // The callback saves the shared context. That writes every pending change tracked
            // there, including unsaved assembly edits, not only the attachments.
            WindowsManager.OpenWindowDialog(attachmentsWindow, Window,
                                            App.Resources.GetByKey("Default.Tooltips.Attachments.Text"),
                                            () =>
                                            {
                                                DbContext.SaveChanges();
                                            }
                                           );
        }

        private void OpenNotes(MultiBomAssemblyModel bomModel)
        {
            NotesViewModel<MultiBomAssembly, MultiBomAssemblyModel> notesViewModel = new NotesViewModel<MultiBomAssembly, MultiBomAssemblyModel>(DbContext.NoteUsages, DbContext.Notes, bomModel);
            NotesWindow notesWindow = new NotesWindow(notesViewModel);

            // This follows the same pattern as the attachments dialog: the save in the callback
            // commits all pending changes of the shared context.
            WindowsManager.OpenWindowDialog(notesWindow, Window,
                                            App.Resources.GetByKey("Default.Tooltips.Notes.Text"),
                                            () =>
                                            {
                                                DbContext.SaveChanges();
                                            }
                                           );
        }

        private ObservableCollection<MultiBomAssemblyCollectionItemViewModel> _multiBomComponentCollectionItemViewModels;
        public ObservableCollection<MultiBomAssemblyCollectionItemViewModel> MultiBomComponentCollectionItemViewModels
        {
            get
            {
                // Built once, on first read, from the models then in ModelsList. Add and Delete
                // edit it afterwards.
                if (_multiBomComponentCollectionItemViewModels == null)
                    _multiBomComponentCollectionItemViewModels = new ObservableCollection<MultiBomAssemblyCollectionItemViewModel>(ModelsList.ToList().Select(x => new MultiBomAssemblyCollectionItemViewModel(x, Window, DbContext, FatherModel)));
                return _multiBomComponentCollectionItemViewModels;
            }
        }
        public MultiBomModel FatherModel { get; set; }


        private Dictionary<int, string> _machinesComboItems;
        public Dictionary<int, string> MachinesComboItems
        {
            get
            {
                // Loaded once through a separate MachineModel that is disposed right after, and
                // kept for the life of this view model, so machines added or deleted later do not
                // appear. Each value joins code and description. For example, code M01 and
                // description Lathe give "M01 - Lathe".
                if (_machinesComboItems == null)
                    using (MachineModel machineModel = new MachineModel())
                        _machinesComboItems = machineModel.GetEntities(x => !x.IsDeleted).Select(x => new { x.Id, Value = x.Code + " - " + x.Description }).ToDictionary(x => x.Id, x => x.Value);
                return _machinesComboItems;
            }
        }

        public MultiBomAssembliesInnerEditableListViewModel(MultiBomModel fatherModel, ObservableCollection<MultiBomAssembly> fatherCollection, ErpDatabaseContainer dbContext) : base(fatherCollection, dbContext)
        {
            FatherModel = fatherModel;
        }


        public override Task OnValidationTickElapsed()
        {
            return base.OnValidationTickElapsed();
        }

        public override void Add(object param)
        {
            // The new assembly starts with every property at its default.
            MultiBomAssemblyModel model = new MultiBomAssemblyModel(new MultiBomAssembly { });

            // Reading the item list first builds it from ModelsList if needed; then the new item
            // is appended. The entity joins the parent collection only after that.
            MultiBomComponentCollectionItemViewModels.Add(new MultiBomAssemblyCollectionItemViewModel(model, Window, DbContext, FatherModel));
            FatherCollection.Add(model.Entity);
            // Lets any controls bound to the two commands re-query whether the commands can run.
            OpenNotesCommand.RaiseCanExecuteChanged();
            OpenAttachmentsCommand.RaiseCanExecuteChanged();
        }

        public override void Delete(MultiBomAssemblyModel model)
        {
            // If no item wraps the model, null is passed to Remove, which finds nothing and leaves
            // the list unchanged.
            var multiBomComponentCollectionItemViewModel = MultiBomComponentCollectionItemViewModels.Where(x => x.Model == model).FirstOrDefault();
            MultiBomComponentCollectionItemViewModels.Remove(multiBomComponentCollectionItemViewModel);

            FatherCollection.Remove(model.Entity);
            // Remove marks an assembly already stored for deletion and stops tracking one added
            // since the last save; an untracked one just leaves the collection.
            if (DbContext.Entry(model.Entity).State != System.Data.Entity.EntityState.Detached)
                DbContext.MultiBomAssemblies.Remove(model.Entity);
        }

        public override void Edit(MultiBomAssemblyModel model)
        {
        }

        public override MultiBomAssemblyModel ModelBuilder(MultiBomAssembly entity)
        {
            return new MultiBomAssemblyModel(entity);
        }
    }
}
