using ERP.Core.ViewModels.Base;
using ERP.Core.Exceptions;
using ERP.Core.Interfaces.ViewModels.Commands;
using ERP.Core.Interfaces.ViewModels.Lists;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.ViewModels.AdditionalFields;
using ERP.Database;
using ERP.Domain.Components.Exporter;
using ERP.Domain.Components.Exporter.FormatExporter;
using ERP.Domain.Components.Paginator;
using ERP.Domain.Interfaces.Queries;
using ERP.Domain.Interfaces.Sorter;
using Infralution.Localization.Wpf;
using System;
using System.Linq.Expressions;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace ERP.Core.ViewModels
{
	/// <summary>
	/// Shared base for read-only record screens. Exactly one of the four Source* list properties is
	/// set, depending on which constructor ran; the others stay null.
	/// </summary>
	public abstract class BaseViewViewModel<EntityModel, Entity> : BaseViewModel, IViewViewModel<EntityModel, Entity>
		where EntityModel : ERP.Domain.BaseModel<Entity, IGenericTable<ITableField>>
		where Entity : BaseEntity
	{
		#region Public properties

		/// <summary>
		/// Window Actions Custom Control.
		/// </summary>
		public override UserControl WindowActions
		{
			get
			{
				// A default WindowActions control is created only when no subclass or caller has
				// assigned one.
				if (_windowActions == null)
				{
					_windowActions = new WindowActions();
				}
				return _windowActions;
			}

			set
			{
				_windowActions = value;
				NotifyPropertyChanged(nameof(WindowActions));
			}
		}

		/// <summary>
		/// Close Command.
		/// </summary>
		public DelegateCommand CloseCommand
		{
			get
			{
				if (_closeCommand == null)
				{
					// The command is created once and reused, so the bound button keeps the same
					// instance.
					_closeCommand = new DelegateCommand((param) => CloseCommandAction(), (param) => CanClose());
				}
				return _closeCommand;
			}
		}

		/// <summary>
		/// Open Notes Command.
		/// </summary>
		public DelegateCommand OpenNotesCommand
		{
			get
			{
				if (_openNotesCommand == null)
				{
					_openNotesCommand = new DelegateCommand((param) => OpenNotesCommandAction(), (param) => CanOpenNotes());
				}
				return _openNotesCommand;
			}
		}

		/// <summary>
		/// Open Additional Fields Command.
		/// </summary>
		public DelegateCommand OpenAdditionalFieldsCommand
		{
			get
			{
				if (_openAdditionalFieldsCommand == null)
				{
					// Unlike the other commands, this one passes the command parameter through to
					// OpenAdditionalFields.
					_openAdditionalFieldsCommand = new DelegateCommand((param) => OpenAdditionalFieldsCommandAction(param), (param) => CanOpenAdditionalFields());
				}
				return _openAdditionalFieldsCommand;
			}
		}
		/// <summary>
		/// Open Attachments Command.
		/// </summary>
		public DelegateCommand OpenAttachmentsCommand
		{
			get
			{
				if (_openAttachmentsCommand == null)
				{
					_openAttachmentsCommand = new DelegateCommand((param) => OpenAttachmentsCommandAction(), (param) => CanOpenAttachments());
				}
				return _openAttachmentsCommand;
			}
		}

		/// <summary>
		/// Export Command.
		/// </summary>
		public DelegateCommand ExportCommand
		{
			get
			{
				if (_exportCommand == null)
				{
					_exportCommand = new DelegateCommand((param) => Export(), (param) => CanExport());
				}
				return _exportCommand;
			}
		}

		/// <summary>
		/// Send Command.
		/// </summary>
		public DelegateCommand SendCommand
		{
			get
			{
				if (_sendCommand == null)
				{
					_sendCommand = new DelegateCommand((param) => Send(), (param) => CanSend());
				}
				return _sendCommand;
			}
		}

		/// <summary>
		/// Editable List View Model.
		/// </summary>
		public BaseInnerEditableListViewModel<EntityModel, Entity> SourceInnerEditableListViewModel { get; set; }

		/// <summary>
		/// Editable List View Model.
		/// </summary>
		public IEditableListViewModel<EntityModel, Entity> SourceEditableListViewModel { get; set; }

		/// <summary>
		/// View List View Model.
		/// </summary>
		public ERP.Core.Interfaces.ViewModels.Lists.IViewListViewModel<EntityModel, Entity> SourceViewListViewModel { get; set; }

		/// <summary>
		/// List View Model.
		/// </summary>
		public IListViewModel<EntityModel, Entity> SourceListViewModel { get; set; }

		/// <summary>
		/// Entity which are being viewed.
		/// </summary>
		public EntityModel Model { get; set; }

		/// <summary>
		/// Determines if the export function is available based on the page you're in.
		/// </summary>
		public bool IsExportEnabled { get; set; }

		/// <summary>
		/// Determines if the send function is available based on the page you're in.
		/// </summary>
		public bool IsSendEnabled { get; set; }
		#endregion

		#region Protected properties

		/// <summary>
		/// Flag to determine if the Entity can be duplicated.
		/// </summary>
		protected bool canDuplicate;
		#endregion

		#region Constructors

		/// <summary>
		/// Constructor for internal ILI.
		/// </summary>
		/// <param name="innerEditableListViewModel"></param>
		/// <param name="model"></param>
		public BaseViewViewModel(BaseInnerEditableListViewModel<EntityModel, Entity> innerEditableListViewModel, EntityModel model) : base(true)
		{
			// Every constructor sets the functionality name to "View" and stores the model; they
			// differ only in which source list is kept.
			ApplicationFunctionalityString = "View";

			SourceInnerEditableListViewModel = innerEditableListViewModel;

			Model = model;
		}

		/// <summary>
		/// Constructor for EL.
		/// </summary>
		/// <param name="editableListViewModel"></param>
		/// <param name="model"></param>
		public BaseViewViewModel(IEditableListViewModel<EntityModel, Entity> editableListViewModel, EntityModel model) : base(true)
		{
			ApplicationFunctionalityString = "View";

			SourceEditableListViewModel = editableListViewModel;

			Model = model;
		}

		/// <summary>
		/// Constructor for VL.
		/// </summary>
		/// <param name="viewListViewModel"></param>
		/// <param name="model"></param>
		public BaseViewViewModel(ERP.Core.Interfaces.ViewModels.Lists.IViewListViewModel<EntityModel, Entity> viewListViewModel, EntityModel model) : base(true)
		{
			ApplicationFunctionalityString = "View";

			SourceViewListViewModel = viewListViewModel;

			Model = model;
		}

		/// <summary>
		/// Constructor for L.
		/// </summary>
		/// <param name="listViewModel"></param>
		/// <param name="model"></param>
		public BaseViewViewModel(IListViewModel<EntityModel, Entity> listViewModel, EntityModel model) : base(true)
		{
			ApplicationFunctionalityString = "View";

			SourceListViewModel = listViewModel;

			Model = model;
		}

		#endregion

		#region Close

		/// <summary>
		/// View and ViewModel can be closed. By default, returns true.
		/// </summary>
		/// <returns></returns>
		public virtual bool CanClose()
		{
			return true;
		}

		/// <summary>
		/// Control when the ViewModel is closed.
		/// </summary>
		public void CloseCommandAction()
		{
			// If BeforeClose returns false the window stays open and AfterClose is not called.
			if (!BeforeClose())
			{
				return;
			}

			Close();

			AfterClose();
		}

		/// <summary>
		/// Implements the logic before closing the window.
		/// </summary>
		/// <returns></returns>
		public virtual bool BeforeClose()
		{
			return true;
		}

		/// <summary>
		/// Close logic that closes the ViewModel.
		/// </summary>
		public virtual void Close()
		{
			CloseDialog();
		}

		/// <summary>
		/// Implements the logic after closing the window.
		/// </summary>
		public virtual void AfterClose()
		{
		}

		#endregion

		#region Additional Fields

		/// <summary>
		/// Checks if the open additional fields function is available based on the page you're in.
		/// </summary>
		/// <returns></returns>
		public virtual bool CanOpenAdditionalFields()
		{
			// Model must be set before the command state is evaluated; a null Model throws here.
			return Model.AreAdditionalFieldsSupported;
		}

		/// <summary>
		/// Implements the logic when the additional fields button is clicked.
		/// </summary>
		public virtual void OpenAdditionalFieldsCommandAction(object param)
		{
			// If the pre-check refuses, neither the window nor the after-step runs.
			if (!BeforeOpenAdditionalFields())
			{
				return;
			}

			OpenAdditionalFields(param);

			AfterOpenAdditionalFields();
		}

		/// <summary>
		/// Implements the logic prior to OpenAdditionalFields call.
		/// </summary>
		public bool BeforeOpenAdditionalFields()
		{
			return true;
		}

		/// <summary>
		/// Open Additional Fields Window.
		/// </summary>
		public virtual void OpenAdditionalFields(object param)
		{
			// Opens the additional fields for the current Model using the shared DbContext sets.
			AdditionalFieldsViewModel<Entity, EntityModel> additionalFieldsViewModel = new AdditionalFieldsViewModel<Entity, EntityModel>(DbContext.AdditionalFieldDefinitions, DbContext.AdditionalFields, Model, false, null, false);
			AdditionalFieldsWindow additionalFieldsWindow = new AdditionalFieldsWindow(additionalFieldsViewModel);
			// Opens as a dialog owned by this Window, with a localized title.
			WindowsManager.OpenWindowDialog(additionalFieldsWindow, Window, ERP.Core.Properties.Resources.AdditionalFields_InlineEditableList_Title_Label);
		}

		/// <summary>
		/// Implements the logic after OpenAdditionalFields call.
		/// </summary>
		public void AfterOpenAdditionalFields()
		{
		}

		#endregion

		#region Attachments

		/// <summary>
		/// Checks if the open attachments function is available based on the page you're in.
		/// </summary>
		/// <returns></returns>
		public bool CanOpenAttachments()
		{
			// Not virtual, unlike the notes and additional-field checks, so subclasses cannot
			// change when attachments are available.
			return Model.AreAttachmentsSupported;
		}

		/// <summary>
		/// Implements the logic when the attachments button is clicked.
		/// </summary>
		public void OpenAttachmentsCommandAction()
		{
			if (!BeforeOpenAttachments())
			{
				return;
			}

			OpenAttachments();

			AfterOpenAttachments();
		}

		/// <summary>
		/// Implements the logic prior to OpenAttachments call.
		/// </summary>
		public bool BeforeOpenAttachments()
		{
			return true;
		}

		/// <summary>
		/// Open Attachments Window.
		/// </summary>
		public void OpenAttachments()
		{
			// Opens the attachments of the current Model, with the attachment types from the
			// shared context.
			AttachmentsViewModel<Entity, EntityModel> attachmentsViewModel = new AttachmentsViewModel<Entity, EntityModel>(DbContext.AttachmentTypes, DbContext.Attachments, Model, false, null);
			AttachmentsWindow attachmentsWindow = new AttachmentsWindow(attachmentsViewModel);
			WindowsManager.OpenWindowDialog(attachmentsWindow, Window, App.Resources.GetByKey("Default.Tooltips.Attachments.Text"));
		}

		/// <summary>
		/// Implements the logic after OpenAttachments call.
		/// </summary>
		public void AfterOpenAttachments()
		{
		}
		#endregion

		#region Notes

		/// <summary>
		/// Checks if the open notes function is available based on the page you're in.
		/// </summary>
		/// <returns></returns>
		public virtual bool CanOpenNotes()
		{
			return Model.AreNotesSupported;
		}

		/// <summary>
		/// Implements the logic when the notes button is clicked.
		/// </summary>
		public void OpenNotesCommandAction()
		{
			if (!BeforeOpenNotes())
			{
				return;
			}

			OpenNotes();

			AfterOpenNotes();
		}

		/// <summary>
		/// Implements the logic prior to OpenNotes call.
		/// </summary>
		public bool BeforeOpenNotes()
		{
			return true;
		}

		/// <summary>
		/// Open Notes Window.
		/// </summary>
		public void OpenNotes()
		{
			// Unlike the attachments and additional-field windows, the notes window is created
			// with true as its fourth argument.
			NotesViewModel<Entity, EntityModel> notesViewModel = new NotesViewModel<Entity, EntityModel>(DbContext.NoteUsages, DbContext.Notes, Model, true, null);
			NotesWindow notesWindow = new NotesWindow(notesViewModel);
			WindowsManager.OpenWindowDialog(notesWindow, Window, App.Resources.GetByKey("Default.Tooltips.Notes.Text"));
		}

		/// <summary>
		/// Implements the logic after OpenNotes call.
		/// </summary>
		public void AfterOpenNotes()
		{
		}

		#endregion

		#region Export to Pdf

		/// <summary>
		/// Checks if the export function is available based on the page you're in.
		/// </summary>
		/// <returns></returns>
		public virtual bool CanExport()
		{
			// Export is disabled unless the owning page sets IsExportEnabled.
			return IsExportEnabled;
		}

		/// <summary>
		/// Builds and opens the desired file format.
		/// </summary>
		public virtual async Task Export()
		{
			try
			{
				// The current Model is the data source, and the entity type name is passed to
				// Exporter.Export as the export name.
				PdfExporter<Entity> pdfExporter = new PdfExporter<Entity>();
				pdfExporter.DataSource = Model;

				// Any exception from building or opening the PDF is caught here and goes no
				// further, so the user gets no error from this method.
				ERP.Domain.Components.Exporter.Exporter.Export(pdfExporter, typeof(Entity).Name);
			}
			catch (Exception e)
			{
			}
		}

		#endregion

		#region Send by email

		/// <summary>
		/// Checks if the send function is available based on the page you're in.
		/// </summary>
		/// <returns></returns>
		public bool CanSend()
		{
			// Send is disabled unless the owning page sets IsSendEnabled.
			return IsSendEnabled;
		}

		/// <summary>
		/// Sends the current entity by email.
		/// </summary>
		public virtual void Send()
		{
		}

		#endregion

		#region Attributes

		/// <summary>
		/// WindowActions CustomControl.
		/// </summary>
		private UserControl _windowActions;

		/// <summary>
		/// Close Command.
		/// </summary>
		private DelegateCommand _closeCommand;

		/// <summary>
		/// Open Notes Command.
		/// </summary>
		private DelegateCommand _openNotesCommand;

		/// <summary>
		/// Open Additional Fields Command.
		/// </summary>
		private DelegateCommand _openAdditionalFieldsCommand;

		/// <summary>
		/// Open Attachments Command.
		/// </summary>
		private DelegateCommand _openAttachmentsCommand;

		/// <summary>
		/// Export Command.
		/// </summary>
		private DelegateCommand _exportCommand;

		/// <summary>
		/// Send Command.
		/// </summary>
		private DelegateCommand _sendCommand;
		#endregion
	}
}
