/*
 * Edits the rows of one multi-BOM assembly. Each row entity sits in the assembly's collection and
 * is shown through an item view model that is given both the multi-BOM model and the assembly
 * model. Add and Delete keep the item list, the parent collection and the shared database context
 * in step. Notes and attachments open in modal windows over that context and save all of its
 * pending changes when the dialog callback runs.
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
    public class MultiBomAssemblyRowsInnerEditableListViewModel : BaseInnerEditableListViewModel<MultiBomAssemblyRowModel, MultiBomAssemblyRow>
    {
        private DelegateCommand _openNotesCommand;
        /// <summary>
        /// The parameter is cast with as to BomModel, so the notes are those of a BOM, and any
        /// other parameter type reaches OpenNotes as null.
        /// </summary>
        public DelegateCommand OpenNotesCommand { get { if (_openNotesCommand == null) _openNotesCommand = new DelegateCommand((param) => OpenNotes(param as BomModel)); return _openNotesCommand; } }
        private DelegateCommand _openAttachmentsCommand;
        public DelegateCommand OpenAttachmentsCommand { get { if (_openAttachmentsCommand == null) _openAttachmentsCommand = new DelegateCommand((param) => OpenAttachments(param as BomModel)); return _openAttachmentsCommand; } }

        private void OpenAttachments(BomModel bomModel)
        {
            // Attachments are looked up for the given BOM model, using the attachment types and
            // attachments of the shared context.
            AttachmentsViewModel<Bom, BomModel> attachmentsViewModel = new AttachmentsViewModel<Bom, BomModel>(DbContext.AttachmentTypes, DbContext.Attachments, bomModel);
            AttachmentsWindow attachmentsWindow = new AttachmentsWindow(attachmentsViewModel);

            WindowsManager.OpenWindowDialog(attachmentsWindow, Window,
                                            App.Resources.GetByKey("Default.Tooltips.Attachments.Text"),
                                            () =>
                                            {
                                                // SaveChanges commits everything the shared context
                                                // tracks, including row edits not yet saved.
                                                DbContext.SaveChanges();
                                            }
                                           );
        }

        private void OpenNotes(BomModel bomModel)
        {
            NotesViewModel<Bom, BomModel> notesViewModel = new NotesViewModel<Bom, BomModel>(DbContext.NoteUsages, DbContext.Notes, bomModel);
            NotesWindow notesWindow = new NotesWindow(notesViewModel);

            WindowsManager.OpenWindowDialog(notesWindow, Window,
                                            App.Resources.GetByKey("Default.Tooltips.Notes.Text"),
                                            () =>
                                            {
                                                DbContext.SaveChanges();
                                            }
                                           );
        }

        private ObservableCollection<MultiBomAssemblyRowCollectionItemViewModel> _multiBomAssemblyRowCollectionItemViewModels;
        public ObservableCollection<MultiBomAssemblyRowCollectionItemViewModel> MultiBomAssemblyRowCollectionItemViewModels
        {
            get
            {
                // Built once, on first read, from the models then in ModelsList. Each item
                // receives both the multi-BOM model and the assembly model.
                if (_multiBomAssemblyRowCollectionItemViewModels == null)
                    _multiBomAssemblyRowCollectionItemViewModels = new ObservableCollection<MultiBomAssemblyRowCollectionItemViewModel>(ModelsList.ToList().Select(x => new MultiBomAssemblyRowCollectionItemViewModel(x, Window, DbContext, MultiBomModel, FatherModel)));
                return _multiBomAssemblyRowCollectionItemViewModels;
            }
        }
        /// <summary>
        /// FatherModel is the assembly passed in together with the rows' parent collection.
        /// MultiBomModel is the multi-BOM passed alongside it.
        /// </summary>
        public MultiBomAssemblyModel FatherModel { get; set; }
        public MultiBomModel MultiBomModel { get; set; }

        public MultiBomAssemblyRowsInnerEditableListViewModel(MultiBomModel multiBomModel, MultiBomAssemblyModel fatherModel, ObservableCollection<MultiBomAssemblyRow> fatherCollection, ErpDatabaseContainer dbContext) : base(fatherCollection, dbContext)
        {
            FatherModel = fatherModel;
            MultiBomModel = multiBomModel;
        }

        public override Task OnValidationTickElapsed()
        {
            return base.OnValidationTickElapsed();
        }

        public override void Add(object param)
        {
            // New rows start with a ratio of 1.0 and every other property at its default.
            MultiBomAssemblyRowModel model = new MultiBomAssemblyRowModel(new MultiBomAssemblyRow { Ratio = 1.0M });

            // The item is appended before the entity joins the parent collection. Reading the list
            // first builds it from ModelsList if it was never read.
            MultiBomAssemblyRowCollectionItemViewModels.Add(new MultiBomAssemblyRowCollectionItemViewModel(model, Window, DbContext, MultiBomModel, FatherModel));
            FatherCollection.Add(model.Entity);
            // Lets controls bound to the two commands re-query whether the commands can run.
            OpenNotesCommand.RaiseCanExecuteChanged();
            OpenAttachmentsCommand.RaiseCanExecuteChanged();
        }

        public override void Delete(MultiBomAssemblyRowModel model)
        {
            // FirstOrDefault yields null when no item wraps the model, and Remove with null then
            // leaves the list unchanged.
            var multiBomComponentCollectionItemViewModel = MultiBomAssemblyRowCollectionItemViewModels.Where(x => x.Model == model).FirstOrDefault();
            MultiBomAssemblyRowCollectionItemViewModels.Remove(multiBomComponentCollectionItemViewModel);

            FatherCollection.Remove(model.Entity);
            // Remove marks a stored row for deletion and stops tracking one added since the last
            // save; an untracked row just leaves the collection.
            if (DbContext.Entry(model.Entity).State != System.Data.Entity.EntityState.Detached)
                DbContext.MultiBomAssemblyRows.Remove(model.Entity);
        }

        public override void Edit(MultiBomAssemblyRowModel model)
        {
        }

        public override MultiBomAssemblyRowModel ModelBuilder(MultiBomAssemblyRow entity)
        {
            return new MultiBomAssemblyRowModel(entity);
        }
    }
}
