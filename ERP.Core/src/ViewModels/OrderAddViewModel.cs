namespace ERP.Core.ViewModels
{
	using System;
	using System.Collections.Generic;
	using System.Data.Entity;
	using System.Diagnostics;
	using System.Linq;
	using System.Security.Cryptography;
	using System.Threading.Tasks;
	using System.Windows;
	using System.Windows.Input;
	using ERP.Core.Exceptions;
	using ERP.Core.Interfaces;
	using ERP.Core.Interfaces.ViewModels.Lists;
	using ERP.Core.Models;
	using ERP.Core.UserControls.ApplicationFunctionalities;
	using ERP.Core.UserControls.Emails;
	using ERP.Core.UserControls.AdditionalFields;
	using ERP.Core.UserControls.Orders.Add.Sales.SalesOrderRows.Good;
	using ERP.Core.ViewModels.SalesOrderRows;
	using ERP.Database;
	using ERP.Domain;
	using ERP.Domain.Commands;
	using ERP.Domain.Components.Exporter;
	using ERP.Domain.Components.Exporter.FormatExporter;
	using MahApps.Metro.Controls.Dialogs;
	using MaterialDesignThemes.Wpf;

	/// <summary>
	/// Represents the data context used by the user control that is used to add an order.
	/// </summary>
	public class OrderAddViewModel : BaseAddViewModel<OrderModel, Order>
	{
		private DelegateCommand _deleteCommand;

		private ICommand _addRowCommand;

		private ICommand _deleteRowCommand;

		private ICommand _rowOpenAdditionalFieldsCommand;

		private ICommand _openSalesConditionsCommand;

		private ICommand _openChargesCommand;

		private ICommand _openDeliveriesCommand;

		private ICommand _rowOpenEstimateCommand;

		private ICommand _addMachineCommand;

		private ICommand _deleteProductionCycleMachineCommand;

		private ICommand _editRowRoutingCommand;

		private ICommand _activateRowRoutingCommand;

		private DelegateCommand _saveAndNewCommand;

		private DelegateCommand _saveAndCloneCommand;

		private DelegateCommand _saveAndCloseCommand;

		private RelayCommand _exportCommand;

		private ICommand _lockCommand;

		private ICommand _innerDialogsCloseCommand;

		private bool? _productionOrderRowsNotesAreSupported = null;

		private bool? _salesOrderRowsNotesAreSupported = null;

		/// <summary>
		/// Gets the delete command for the current view model.
		/// </summary>
		public DelegateCommand DeleteCommand
		{
			get
			{
				if (this._deleteCommand == null)
				{
					this._deleteCommand = new DelegateCommand((param) => this.Delete(), (param) => this.CanDelete());
				}

				return this._deleteCommand;
			}
		}

		/// <summary>
		/// Gets the add row command for the current view model.
		/// </summary>
		public ICommand AddRowCommand
		{
			get
			{
				if (this._addRowCommand == null)
				{
					this._addRowCommand = new RelayCommand((param) => this.AddRow(param), (param) => this.CanAddRow(param));
				}

				return this._addRowCommand;
			}
		}

		/// <summary>
		/// Gets the delete row command for the current view model.
		/// </summary>
		public ICommand DeleteRowCommand
		{
			get
			{
				if (this._deleteRowCommand == null)
				{
					this._deleteRowCommand = new RelayCommand((param) => this.DeleteRow(param), (param) => this.CanDeleteRow(param));
				}

				return this._deleteRowCommand;
			}
		}

		/// <summary>
		/// Gets the row open additional fields command for the current view model.
		/// </summary>
		public ICommand RowOpenAdditionalFieldsCommand
		{
			get
			{
				if (this._rowOpenAdditionalFieldsCommand == null)
				{
					this._rowOpenAdditionalFieldsCommand = new RelayCommand((param) => this.RowOpenAdditionalFields(param), (param) => this.CanRowOpenAdditionalFields(param));
				}

				return this._rowOpenAdditionalFieldsCommand;
			}
		}

		/// <summary>
		/// Gets the open sales conditions command for the current view model.
		/// </summary>
		public ICommand OpenSalesConditionsCommand
		{
			get
			{
				if (this._openSalesConditionsCommand == null)
				{
					this._openSalesConditionsCommand = new RelayCommand((param) => this.OpenSalesConditions(param), (param) => this.CanOpenSalesConditions(param));
				}

				return this._openSalesConditionsCommand;
			}
		}

		/// <summary>
		/// Gets the open charges command for the current view model.
		/// </summary>
		public ICommand OpenChargesCommand
		{
			get
			{
				if (this._openChargesCommand == null)
				{
					this._openChargesCommand = new RelayCommand((param) => this.OpenCharges(param), (param) => this.CanOpenCharges(param));
				}

				return this._openChargesCommand;
			}
		}

		/// <summary>
		/// Gets the open deliveries command for the current view model.
		/// </summary>
		public ICommand OpenDeliveriesCommand
		{
			get
			{
				if (this._openDeliveriesCommand == null)
				{
					this._openDeliveriesCommand = new RelayCommand((param) => this.OpenDeliveries(param), (param) => this.CanOpenDeliveries(param));
				}

				return this._openDeliveriesCommand;
			}
		}

		/// <summary>
		/// Gets the row open estimate command for the current view model.
		/// </summary>
		public ICommand RowOpenEstimateCommand
		{
			get
			{
				if (this._rowOpenEstimateCommand == null)
				{
					this._rowOpenEstimateCommand = new RelayCommand((param) => this.RowOpenEstimate(param), (param) => this.RowCanOpenEstimate(param));
				}

				return this._rowOpenEstimateCommand;
			}
		}

		/// <summary>
		/// Gets the add production cycle machine command for the current view model.
		/// </summary>
		public ICommand AddProductionCycleMachineCommand
		{
			get
			{
				if (this._addMachineCommand == null)
				{
					this._addMachineCommand = new RelayCommand((param) => this.AddProductionCycleMachine(), (param) => this.CanAddProductionCycleMachine());
				}

				return this._addMachineCommand;
			}
		}

		/// <summary>
		/// Gets the delete production cycle machine command for the current view model.
		/// </summary>
		public ICommand DeleteProductionCycleMachineCommand
		{
			get
			{
				if (this._deleteProductionCycleMachineCommand == null)
				{
					this._deleteProductionCycleMachineCommand = new RelayCommand((param) => this.DeleteProductionCycleMachine(param), (param) => this.CanDeleteProductionCycleMachine(param));
				}

				return this._deleteProductionCycleMachineCommand;
			}
		}

		/// <summary>
		/// Gets the edit row routing command for the current view model.
		/// </summary>
		public ICommand EditRowRoutingCommand
		{
			get
			{
				if (this._editRowRoutingCommand == null)
				{
					this._editRowRoutingCommand = new RelayCommand((param) => this.EditRowRouting(param), (param) => this.CanEditRowRouting(param));
				}

				return this._editRowRoutingCommand;
			}
		}

		/// <summary>
		/// Gets the activate row routing command for the current view model.
		/// </summary>
		public ICommand ActivateRowRoutingCommand
		{
			get
			{
				if (this._activateRowRoutingCommand == null)
				{
					this._activateRowRoutingCommand = new RelayCommand((param) => this.ActivateRowRouting(param), (param) => this.CanActivateRowRouting(param));
				}

				return this._activateRowRoutingCommand;
			}
		}

		/// <summary>
		/// Gets the save and new command for the current view model.
		/// </summary>
		public DelegateCommand SaveAndNewCommand
		{
			get
			{
				if (this._saveAndNewCommand == null)
				{
					this._saveAndNewCommand = new DelegateCommand((param) => this.SaveAndNew(param), (param) => this.CanSaveAndNew(param));
				}

				return this._saveAndNewCommand;
			}
		}

		/// <summary>
		/// Gets the save and clone command for the current view model.
		/// </summary>
		public DelegateCommand SaveAndCloneCommand
		{
			get
			{
				if (this._saveAndCloneCommand == null)
				{
					this._saveAndCloneCommand = new DelegateCommand((param) => this.SaveAndClone(param), (param) => this.CanSaveAndClone(param));
				}

				return this._saveAndCloneCommand;
			}
		}

		/// <summary>
		/// Gets the save and close command for the current view model.
		/// </summary>
		public DelegateCommand SaveAndCloseCommand
		{
			get
			{
				if (this._saveAndCloseCommand == null)
				{
					this._saveAndCloseCommand = new DelegateCommand((param) => this.SaveAndClose(param), (param) => this.CanSaveAndClose(param));
				}

				return this._saveAndCloseCommand;
			}
		}

		/// <summary>
		/// Gets the export command for the current view model.
		/// </summary>
		public RelayCommand ExportCommand
		{
			get
			{
				if (this._exportCommand == null)
				{
					this._exportCommand = new RelayCommand(async param => await this.Export(param as string), param => this.CanExport(param as string));
				}

				return this._exportCommand;
			}
		}

		/// <summary>
		/// Gets the lock command for the current view model.
		/// </summary>
		public ICommand LockCommand
		{
			get
			{
				if (this._lockCommand == null)
				{
					this._lockCommand = new RelayCommand((param) => this.Lock(param), (param) => this.CanLock(param));
				}

				return this._lockCommand;
			}
		}

		/// <summary>
		/// Gets the inner dialogs close command for the current view model.
		/// </summary>
		public ICommand InnerDialogsCloseCommand
		{
			get
			{
				if (this._innerDialogsCloseCommand == null)
				{
					this._innerDialogsCloseCommand = new RelayCommand((param) => this.InnerDialogsClose(param), (param) => this.CanInnerDialogsClose(param));
				}

				return this._innerDialogsCloseCommand;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this entity model can be edited. This is always false for this type of add view model.
		/// </summary>
		public bool? CanEdit
		{
			get
			{
				return false;
			}

			set
			{
				this.NotifyPropertyChanged("CanEdit");
			}
		}

		/// <summary>
		/// Gets or sets initial job numbers.
		/// </summary>
		public Dictionary<int, int[]> InitialJobNumbers { get; set; } = null;

		/// <summary>
		/// Initializes a new instance of the OrderAddViewModel class.
		/// </summary>
		/// <param name="editableListViewModel">The source editable list view model.</param>
		/// <param name="entityModel">The entity model.</param>
		public OrderAddViewModel(IEditableListViewModel<OrderModel, Order> editableListViewModel, OrderModel entityModel)
			: base(editableListViewModel, entityModel)
		{
			if (this.Model.Entity == null)
			{
				this.Model.Entity = new Order();
			}

			if (this.Model.Entity.IsNew)
			{
				// lets set it to the folding dropdown
				this.Model.Entity.TypeId = OrderModel.FoldingCartonBoxesOrderId;
			}
		}

		/// <summary>
		/// Should be called when the validation timer elapses. Provides an opportunity
		/// to run things that are only appropriate for this type of validation timer.
		/// </summary>
		/// <returns>An awaitable <see cref="Task"/>.</returns>
		public override Task OnValidationTickElapsed()
		{
			this.SaveAndCloneCommand.RaiseCanExecuteChanged();
			this.SaveAndCloseCommand.RaiseCanExecuteChanged();
			this.SaveAndNewCommand.RaiseCanExecuteChanged();

			return base.OnValidationTickElapsed();
		}

		/// <summary>
		/// Checks if the add row command can perform its function.
		/// </summary>
		/// <param name="param">The command parameter. Expected to be ProductionOrderModel or SalesOrderRowModel.</param>
		/// <returns>A boolean indicating whether the add row command can perform its function.</returns>
		public bool CanAddRow(object param)
		{
			return true;
		}

		/// <summary>
		/// Add row command.
		/// </summary>
		/// <param name="param">The command parameter. Expected to be ProductionOrderModel or SalesOrderRowModel.</param>
		public void AddRow(object param)
		{
		}

		/// <summary>
		/// Checks if the delete row command can perform its function.
		/// </summary>
		/// <param name="param">The command parameter. Expected to be a SalesOrderRowModel or ProductionOrderModel.</param>
		/// <returns>A boolean indicating whether the delete row command can perform its function.</returns>
		public bool CanDeleteRow(object param)
		{
			return true;
		}

		/// <summary>
		/// Delete row command.
		/// </summary>
		/// <param name="param">The command parameter. Expected to be a SalesOrderRowModel or ProductionOrderModel.</param>
		public void DeleteRow(object param)
		{
		}

		/// <summary>
		/// Gets a value indicating whether the production order row notes are supported.
		/// </summary>
		public bool? ProductionOrderRowsNotesAreSupported
		{
			get
			{
				if (this._productionOrderRowsNotesAreSupported.HasValue == false)
				{
					string entityName = "ProductionOrderRow";
					this._productionOrderRowsNotesAreSupported = App.DatabaseContext.TablesApplicationFunctionalities.Any(x => x.Table.EntityName == entityName && x.ApplicationFunctionality.Name == "Annotate");
				}

				return this._productionOrderRowsNotesAreSupported;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the additional fields for production order rows are defined.
		/// </summary>
		public bool ProductionOrderRowsHaveAdditionalFields
		{
			get
			{
				bool returnValue = false;

				using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
				{
					db.Configuration.LazyLoadingEnabled = false;
					ProductionOrderRowModel model = new ProductionOrderRowModel();
					Table table = model.Table as Table;
					if (db.AdditionalFieldDefinitions.Any(x => x.TableId == table.Id && x.IsDeleted == false))
					{
						returnValue = true;
					}
				}

				return returnValue;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the sales order row notes are supported.
		/// </summary>
		public bool? SalesOrderRowsNotesAreSupported
		{
			get
			{
				if (this._salesOrderRowsNotesAreSupported.HasValue == false)
				{
					string entityName = "SalesOrderRow";
					this._salesOrderRowsNotesAreSupported = App.DatabaseContext.TablesApplicationFunctionalities.Any(x => x.Table.EntityName == entityName && x.ApplicationFunctionality.Name == "Annotate");
				}

				return this._salesOrderRowsNotesAreSupported;
			}
		}

		/// <summary>
		/// Checks if the row open additional fields command can perform its function.
		/// </summary>
		/// <param name="param">The command parameter. Expected to be ProductionOrderRowModel or SalesOrderRowModel.</param>
		/// <returns>A boolean indicating whether the row open additional fields command can perform its function.</returns>
		public bool CanRowOpenAdditionalFields(object param)
		{
			return this.ProductionOrderRowsHaveAdditionalFields;
		}

		/// <summary>
		/// Row open additional fields command.
		/// </summary>
		/// <param name="param">The command parameter. Expected to be ProductionOrderRowModel or SalesOrderRowModel.</param>
		public void RowOpenAdditionalFields(object param)
		{
			AdditionalFieldsInlineEditableList usercontrol = new AdditionalFieldsInlineEditableList();
			// Only a ProductionOrderRowModel is handled. Any other parameter reaches the view
			// model as null through the as cast.
			AdditionalFieldsInlineEditableListViewModel<ProductionOrderRow> vm = new AdditionalFieldsInlineEditableListViewModel<ProductionOrderRow>(param as ProductionOrderRowModel, false);
			usercontrol.DataContext = vm;
			this.ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(usercontrol), string.Empty);
		}

		/// <summary>
		/// Checks if the sales row open notes command can perform its function.
		/// </summary>
		/// <param name="param">The command parameter. Expected to be a SalesOrderRowModel.</param>
		/// <returns>A boolean indicating whether the sales row open notes command can perform its function.</returns>
		public bool CanSalesRowOpenNotes(object param)
		{
			// Value is safe to read here because the getter always assigns the field before
			// returning it.
			return this.SalesOrderRowsNotesAreSupported.Value;
		}

		private bool RowCanOpenEstimate(object param)
		{
			return false;
		}

		private void RowOpenEstimate(object param)
		{
		}

		private bool CanOpenCharges(object param)
		{
			return true;
		}

		private void OpenCharges(object param)
		{
			// Any parameter other than a SalesOrderRowModel does nothing. The inner view model
			// takes CanEdit, which is always false on this screen, so the dialog opens read-only.
			// The same applies to sales conditions below.
			if (param is SalesOrderRowModel)
			{
				UserControls.Orders.Add.Sales.SalesOrderRows.Good.Charges usercontrol = new UserControls.Orders.Add.Sales.SalesOrderRows.Good.Charges();
				SalesOrderRowsInnerViewModel vm = new SalesOrderRowsInnerViewModel(param as SalesOrderRowModel, this.CanEdit.GetValueOrDefault(true));
				usercontrol.DataContext = vm;

				this.ShowDialog(usercontrol, string.Empty);
			}
		}

		private bool CanOpenDeliveries(object param)
		{
			return true;
		}

		private void OpenDeliveries(object param)
		{
		}

		private bool CanOpenSalesConditions(object param)
		{
			return true;
		}

		private void OpenSalesConditions(object param)
		{
			if (param is SalesOrderRowModel)
			{
				UserControls.Orders.Add.Sales.SalesOrderRows.Good.SalesConditions usercontrol = new UserControls.Orders.Add.Sales.SalesOrderRows.Good.SalesConditions();
				SalesOrderRowsInnerViewModel vm = new SalesOrderRowsInnerViewModel(param as SalesOrderRowModel, this.CanEdit.GetValueOrDefault(true));
				usercontrol.DataContext = vm;

				this.ShowDialog(usercontrol, string.Empty);
			}
		}

		private bool CanAddProductionCycleMachine()
		{
			return true;
		}

		private void AddProductionCycleMachine()
		{
			try
			{
				this.Model.NotifyPropertyChanged("ProductionCycleMachines");
			}
			catch (System.Exception)
			{
			}
		}

		private bool CanDeleteProductionCycleMachine(object param)
		{
			return true;
		}

		private void DeleteProductionCycleMachine(object param)
		{
			MachineModel machineModel;
			// A direct cast, so a parameter that is not a MachineModel throws
			// InvalidCastException. The change notification is raised after Remove so bindings
			// pick up the new list.
			machineModel = (MachineModel)param;
			this.Model.ProductionCycleMachines.Remove(machineModel);
			this.Model.NotifyPropertyChanged("ProductionCycleMachines");
		}

		private bool CanEditRowRouting(object param)
		{
			return false;
		}

		private void EditRowRouting(object param)
		{
		}

		private bool CanActivateRowRouting(object param)
		{
			return true;
		}

		private void ActivateRowRouting(object param)
		{
		}

		private bool CanLock(object param)
		{
			return true;
		}

		private void Lock(object param)
		{
		}

		private bool CanInnerDialogsClose(object param)
		{
			return true;
		}

		private void InnerDialogsClose(object param)
		{
			this.CloseDialog();
		}

		/// <summary>
		/// Flags that the process to cancel adding the current entity model has been initialized.
		/// </summary>
		public override void Cancel()
		{
			this.CloseDialog();
		}

		/// <summary>
		/// Determines if the current entity model can be saved in the db.
		/// </summary>
		/// <returns>A boolean indicating whether the current entity model can be saved in the db.</returns>
		public override bool CanSave()
		{
			return base.CanSave();
		}

		/// <summary>
		/// Saves the current entity model.
		/// </summary>
		/// <returns>A boolean indicating whether the save was successfull.</returns>
		public override async Task<bool> SaveAsync()
		{
			var returnValue = this._save();
			return returnValue;
		}

		/// <summary>
		/// The shared save path for SaveAsync and the three save commands. Any exception is written
		/// to the console and shown in the snackbar, and false is returned. Callers then stop
		/// before AfterSave and before the window closes.
		/// </summary>
		private bool _save()
		{
			try
			{
				bool isNew = this.Model.Entity.IsNew;
				if (this.Model.IsCloned)
				{
					// A cloned order still references Product and Machine instances loaded by
					// another context. Those references are cleared before the save so only the
					// foreign keys remain. IsCloned is reset so this happens once per clone.
					this.DetachClonedOrderInnerProperies(this.Model.Entity);
					this.Model.IsCloned = false;
				}

				return true;
			}
			catch (Exception e)
			{
				Console.WriteLine(e.ToString());

				// The snackbar is reached through the dispatcher so the message can be queued even
				// when the failure is not on the UI thread.
				Application.Current.Dispatcher.Invoke((System.Action)(() =>
				{
					MainWindow.Snackbar.MessageQueue.Enqueue(App.Resources.GetByKey("Default.Messages.SaveError.Snackbar", string.Empty));
				}));

				return false;
			}
		}

		/// <summary>
		/// After saving the current entity model.
		/// </summary>
		public override async void AfterSave()
		{
			base.AfterSave();
			var jsonStr = await this._getOrderStatus();
		}

		/// <summary>
		/// Generates the order status.
		/// </summary>
		/// <returns>The exported order status.</returns>
		private async Task<string> _getOrderStatus()
		{
			PdfTemplate pdfTemplate = null;
			PdfExporter<ProductTransaction> exporter = new PdfExporter<ProductTransaction>
			{
				DataSource = this.Model,
			};

			// If no template of type OrderStatus exists, a null template is passed to
			// PdfTemplateModel. If no attachment type is found, the base path passed to the
			// exporter is null.
			pdfTemplate = this.DbContext.PdfTemplates.FirstOrDefault(x => x.TypeIdComboBoxItem.Name == "OrderStatus");
			var pdfTemplateModel = new PdfTemplateModel(pdfTemplate);

			AttachmentType attType = this.DbContext.AttachmentTypes.FirstOrDefault(x => x.Name == "OrderStatus");
			var progress = new Progress<int>();
			var json = await Exporter.ExportTask(exporter, pdfTemplateModel, attType?.AbsoluteBasePath, null, progress, false, true);

			return json;
		}

		private bool CanSaveAndNew(object param)
		{
			return this.CanSave();
		}

		private bool CanSaveAndClose(object param)
		{
			return this.CanSave();
		}

		private bool CanSaveAndClone(object param)
		{
			return this.CanSave();
		}

		private void SaveAndNew(object param)
		{
			if (!this.BeforeSave())
			{
				return;
			}

			if (!this._save())
			{
				return;
			}

			this.AfterSave();

			WindowsManager.CloseWindow();
		}

		private void SaveAndClose(object param)
		{
			if (!this.BeforeSave())
			{
				return;
			}

			if (!this._save())
			{
				return;
			}

			this.AfterSave();

			// deberíamos filtrar para que se note..., y filtramos por el término de búsqueda que el usuario hubiere.
			this.SourceEditableListViewModel.Filter();
			WindowsManager.CloseWindow();
		}

		private void SaveAndClone(object param)
		{
			if (!this.BeforeSave())
			{
				return;
			}

			if (!this._save())
			{
				return;
			}

			this.AfterSave();

			// The clone is taken only after a successful save, and from the saved id, so it copies
			// what was just stored. The screen then switches to the copy, flagged IsCloned, and
			// stays open.
			var clonedOrder = this.cloneOrder(this.Model.Entity.Id);
			this.Model = new OrderModel(clonedOrder);
			this.Model.IsCloned = true;

			this._loadDeliveriesInnerEditableListIntoClonedOrder();
		}

		/// <summary>
		/// Determines if the current entity can be exported.
		/// </summary>
		/// <param name="type">The xml file type.</param>
		/// <returns>Returns true if the current entity can be exported; otherwise false.</returns>
		public bool CanExport(string type)
		{
			return this.Model.Entity.SalesOrderRows.Where(x => x.IsDeleted == false).Count() > 0 && this.Model.Entity.IsNew == false;
		}

		/// <summary>
		/// Exports.
		/// </summary>
		/// <param name="type">The export type.</param>
		/// <returns>An awaitable <see cref="Task"/>.</returns>
		public async Task Export(string type)
		{
			this.ValidatorTimer.Stop();

			var files = new List<string>();
			var loader = await DialogManager.ShowProgressAsync(Application.Current.MainWindow as MahApps.Metro.Controls.MetroWindow, string.Empty, string.Empty);
			loader.SetIndeterminate();

			PdfTemplate pdfTemplate = null;

			// Only the "Confirmation" and "ProFormaInvoice" values pick a template. Any other
			// value leaves pdfTemplate null.
			if (type == "Confirmation")
			{
				pdfTemplate = App.DatabaseContext.PdfTemplates.FirstOrDefault(x => x.TypeIdComboBoxItem.Name == "OrderConfirmation");
			}
			else if (type == "ProFormaInvoice")
			{
				pdfTemplate = App.DatabaseContext.PdfTemplates.FirstOrDefault(x => x.TypeIdComboBoxItem.Name == "OrderProFormaInvoice");
			}

			var pdfTemplateModel = new PdfTemplateModel(pdfTemplate);

			files.AddRange(await this._export(pdfTemplateModel));

			await loader.CloseAsync();

			// Only the first produced file is opened with the shell and offered as an email
			// attachment. The template type name is reused as the email type.
			if (files.Count > 0)
			{
				Process.Start(files[0]);
				this._sendEmail(files[0], pdfTemplate.TypeIdComboBoxItem.Name);
			}

			this.ValidatorTimer.Start();
		}

		private async Task<List<string>> _export(PdfTemplateModel pdfTemplateModel)
		{
			List<string> output = new List<string>();
			return output;
		}

		private void _sendEmail(string attachmentPath, string type, string dialogHostIdentifier = null)
		{
			EmailModel email = this.Model.BuildEmail(attachmentPath, type);
			this.ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new EmailSend(email)), dialogHostIdentifier ?? string.Empty);
		}

		private bool CanDelete()
		{
			return true;
		}

		private void Delete()
		{
			this.ShowDialog(ContentPresenterTemplate.BuildContentPresenterTemplate(new UserControls.Dialogs.ConfirmDeletionDialog() { DataContext = new OrderDeleteViewModel(this.SourceEditableListViewModel, this.Model) }), string.Empty);
		}

		private Order cloneOrder(int Orderid)
		{
			using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
			{
				db.Configuration.LazyLoadingEnabled = false;

				// Loaded with AsNoTracking so the graph is detached from this short-lived context
				// and can be handed to a new OrderModel after the context is disposed. Lazy
				// loading is off, so only the Include paths listed here are populated; any
				// navigation not named stays null or empty on the clone. Single throws if no order
				// with this id exists.
				Order clonedOrder = db.Orders.AsNoTracking()
									.Include(nameof(ERP.Database.Order.SalesOrderRows))
									.Include(nameof(ERP.Database.Order.SalesOrderRows) + "." + nameof(ERP.Database.SalesOrderRow.Product))
									.Include(nameof(ERP.Database.Order.SalesOrderRows) + "." + nameof(ERP.Database.SalesOrderRow.Product) + "." + nameof(ERP.Database.Product.ProductGroup))
									.Include(nameof(ERP.Database.Order.SalesOrderRows) + "." + nameof(ERP.Database.SalesOrderRow.Product) + "." + nameof(ERP.Database.Product.ProductGroup) + "." + nameof(ERP.Database.ProductGroup.Material))
									.Include(nameof(ERP.Database.Order.SalesOrderRows) + "." + nameof(ERP.Database.SalesOrderRow.Deliveries))
									.Include(nameof(ERP.Database.Order.SalesOrderRows) + "." + nameof(ERP.Database.SalesOrderRow.Charges))
									.Include(nameof(ERP.Database.Order.ProductionOrderRows))
									.Include(nameof(ERP.Database.Order.ProductionOrderRows) + "." + nameof(ERP.Database.ProductionOrderRow.Product))
									.Include(nameof(ERP.Database.Order.ProductionOrderRows) + "." + nameof(ERP.Database.ProductionOrderRow.Product) + "." + nameof(ERP.Database.Product.ProductGroup))
									.Include(nameof(ERP.Database.Order.ProductionOrderRows) + "." + nameof(ERP.Database.ProductionOrderRow.Product) + "." + nameof(ERP.Database.Product.ProductGroup) + "." + nameof(ERP.Database.ProductGroup.Material))
									.Include(nameof(ERP.Database.Order.ProductionOrderRows) + "." + nameof(ERP.Database.ProductionOrderRow.ProductionOrderRowRoutings))
									.Include(nameof(ERP.Database.Order.ProductionOrderRows) + "." + nameof(ERP.Database.ProductionOrderRow.ProductionOrderRowRoutings) + "." + nameof(ERP.Database.ProductionOrderRowRouting.ProductionOrderRowRoutingMaterials))
									.Include(nameof(ERP.Database.Order.ProductionOrderRows) + "." + nameof(ERP.Database.ProductionOrderRow.ProductionOrderRowRoutings) + "." + nameof(ERP.Database.ProductionOrderRowRouting.Machine))
									.Include(nameof(ERP.Database.Order.ProductionOrderRows) + "." + nameof(ERP.Database.ProductionOrderRow.ProductionOrderRowRoutings) + "." + nameof(ERP.Database.ProductionOrderRowRouting.Machine))
									.Include(nameof(ERP.Database.Order.ProductionOrderRows) + "." + nameof(ERP.Database.ProductionOrderRow.ProductionOrderRowRoutings) + "." + nameof(ERP.Database.ProductionOrderRowRouting.Machine) + "." + nameof(ERP.Database.Machine.MachineMaterials))
									.Where(x => x.Id == Orderid).Single();

				// Every key and foreign key in the copied graph is reset to 0 so that saving
				// inserts new rows rather than updating the source order's rows. ToArray takes a
				// snapshot of each collection before the loop body runs. Any child collection
				// added to the Include list must be reset the same way, or its rows keep the
				// source ids.
				foreach (ERP.Database.ProductionOrderRow productionOrderRow in clonedOrder.ProductionOrderRows.ToArray())
				{
					foreach (ProductionOrderRowRouting productionOrderRowRouting in productionOrderRow.ProductionOrderRowRoutings.ToArray())
					{
						foreach (ProductionOrderRowRoutingMaterial productionOrderRowRoutingMaterial in productionOrderRowRouting.ProductionOrderRowRoutingMaterials.ToArray())
						{
							productionOrderRowRoutingMaterial.ProductionOrderRowRoutingId = 0;
							productionOrderRowRoutingMaterial.Id = 0;
						}

						productionOrderRowRouting.ProductionOrderRowId = 0;
						productionOrderRowRouting.Id = 0;
					}

					productionOrderRow.ProductionOrderId = 0;
					productionOrderRow.Id = 0;
				}

				foreach (ERP.Database.SalesOrderRow salesOrderRow in clonedOrder.SalesOrderRows.ToArray())
				{
					foreach (Delivery delivery in salesOrderRow.Deliveries.ToArray())
					{
						delivery.SalesOrderRowId = 0;
						delivery.Id = 0;
					}

					foreach (Charge charge in salesOrderRow.Charges.ToArray())
					{
						charge.SalesOrderRowId = 0;
						charge.Id = 0;
					}

					salesOrderRow.SalesOrderId = 0;
					salesOrderRow.Id = 0;
				}

				// The document number is cleared so the clone does not carry the source order's
				// number.
				clonedOrder.Id = 0;
				clonedOrder.DocumentNumber = null;

				return clonedOrder;
			}
		}

		private void DetachClonedOrderInnerProperies(Order order)
		{
			// Only the navigation references are nulled. The foreign key values stay, so rows keep
			// pointing at the same product and machine.
			foreach (ERP.Database.ProductionOrderRow productionOrderRow in order.ProductionOrderRows.ToArray())
			{
				foreach (ProductionOrderRowRouting productionOrderRowRouting in productionOrderRow.ProductionOrderRowRoutings.ToArray())
				{
					productionOrderRowRouting.Machine = null;
				}

				productionOrderRow.Product = null;
			}

			foreach (ERP.Database.SalesOrderRow orEntity in order.SalesOrderRows.ToArray())
			{
				orEntity.Product = null;
			}
		}

		private void _loadDeliveriesInnerEditableListIntoClonedOrder()
		{
		}
	}
}
