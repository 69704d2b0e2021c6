/*
 * Drives an attachment panel for one entity model. The constructor loads the entity's non-deleted
 * attachment rows into the tracked DbSet, and the properties then filter that local cache by the
 * selected attachment type. Types whose EntityName matches the model's are shown from the local
 * set, while other types are shown from the model's inherited attachments. Dialog add, manual add
 * and advise-me all go through _buildAttachmentFromPath, which asks AttachmentModel to build a
 * record and hands it to the model. After each change the view-model re-raises Attachments and
 * AttachmentsCount and pushes the new count to the optional callback.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using ERP.Core.Components;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.ViewModels.Base;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Win32;
using ZetaLongPaths;

namespace ERP.Core.ViewModels
{
    /// <inheritdoc />
    public class AttachmentsViewModel<EntityClass, EntityModel> : BaseViewModel
        where EntityClass : BaseEntity
        where EntityModel : BaseModel<EntityClass, IGenericTable<ITableField>>
    {
        #region Private Members 

        /// <summary>
        /// Backing fields for the commands; each is created on the first read of its property and
        /// reused afterwards.
        /// </summary>
        private DelegateCommand _deleteCommand;
        private DelegateCommand _addCommand;
        private DelegateCommand _manualAddCommand;
        private DelegateCommand _adviseMeCommand;
        private DelegateCommand _openDocumentCommand;
        private AttachmentType _selectedAttachmentType;
        private AttachmentType _selectedLinkedAttachmentType;
        private Attachment _selectedAttachment;
        /// <summary>
        /// Cache filled by the first read of inheritedAttachments; Attachments reads this field
        /// directly when a linked type is selected.
        /// </summary>
        private List<Attachment> _inheritedAttachments;
        private List<AttachmentType> _linkedAttachmentTypes;
        private List<AttachmentType> _attachmentTypes;
        private bool _viewMode;
        /// <summary>
        /// Optional callback that receives the recounted AttachmentsCount after each add or delete;
        /// when null, nothing is notified.
        /// </summary>
        private Action<int> _refreshAttachmentsCount;
        private string _manualAllFilePath;
        /// <summary>
        /// Number of files found by the most recent CanAdviseMe scan, shown to the user as the
        /// count of suggestions.
        /// </summary>
        private int _suggestionsNumber;

        #endregion Private Members

        #region Public Members

        /// <summary>
        /// Delete Attachment
        /// </summary>
        public DelegateCommand DeleteCommand
        {
            get
            {
                // The command parameter is cast with as, so a parameter that is not an Attachment
                // reaches Delete and CanDelete as null.
                if (_deleteCommand == null)
                    _deleteCommand = new DelegateCommand(param => Delete(param as Attachment), param => CanDelete(param as Attachment));
                return _deleteCommand;
            }
        }

        /// <summary>
        /// Add Attachment
        /// </summary>
        public DelegateCommand AddCommand
        {
            get
            {
                if (_addCommand == null)
                    _addCommand = new DelegateCommand(param => Add(), param => CanAdd());
                return _addCommand;
            }
        }

        /// <summary>
        /// Add Attachment Manually
        /// </summary>
        public DelegateCommand ManualAddCommand
        {
            get
            {
                if (_manualAddCommand == null)
                    _manualAddCommand = new DelegateCommand(param => ManualAdd(), param => CanAdd());
                return _manualAddCommand;
            }
        }

        /// <summary>
        /// Add the suggested Attachments
        /// </summary>
        public DelegateCommand AdviseMeCommand
        {
            get
            {
                if (_adviseMeCommand == null)
                    _adviseMeCommand = new DelegateCommand(param => AdviseMe(), param => CanAdviseMe());
                return _adviseMeCommand;
            }
        }

        /// <summary>
        /// Open the attached document
        /// </summary>
        public DelegateCommand OpenDocumentCommand
        {
            get
            {
                // A missing or non-Attachment parameter arrives as null, which CanOpenDocument
                // turns into a disabled command.
                if (_openDocumentCommand == null)
                    _openDocumentCommand = new DelegateCommand(param => OpenDocument(param as Attachment), param => CanOpenDocument(param as Attachment));
                return _openDocumentCommand;
            }
        }

        private EntityModel Model { get; set; }
        private DbSet<Attachment> AttachmentsSet { get; set; }
        private DbSet<AttachmentType> AttachmentTypesSet { get; set; }

        /// <summary>
        /// the Attachment Type to Display
        /// </summary>
        public AttachmentType SelectedAttachmentType
        {
            // With nothing selected, the first entry of AttachmentTypes is chosen and stored, so
            // the panel opens on a type; an empty type list leaves it null.
            get => _selectedAttachmentType ?? (_selectedAttachmentType = AttachmentTypes.FirstOrDefault());

            set
            {
                _selectedAttachmentType = value;
                // Both add commands require a selected type and the advise-me check scans that
                // type's folder, so all three are re-evaluated on every change.
                AddCommand.RaiseCanExecuteChanged();
                ManualAddCommand.RaiseCanExecuteChanged();
                AdviseMeCommand.RaiseCanExecuteChanged();
                NotifyPropertyChanged(nameof(IsLinkedSelectedAttachmentType));
                NotifyPropertyChanged(nameof(SelectedAttachmentType));
                NotifyPropertyChanged(nameof(Attachments));
                // Clearing the selection lets the SelectedAttachment getter pick the last
                // attachment of the newly selected type on its next read.
                SelectedAttachment = null;
            }
        }

        /// <summary>
        /// returns true if attachment belongs to parent entity tied to the dossier 
        /// </summary>
        public bool IsLinkedSelectedAttachmentType => SelectedAttachmentType != null && SelectedAttachmentType.EntityName != Model.EntityName;

        /// <summary>
        /// the Attachment Type to Display
        /// </summary>
        public AttachmentType SelectedLinkedAttachmentType
        {
            get => _selectedLinkedAttachmentType;

            set
            {
                _selectedLinkedAttachmentType = value;
                // A non-null linked type is moved into SelectedAttachmentType and then this setter
                // resets itself to null, so the linked picker acts as a one-shot choice; the
                // nested call with null only raises the notification.
                if (_selectedLinkedAttachmentType != null)
                {
                    SelectedAttachmentType = _selectedLinkedAttachmentType;
                    SelectedLinkedAttachmentType = null;
                }
                NotifyPropertyChanged(nameof(SelectedLinkedAttachmentType));
            }
        }

        /// <summary>
        /// the Attachment to Display
        /// </summary>
        public Attachment SelectedAttachment
        {
            // With no explicit selection, the last attachment of the current list is chosen and
            // cached; an empty list leaves it null.
            get => _selectedAttachment ?? (_selectedAttachment = Attachments.LastOrDefault());

            set
            {
                _selectedAttachment = value;
                OpenDocumentCommand.RaiseCanExecuteChanged();
                NotifyPropertyChanged(nameof(SelectedAttachment));
            }
        }

        /// <summary>
        /// Fetched from the model once and kept for the life of the view-model.
        /// </summary>
        private List<Attachment> inheritedAttachments => _inheritedAttachments ?? (_inheritedAttachments = Model.GetInheritedAttachments());

        /// <summary>
        /// Inherited
        /// </summary>
        public List<AttachmentType> LinkedAttachmentTypes
        {
            get
            {
                if (_linkedAttachmentTypes == null)
                {
                    // Keeps only non-deleted types used by at least one inherited attachment; for
                    // example, inherited attachments of type ids 3, 3 and 7 yield types 3 and 7.
                    // The result is cached on first read.
                    var usages = inheritedAttachments.Select(y => y.AttachmentTypeId).ToList();
                    _linkedAttachmentTypes = AttachmentTypesSet.Where(x => !x.IsDeleted && usages.Contains(x.Id)).ToList();
                }
                
                return _linkedAttachmentTypes;
            }
        }

        /// <summary>
        /// The Attachments to Display
        /// </summary>
        public List<Attachment> Attachments
        {
            get
            {
                if (SelectedAttachmentType != null)
                {
                    // Own-entity types read the local cache filled by the constructor plus
                    // anything added since; an attachment matches when its TableRecordId equals
                    // the entity id or its EntityObject is the same entity instance.
                    if (SelectedAttachmentType.EntityName == Model.EntityName)
                    {
                        return AttachmentsSet.Local.ToList()
                            .Where(x => (x.TableRecordId == Model.Entity.Id || x.EntityObject == Model.Entity)
                                        && x.AttachmentTypeId == SelectedAttachmentType.Id && !x.IsDeleted).ToList();
                    }

                    // Types belonging to another entity are served from the inherited attachments
                    // instead of the local set.
                    return _inheritedAttachments
                        .Where(x => x.AttachmentTypeId == SelectedAttachmentType.Id && !x.IsDeleted).ToList();
                }

                // No selected type yields an empty list rather than null.
                return new List<Attachment>();
            }
        }

        /// <summary>
        /// The Attachment Types to Display
        /// </summary>
        public List<AttachmentType> AttachmentTypes
        {
            // Only non-deleted types declared for this model's EntityName, queried once and cached
            // until the setter replaces the list.
            get => _attachmentTypes ?? (_attachmentTypes = AttachmentTypesSet.Where(x => x.IsDeleted == false && x.EntityName == Model.EntityName).ToList());
            set
            {
                _attachmentTypes = value;
                NotifyPropertyChanged(nameof(AttachmentTypes));
            }
        }

        /// <summary>
        /// Whether the Attachments are shown in view mode
        /// </summary>
        public bool ViewMode
        {
            get => _viewMode;
            set
            {
                _viewMode = value;
                NotifyPropertyChanged(nameof(ViewMode));
            }
        }

        /// <summary>
        /// Attachments Count
        /// </summary>
        public int AttachmentsCount
        {
            get
            {
                // Counts across all of this entity's own attachment types, not only the selected
                // one, with the same entity match as Attachments; inherited attachments are not
                // counted.
                var AttachmentTypesIds = AttachmentTypes.Select(y => y.Id);
                return AttachmentsSet.Local.ToList()
                            .Where(x => (x.TableRecordId == Model.Entity.Id || x.EntityObject == Model.Entity)
                                        && AttachmentTypesIds.Contains(x.AttachmentTypeId) && !x.IsDeleted).Count();
            }
        }

        #endregion Public Members

        #region Constructor

        /// <summary>
        /// Initialisation
        /// </summary>
        public AttachmentsViewModel(DbSet<AttachmentType> attachmentTypesSet, DbSet<Attachment> attachmentsSet, EntityModel model, bool viewMode = false, Action<int> refreshAttachmentsCount = null) : base(true)
        {
            AttachmentTypesSet = attachmentTypesSet;
            AttachmentsSet = attachmentsSet;
            Model = model;
            ViewMode = viewMode;
            // Load pulls the matching rows into AttachmentsSet.Local, which Attachments and
            // AttachmentsCount later query in memory; Model must already be assigned because the
            // filter reads Model.Entity.Id.
            AttachmentsSet.Where(x => x.TableRecordId == Model.Entity.Id && !x.IsDeleted).Load();
            _refreshAttachmentsCount = refreshAttachmentsCount;

        }

        /// <summary>
        /// Initialisation
        /// </summary>
        public AttachmentsViewModel(DbSet<AttachmentType> attachmentTypesSet, DbSet<Attachment> attachmentsSet,
            IncidentModel model, bool viewMode = false, Action<int> refreshAttachmentsCount = null) : base(true)
        {

            AttachmentTypesSet = attachmentTypesSet;
            AttachmentsSet = attachmentsSet;
            // Accepts an IncidentModel and stores it through an as-cast to EntityModel; the
            // remaining setup matches the other constructor.
            Model = model as EntityModel;
            ViewMode = viewMode;

            AttachmentsSet.Where(x => x.TableRecordId == Model.Entity.Id && !x.IsDeleted).Load();
            _refreshAttachmentsCount = refreshAttachmentsCount;
        }

        #endregion Constructor

        #region Command CallBacks

        /// <summary>
        /// Called when deleting document
        /// </summary>
        private void Delete(Attachment attachment)
        {
            // Removal is delegated to the model; the notifications that follow refresh the list,
            // the selection, advise-me availability and the count, and the callback receives the
            // recounted value.
            Model.DeleteAttachment(AttachmentsSet, attachment);
            NotifyPropertyChanged(nameof(Attachments));
            SelectedAttachment = null;
            AdviseMeCommand.RaiseCanExecuteChanged();
            NotifyPropertyChanged(nameof(AttachmentsSet));
            NotifyPropertyChanged(nameof(AttachmentsCount));
            _refreshAttachmentsCount?.Invoke(AttachmentsCount);
        }

        /// <summary>
        /// Called to Know if command can Delete
        /// </summary>
        private bool CanDelete(Attachment attachment)
        {
            return true;
        }

        /// <summary>
        /// Called when adding document
        /// </summary>
        private async void Add()
        {
            // Create OpenFileDialog
            var fileDialog = new OpenFileDialog();

            // Allow multiple selection and start in the attachment type folder
            fileDialog.Multiselect = true;
            // Reads the selected type without a null check; CanAdd keeps the command disabled
            // while no type is selected.
            fileDialog.InitialDirectory = SelectedAttachmentType.AbsoluteBasePath;

            // Display OpenFileDialog by calling ShowDialog method
            var result = fileDialog.ShowDialog(Window);

            // Build an attachment for every selected file
            if (result == true)
            {
                // Files are built one at a time and each is awaited, so a warning dialog for one
                // file is shown before the next file is processed.
                foreach (var filePath in fileDialog.FileNames)
                {
                    await _buildAttachmentFromPath(filePath);

                }
            }

            // These refreshes run whether or not the dialog was confirmed.
            NotifyPropertyChanged(nameof(Attachments));
            AdviseMeCommand.RaiseCanExecuteChanged();
            NotifyPropertyChanged(nameof(AttachmentsSet));
            NotifyPropertyChanged(nameof(AttachmentsCount));
            _refreshAttachmentsCount?.Invoke(AttachmentsCount);
        }

        /// <summary>
        /// document manual file path
        /// </summary>
        public string ManualAllFilePath
        {
            get => _manualAllFilePath;
            set
            {
                _manualAllFilePath = value;
                NotifyPropertyChanged(nameof(ManualAllFilePath));
            }
        }

        /// <summary>
        /// Called when adding document Manually
        /// </summary>
        private async void ManualAdd()
        {
            // An empty path adds nothing but still refreshes. After a build attempt the path is
            // cleared, whether or not an attachment was created.
            if(!string.IsNullOrEmpty(ManualAllFilePath))
            {
                await _buildAttachmentFromPath(ManualAllFilePath, true);
                ManualAllFilePath = string.Empty;
            }
            NotifyPropertyChanged(nameof(Attachments));
            AdviseMeCommand.RaiseCanExecuteChanged();
            NotifyPropertyChanged(nameof(AttachmentsSet));
            NotifyPropertyChanged(nameof(AttachmentsCount));
            _refreshAttachmentsCount?.Invoke(AttachmentsCount);
        }

        /// <summary>
        /// build Attachment from path
        /// </summary>
        private async Task _buildAttachmentFromPath(string path, bool isManualPath = false)
        {
            // A null result from Build leads to the file-exists warning below. The fourth argument
            // is the negated IsLandebex customization check, and the printable flag comes from the
            // selected type's default.
            var attachment = AttachmentModel.Build(path, SelectedAttachmentType.Id,
                        SelectedAttachmentType.AbsoluteBasePath, !CustomizedCode.IsLandebex(), isManualPath, SelectedAttachmentType.DefaultIsPrintable);
            if (attachment != null)
            {
                // On success the model adds the attachment, and clearing the selection makes the
                // getter re-pick the last attachment of the list.
                Model.AddAttachment(AttachmentsSet, attachment);
                NotifyPropertyChanged(nameof(Attachments));
                SelectedAttachment = null;
            }
            else
                await DialogManager.ShowMessageAsync(Window, App.Resources.GetByKey("Default.Messages.Warning.Label"), App.Resources.GetByKey("Default.Messages.FileExists.Label"));
        }

        /// <summary>
        /// Called to Know if command can add document
        /// </summary>
        private bool CanAdd()
        {
            return SelectedAttachmentType != null;
        }

        private bool CanOpenDocument(Attachment attachment)
        {
            // No attachment disables opening. .html attachments are enabled without a file check;
            // any other attachment is enabled only when a file exists at the full path built by
            // AttachmentModel.
            if (attachment == null)
                return false;
            if(attachment.Extension == ".html")
                return true;
            return ZlpIOHelper.FileExists(AttachmentModel.GetFullPath(attachment));
        }

        private void OpenDocument(Attachment attachment)
        {
            try
            {
                // For .html the stored FileName itself is handed to Process.Start, not a resolved
                // path; other attachments start from their full path, which opens them with their
                // associated program.
                if (attachment.Extension == ".html")
                {
                    System.Diagnostics.Process.Start(attachment.FileName);
                    return;
                }

                System.Diagnostics.Process.Start(AttachmentModel.GetFullPath(attachment));

            }
            catch (Exception)
            {

            }
        }

        public int SuggestionsNumber
        {
            get => _suggestionsNumber;
            set
            {
                _suggestionsNumber = value;
                NotifyPropertyChanged(nameof(SuggestionsNumber));
            }
        }

        private bool CanAdviseMe()
        {
            // The setting and customization checks return before SuggestionsNumber is reset, so
            // while either disables the feature the previous number is kept.
            var isAdviseMeEnabled = AppSettings.GetValue<bool>("Attachments.IsAdviseMeEnabled");
            if (!isAdviseMeEnabled)
                return false;

            // we decided to not show this service in Maghreb
            if(CustomizedCode.IsMaghreb()) return false;

            // Reset here so every later false return leaves zero suggestions.
            SuggestionsNumber = 0;

            if (SelectedAttachmentType == null)
                return false;

            if (!ZlpIOHelper.DirectoryExists(SelectedAttachmentType.AbsoluteBasePath))
                return false;

            // The model supplies a file-name fragment; a null or empty fragment means there is
            // nothing to suggest.
            var fileName = Model.GetAttachmentFileNameAdvise();
            if (string.IsNullOrEmpty(fileName))
                return false;

            // A suggestion is any file under the type's folder, at any depth, whose full path
            // contains the fragment and is not already the full path of a displayed attachment.
            // For example, with fragment A12 and files A12.pdf and A12-2.pdf, one of them already
            // attached, SuggestionsNumber becomes 1.
            var currentPaths = Attachments.Select(x => AttachmentModel.GetFullPath(x)).ToList();
            var list = ZlpIOHelper.GetFiles(SelectedAttachmentType.AbsoluteBasePath, System.IO.SearchOption.AllDirectories)
                                                 .Where(x => x.FullName.Contains(fileName))
                                                 .Where(x => !currentPaths.Contains(x.FullName))
                                                 .ToList();
            if (!list.Any())
                return false;

            SuggestionsNumber = list.Count();
            return true;
        }

        private async Task AdviseMe()
        {

            // Repeats the CanAdviseMe search at click time, then builds each file through the same
            // path as a dialog add, so a file that Build rejects produces the warning.
            var fileName = Model.GetAttachmentFileNameAdvise();

            var currentPaths = Attachments.Select(x => AttachmentModel.GetFullPath(x)).ToList();
            var files = ZlpIOHelper.GetFiles(SelectedAttachmentType.AbsoluteBasePath, System.IO.SearchOption.AllDirectories)
                                                 .Where(x => x.FullName.Contains(fileName))
                                                 .Where(x => !currentPaths.Contains(x.FullName))
                                                 .ToList();

            foreach (var file in files)
            {
                await _buildAttachmentFromPath(file.FullName);   
            }
            
            // Re-evaluating the command reruns the scan and recounts the remaining suggestions.
            AdviseMeCommand.RaiseCanExecuteChanged();
        }

        #endregion
    }
}
