/*
 * Backs one roll-cut production order row in an order window. It binds the row's product,
 * quantity, production date and sync flag, limits which products can be picked, and offers
 * commands that open related order actions for a saved row. Edits go through the wrapped model and
 * its entity and can spread: a new product rebuilds routings and can move the production date and
 * the matching sales order row's shipping date, and a quantity change invokes the owner's
 * callback. The parent order, window and shared context come through the constructor. Lookups and
 * commands are built on first read and released in Dispose.
 */
using ERP.Core.Components;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.ViewModels.Base;
using ERP.Core.ViewModels.ProductsView;
using ERP.Database;
using ERP.Database.DynaSearchs;
using ERP.Domain;
using ERP.Domain.Components.NotificationAlert;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using TomsToolbox.Essentials;

namespace ERP.Core.ViewModels
{
    public class RollCutProductionOrderRowCollectionItemViewModel : BaseCollectionItemViewModel<RollCutProductionOrderRowModel, ProductionOrderRow>
    {
        #region LazyFields

        private ProductsDynaSearchListViewModel _productsSearchListViewModel;
        /// <summary>
        /// Both combo dictionaries are filled on first read and kept for the life of this item, so
        /// entries added later appear only in a newly created item.
        /// </summary>
        private Dictionary<int, string> _certificationComboItems;
        private Dictionary<int, string> _declarationComboItems;
        #endregion

        /// <summary>
        /// Guards Dispose so that its release steps run only once.
        /// </summary>
        private bool disposedValue;

        #region Properties

        public ProductsDynaSearchListViewModel ProductsSearchListViewModel
        {
            get
            {
                if (_productsSearchListViewModel == null)
                {
                    // The search starts on the row's current product and does not allow adding
                    // products. Together, the four where expressions keep products that can create
                    // production orders, are finished goods, and have a BOM type equal to
                    // rollCutId. They must also either have a generic BOM or list this order's
                    // customer.
                    var productTypeId = ComboBoxItems.ProductGroupProductTypes.FinishedGood;
                    // The customer id is wrapped in commas so that Contains matches only an id
                    // bounded by commas. With CustomerId 12 the term is ",12,", which is found in
                    // ",3,12,40," but not in ",112,".
                    var customerId = "," + FatherEntity.CustomerId + ",";
                    _productsSearchListViewModel = new ProductsDynaSearchListViewModel(Model.Entity.ProductId, Window, true);
                    _productsSearchListViewModel.CanAddPermission = false;
                    _productsSearchListViewModel.DefaultWhereExpressions.Add(x => x.CanCreateProductionOrder != null && x.CanCreateProductionOrder.Value);
                    _productsSearchListViewModel.DefaultWhereExpressions.Add(x => x.ProductTypeId == productTypeId);
                    _productsSearchListViewModel.DefaultWhereExpressions.Add(x => (x.BomIsGeneric != null && x.BomIsGeneric.Value) || (x.CustomerIds.Contains(customerId)));
                    var rollCutId = 5;
                    _productsSearchListViewModel.DefaultWhereExpressions.Add(x => x.BomType != null && x.BomType == rollCutId);
                }

                return _productsSearchListViewModel;
            }
        }

        public Dictionary<int, string> CertificationComboItems
        {
            get
            {
                if (_certificationComboItems == null)
                {
                    using (var certificationModel = new CertificationModel())
                    {
                        // Only non-deleted certifications are listed. Each is keyed by Id and
                        // shown as its code and description joined by a dash, so code C1 with
                        // description Organic gives "C1 - Organic". The model is disposed once the
                        // dictionary is built.
                        _certificationComboItems = certificationModel.GetEntities(x => !x.IsDeleted)
                            .Select(x => new ComparableNameKeyValueReport<int, string>(x.Id, x.Code + " - " + x.Description))
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _certificationComboItems;
            }
        }

        public Dictionary<int, string> DeclarationComboItems
        {
            get
            {
                if (_declarationComboItems == null)
                {
                    using (var declarationModel = new DeclarationModel())
                    {
                        // Built the same way as CertificationComboItems, from the non-deleted
                        // declarations.
                        _declarationComboItems = declarationModel.GetEntities(x => !x.IsDeleted)
                            .Select(x => new ComparableNameKeyValueReport<int, string>(x.Id, x.Code + " - " + x.Description))
                            .ToDictionary(x => x.Key, x => x.Value);
                    }
                }
                return _declarationComboItems;
            }
        }

        /// <summary>
        /// The production date can be edited only while the row has no routing status, and
        /// CanEditProduct builds on this check.
        /// </summary>
        public bool CanEditProductionDate => !Model.HasProductionOrderRowRoutingStatus;

        public bool IsView { get; set; }

        /// <summary>
        /// A new row takes the value at once. For a saved row the change goes through a
        /// confirmation flow that is started without being awaited, so the getter keeps returning
        /// the old value until that flow stores the new one.
        /// </summary>
        public bool ShouldSync
        {
            get => this.Model.Entity.ShouldSync;
            set 
            {
                if (!this.Model.Entity.IsNew)
                {
                    _=this._manageShouldSync(value);
                }
                else
                {
                    this.Model.Entity.ShouldSync = value;
                    this.NotifyPropertyChanged(nameof(ShouldSync));
                }
            }
        }

        /// <summary>
        /// Turning sync on while machine load is enabled and the save-validation setting is off
        /// stores the value at once, sends only a warning alert, and returns before the closing
        /// notification. Every other change asks for confirmation in a yes/no dialog. On yes the
        /// entity is updated and sync log entries are written for this row and the parent order:
        /// two when turning on, and one with the extra true argument when turning off. On no the
        /// entity is left unchanged.
        /// </summary>
        private async Task _manageShouldSync(bool value)
        {
            var shouldSync = value;
            if (shouldSync)
            {
                if (DRUtils.IsMachineLoadEnabled && !DRUtils.ShouldMachineLoadValidateOrderSaveWhenShouldSyncIsFalse)
                {
                    this.Model.Entity.ShouldSync = shouldSync;
                    NotificationAlertManager.Send(Properties.Resources.Default_Messages_Warning_Label, Properties.Resources.Entities_ProductionOrderRow_Properties_ShouldSyncDelay_Label);
                    return;
                }
                else
                {
                    var mySettings = new MetroDialogSettings()
                    {
                        AffirmativeButtonText = Properties.Resources.Default_Actions_Yes_Button_Text,
                        NegativeButtonText = Properties.Resources.Default_Actions_No_Button_Text
                    };

                    var result = await DialogManager.ShowMessageAsync(this.Window, Properties.Resources.Default_Messages_Warning_Label, Properties.Resources.Entities_ProductionOrderRow_Properties_ShouldSyncTrue_Label, MessageDialogStyle.AffirmativeAndNegative, mySettings);
                    if (result == MessageDialogResult.Affirmative)
                    {
                        this.Model.Entity.ShouldSync = shouldSync;
                        SyncDataLog.Write(this.DbContext, DrDataTransferClass.OrderMaxAbsoluteReceiveDate, this.Model.Entity.Id, this.FatherEntity.Id);
                        SyncDataLog.Write(this.DbContext, DrDataTransferClass.OrderRow, this.Model.Entity.Id, this.FatherEntity.Id);
                    }
                }
            }
            else
            {
                var mySettings = new MetroDialogSettings()
                {
                    AffirmativeButtonText = Properties.Resources.Default_Actions_Yes_Button_Text,
                    NegativeButtonText = Properties.Resources.Default_Actions_No_Button_Text
                };

                var result = await DialogManager.ShowMessageAsync(this.Window, Properties.Resources.Default_Messages_Warning_Label, Properties.Resources.Entities_ProductionOrderRow_Properties_ShouldSyncFalse_Label, MessageDialogStyle.AffirmativeAndNegative, mySettings);
                if (result == MessageDialogResult.Affirmative)
                {
                    this.Model.Entity.ShouldSync = shouldSync;
                    SyncDataLog.Write(this.DbContext, DrDataTransferClass.OrderMaxAbsoluteReceiveDate, this.Model.Entity.Id, this.FatherEntity.Id, true);
                }
            }
            // Raised through the window's dispatcher so bindings re-read the getter on the UI
            // thread. After a declined dialog they read back the old value, which resets the bound
            // control.
            this.Window.Dispatcher.Invoke(() => { this.NotifyPropertyChanged(nameof(ShouldSync)); });
        }

        /// <summary>
        /// The editor is shown only when machine load is enabled, the row is open, and production
        /// dates are not set from shipping.
        /// </summary>
        public bool ShouldSeeProductionDateEditor => DRUtils.IsMachineLoadEnabled && !Model.Entity.IsClosed && !SalesOrderRowModel.ShouldUpdateProductionDateFromShipping;

        public int ProductId
        {
            get
            {
                return Model.Entity.ProductId;
            }
            set
            {
                // Setting the same id does nothing. A new id is written to both the production
                // order row and its sales order row.
                if (value != Model.Entity.ProductId)
                {
                    Model.Entity.ProductId = value;
                    Model.SalesOrderRow.ProductId = value;

                    // For a non-zero product the routings are rebuilt. When machine load is
                    // enabled, the earliest possible production date, if there is one, becomes the
                    // production date. It also becomes the shipping date of the parent order's
                    // non-deleted sales order row that has the same row number.
                    if (!Model.Entity.ProductId.IsNullOrZero())
                    {
                        Model.SetProductionOrderRowRoutings(this.DbContext);
                        if (DRUtils.IsMachineLoadEnabled)
                        {
                            var minProductionDate = ProductionOrderRowModel.GetMinProductionDate(this.Model.Entity);
                            if (minProductionDate != null)
                            {
                                this.ProductionDate = minProductionDate.Value;
                                if (this.FatherEntity != null)
                                {
                                    var salesOrderRow = this.FatherEntity.SalesOrderRows.Where(x => x.RowNumber == Model.Entity.RowNumber && !x.IsDeleted).FirstOrDefault();
                                    if (salesOrderRow != null)
                                    {
                                        salesOrderRow.ShippingDate = minProductionDate.Value;
                                    }
                                }
                            }
                        }
                    }

                    // The inherited notes are sent to the window area twice, once tagged with the
                    // Bom property and once with Product, and GetInheritedNotes is evaluated for
                    // each call.
                    NotificationAlertManager.SendMany(this.Model.GetInheritedNotes().Select(x => x.Id).ToList(), Model.EntityName, nameof(ProductionOrderRow.Bom), "WindowArea");
                    NotificationAlertManager.SendMany(this.Model.GetInheritedNotes().Select(x => x.Id).ToList(), Model.EntityName, nameof(ProductionOrderRow.Product), "WindowArea");
                    NotifyPropertyChanged(nameof(ProductsSearchListViewModel));
                    NotifyPropertyChanged(nameof(Product));
                }
            }
        }

        public decimal Quantity
        {
            get { return Model.Quantity; }
            set
            {
                // The model is updated before the owner's callback runs, so the callback sees the
                // new quantity. Its returned task is not awaited, so the change notification
                // follows without waiting for it.
                Model.Quantity = value;
                RollCutValueCallbackAction?.Invoke();
                NotifyPropertyChanged(nameof(Quantity));
            }
        }

        /// <summary>
        /// Each read opens its own context on the selected connection string and queries the
        /// product with its group and the group's material loaded eagerly, because the context is
        /// disposed before the caller uses them. An id of 0 gives null, and an id with no matching
        /// product makes First throw.
        /// </summary>
        public Product Product
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    if (this.ProductId != 0)
                    {
                        return dbContext.Products.Include(x => x.ProductGroup).Include(x => x.ProductGroup.Material).Where(x => x.Id == this.ProductId).First();
                    }
                    else
                    {
                        return null;
                    }
                }
            }
        }

        /// <summary>
        /// For a saved order under IsPapelera, only its super users may edit quantity. Otherwise
        /// the quantity is editable only while the row has no routing status.
        /// </summary>
        public bool CanEditQuantity
        {
            get
            {
                if (CustomizedCode.IsPapelera() && !this.FatherEntity.IsNew)
                {
                    return CustomizedCode.IsPapeleraSuperUser();
                }
                return OrderModel.HasNoRoutingStatus(Model.Entity);
            }
        }

        /// <summary>
        /// The same super-user rule as in CanEditQuantity applies. Otherwise the product can change
        /// only while the row has no routing status and its pallets cannot be viewed.
        /// </summary>
        public bool CanEditProduct
        {
            get
            {
                if (CustomizedCode.IsPapelera() && !this.FatherEntity.IsNew)
                {
                    if (CustomizedCode.IsPapeleraSuperUser())
                    {
                        return true;
                    }
                    return false;
                }
                return this.CanEditProductionDate && !Core.ViewModels.OrderRowsView.OrderWindowActionsViewModel.CanViewPallets(this.Model.Entity.Id);
            }
        }

        /// <summary>
        /// The parent order. Its CustomerId feeds the product filter, its sales order rows receive
        /// the shipping date on a product change, and its Id goes into the sync log entries.
        /// </summary>
        public Order FatherEntity { get; set; }

        public DateTime ProductionDate
        {
            get => this.Model.Entity.ProductionDate;
            set
            {
                this.Model.Entity.ProductionDate = value;
                this.NotifyPropertyChanged(nameof(ProductionDate));
            }
        }

        #endregion

        #region Commands

        #region ViewPalletsCommand

        /// <summary>
        /// Each command is created on first read and cleared in Dispose. Its can-execute delegate
        /// decides when the bound control is enabled.
        /// </summary>
        private Interfaces.DelegateCommand _viewPalletsCommand;

        public Interfaces.DelegateCommand ViewPalletsCommand
        {
            get
            {
                if (_viewPalletsCommand == null)
                {
                    _viewPalletsCommand = new Interfaces.DelegateCommand(param => this.ViewPallets(), param => this.CanViewPallets());
                }
                return _viewPalletsCommand;
            }
        }

        #endregion

        #region ShowProductionOrderRowRecapCommand

        private Interfaces.DelegateCommand _showProductionOrderRowRecapCommand;

        public Interfaces.DelegateCommand ShowProductionOrderRowRecapCommand
        {
            get
            {
                if (_showProductionOrderRowRecapCommand == null)
                {
                    _showProductionOrderRowRecapCommand = new Interfaces.DelegateCommand(param => this.ShowProductionOrderRowRecap(), param => this.CanShowProductionOrderRowRecap());
                }
                return _showProductionOrderRowRecapCommand;
            }
        }

        #endregion

        #region ExportOrderStatusCommand

        private Interfaces.DelegateCommand _exportOrderStatusCommand;

        public Interfaces.DelegateCommand ExportOrderStatusCommand
        {
            get
            {
                if (_exportOrderStatusCommand == null)
                {
                    _exportOrderStatusCommand = new Interfaces.DelegateCommand(param => this.ExportOrderStatus(), param => this.CanExportOrderStatus());
                }
                return _exportOrderStatusCommand;
            }
        }

        #endregion

        #region ViewBomAttachmentsCommand

        private Interfaces.DelegateCommand _viewBomAttachmentsCommand;

        public Interfaces.DelegateCommand ViewBomAttachmentsCommand
        {
            get
            {
                if (_viewBomAttachmentsCommand == null)
                {
                    _viewBomAttachmentsCommand = new Interfaces.DelegateCommand(param => this.ViewBomAttachments(), param => this.CanViewBomAttachments());
                }
                return _viewBomAttachmentsCommand;
            }
        }

        #endregion

        #region OpenProductionMaterialsCommand

        private Interfaces.DelegateCommand _openProductionMaterialsCommand;

        public Interfaces.DelegateCommand OpenProductionMaterialsCommand
        {
            get
            {
                if (_openProductionMaterialsCommand == null)
                {
                    _openProductionMaterialsCommand = new Interfaces.DelegateCommand(param => this.OpenProductionMaterials(), param => this.CanOpenProductionMaterials());
                }
                return _openProductionMaterialsCommand;
            }
        }

        #endregion

        #region OpenBomShippedRecapCommand

        private Interfaces.DelegateCommand _bomShippedRecapCommand;

        public Interfaces.DelegateCommand OpenBomShippedRecapCommand
        {
            get
            {
                if (_bomShippedRecapCommand == null)
                {
                    _bomShippedRecapCommand = new Interfaces.DelegateCommand(param => this.OpenBomShippedRecap(), param => this.CanOpenBomShippedRecap());
                }
                return _bomShippedRecapCommand;
            }
        }

        #endregion

        #region ViewStatusCommand

        private Interfaces.DelegateCommand _viewStatusCommand;

        public Interfaces.DelegateCommand ViewStatusCommand
        {
            get
            {
                if (_viewStatusCommand == null)
                {
                    _viewStatusCommand = new Interfaces.DelegateCommand(param => this.ViewStatus(), param => this.CanViewStatus());
                }
                return _viewStatusCommand;
            }
        }

        #endregion

        #endregion

        #region ValueCallbackAction

        /// <summary>
        /// Supplied through the constructor and may be null. Quantity invokes it after every
        /// change.
        /// </summary>
        public Func<Task> RollCutValueCallbackAction { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// isView only sets IsView. The callback defaults to null, and in that case a quantity
        /// change triggers nothing extra.
        /// </summary>
        public RollCutProductionOrderRowCollectionItemViewModel(RollCutProductionOrderRowModel model, DynaWindow window, ErpDatabaseContainer dbContext, Order fatherEntity, bool isView = false, Func<Task> rollCutValueCallbackAction = null) : base(model, window, dbContext)
        {
            this.FatherEntity = fatherEntity;
            this.IsView = isView;
            this.RollCutValueCallbackAction = rollCutValueCallbackAction;
        }

        #endregion

        #region ViewPalletsMethods

        /// <summary>
        /// Most actions are unavailable for an unsaved row because they work with its database Id.
        /// Viewing pallets also needs the shared check to allow it for that Id.
        /// </summary>
        private bool CanViewPallets()
        {
            return !this.Model.Entity.IsNew && Core.ViewModels.OrderRowsView.OrderWindowActionsViewModel.CanViewPallets(this.Model.Entity.Id);
        }

        private void ViewPallets()
        {
            Core.ViewModels.OrderRowsView.OrderWindowActionsViewModel.ViewPallets(this.Model.Entity.Id);
        }

        #endregion

        #region ShowProductionOrderRowRecapMethods

        public bool CanShowProductionOrderRowRecap()
        {
            return !Model.Entity.IsNew;
        }

        public void ShowProductionOrderRowRecap()
        {
            // A row without a sales order row passes 0 as the sales order row id.
            Core.ViewModels.OrderRowsView.OrderWindowActionsViewModel.ShowProductionOrderRowRecap(Model.Entity.Id, this.Model.SalesOrderRow?.Id ?? 0);
        }

        #endregion

        #region ExportOrderStatusMethods

        private bool CanExportOrderStatus()
        {
            return !Model.Entity.IsNew && Core.ViewModels.OrderRowsView.OrderWindowActionsViewModel.CanExportOrderStatus(Model.Entity.Id);
        }

        /// <summary>
        /// Declared async void so the command's delegate can start the export without waiting.
        /// Template selection and the export run with this window as owner.
        /// </summary>
        private async void ExportOrderStatus()
        {
            await Core.ViewModels.OrderRowsView.OrderWindowActionsViewModel.ExportOrderStatusWithTemplateSelection(this.Model.Entity.Id, this.Window);
        }

        #endregion

        #region ViewBomAttachmentsMethods

        public bool CanViewBomAttachments()
        {
            return !Model.Entity.IsNew;
        }

        public void ViewBomAttachments()
        {
            Core.ViewModels.OrderRowsView.OrderWindowActionsViewModel.ViewBomAttachments(Model.Entity.Id);
        }

        #endregion

        #region OpenProductionMaterialsMethods

        private bool CanOpenProductionMaterials()
        {
            return !this.Model.Entity.IsNew && Core.ViewModels.OrderRowsView.OrderWindowActionsViewModel.CanOpenProductionMaterials(this.Model.Entity.Id);
        }

        private void OpenProductionMaterials()
        {
            Core.ViewModels.OrderRowsView.OrderWindowActionsViewModel.OpenProductionMaterials(this.Model.Entity.Id);
        }

        #endregion

        #region OpenBomShippedRecapMethods

        private bool CanOpenBomShippedRecap()
        {
            return !this.Model.Entity.IsNew;
        }

        private void OpenBomShippedRecap()
        {
            // Unlike the other actions this one works by product, so it passes ProductId instead
            // of the row Id.
            Core.ViewModels.OrderRowsView.OrderWindowActionsViewModel.OpenBomShippedRecap(this.Model.Entity.ProductId);
        }

        #endregion

        #region ViewStatusMethods

        private bool CanViewStatus()
        {
            // Viewing status needs a saved row that already has a routing status, plus approval
            // from the shared check.
            return !this.Model.Entity.IsNew && this.Model.HasProductionOrderRowRoutingStatus && Core.ViewModels.OrderRowsView.OrderWindowActionsViewModel.CanViewStatus(this.Model.Entity.Id);
        }

        private void ViewStatus()
        {
            // Besides the row Id, the status view receives this item's shared context and window.
            Core.ViewModels.OrderRowsView.OrderWindowActionsViewModel.ViewStatus(this.Model.Entity.Id, this.DbContext, this.Window);
        }

        #endregion

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            // The base class is disposed first. The guard then makes the release below run only
            // once, and only the disposing path disposes the search view model and drops the
            // lazily built commands.
            base.Dispose(disposing);

            if (!disposedValue)
            {
                if (disposing)
                {
                    this.ProductsSearchListViewModel.Dispose();
                    this._productsSearchListViewModel = null;

                    this._viewPalletsCommand = null;
                    this._showProductionOrderRowRecapCommand = null;
                    this._exportOrderStatusCommand = null;
                    this._viewBomAttachmentsCommand = null;
                    this._openProductionMaterialsCommand = null;
                    this._bomShippedRecapCommand = null;
                    this._viewStatusCommand = null;
                }

                disposedValue = true;
            }
        }

        #endregion
    }
}
