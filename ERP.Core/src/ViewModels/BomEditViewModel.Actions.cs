/*
 * Holds the user actions of the BOM edit view model: opening related windows (material
 * attachments, recap, prototype and version histories, linked productions, notes summary, BCT
 * values, status history), creating an order from the BOM, converting an estimate BOM to
 * production, creating new BOM versions and importing palletizing data from a prototype. Most
 * actions come as a Can… check paired with the action itself, and both read the shared Model,
 * DbContext and Window of the edit view model. Order creation validates and saves the BOM first
 * and then builds the order in its own database context. Version creation clones the BOM, copies
 * its notes and attachments onto the clone, and saves through the shared DbContext.
 */
using ERP.Core.Components;
using ERP.Core.Interfaces;
using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities.Templates.Windows;
using ERP.Core.UserControls.Boms;
using ERP.Core.UserControls.BomRecap;
using ERP.Core.UserControls.CasesOrders;
using ERP.Core.UserControls.LinkedProductions;
using ERP.Core.UserControls.ProductCustomerReferences;
using ERP.Core.ViewModels.AdditionalFields;
using ERP.Core.ViewModels.Boms;
using ERP.Core.ViewModels.Customers;
using ERP.Core.ViewModels.LinkedProductions;
using ERP.Core.ViewModels.OrderRowsViews;
using ERP.Core.ViewModels.Prototypes;
using ERP.Core.ViewModels.Suppliers;
using ERP.Core.ViewModels.Tools;
using ERP.Database;
using ERP.Database.DynaSearchs;
using ERP.Database.Views;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Extensions;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls.Dialogs;
using ERP.Core.UserControls.ApplicationFunctionalities;

namespace ERP.Core.ViewModels
{
    /// <summary>
    /// Represents the View Model for Boms components.
    /// </summary>
    public partial class BomEditViewModel : BaseEditViewModel<BomModel, Bom>
    {
        #region Shared

        /// <summary>
        /// Copies the live notes and attachments of the record oldtableRecordId with the given
        /// entity name onto entity. They are read with AsNoTracking, so the context does not hold
        /// them as the existing rows. TableRecordId is set to -1, they are pointed at the new
        /// entity through EntityObject, and AddRange queues them as additions. Nothing is saved
        /// here, so the caller must save dbContext afterwards for the copies to persist.
        /// </summary>
        public static void _duplicateNotesAndAttachments(ErpDatabaseContainer dbContext, BaseEntity entity, int oldtableRecordId, string entityName)
        {
            // Duplicate notes
            var firstVesionNotes = dbContext.Notes.Where(x => x.TableRecordId == oldtableRecordId)
                .Where(x => x.NoteUsage.EntityName == entityName)
                .Where(x => !x.IsDeleted).AsNoTracking().ToList();
            // remove old raw
            firstVesionNotes.ForEach(x => x.TableRecordId = -1);
            // link to new simulation
            firstVesionNotes.ForEach(x => x.EntityObject = entity);
            // save model
            dbContext.Notes.AddRange(firstVesionNotes);
            // Duplicate attachments
            var firstVesionAttachments = dbContext.Attachments.Where(x => x.TableRecordId == oldtableRecordId)
                .Where(x => x.AttachmentType.EntityName == entityName)
                .Where(x => !x.IsDeleted).AsNoTracking().ToList();
            // remove old raw
            firstVesionAttachments.ForEach(x => x.TableRecordId = -1);
            // link to new simulation
            firstVesionAttachments.ForEach(x => x.EntityObject = entity);
            // save model
            dbContext.Attachments.AddRange(firstVesionAttachments);
        }

        #endregion

        public override void Duplicate(BomModel model)
        {
            // Hands duplication of the model to _duplicate.
            _duplicate(model);
        }

        /// <summary>
        /// Opens a modal, fixed 1000x500 window listing the attachments of the BOM's materials. It
        /// is bound to a view model built from bomModel and owned by this view model's Window.
        /// </summary>
        public void ViewBomAttachments(BomModel bomModel)
        {
            var bomMaterialsAttachmentsViewModel = new BomMaterialsAttachmentsViewModel(bomModel);
            var bomMaterialsAttachments = new BomMaterialsAttachments
            {
                DataContext = bomMaterialsAttachmentsViewModel
            };
            var child = new Child(bomMaterialsAttachments);
            child.SetStaticDimensions(1000, 500);
            child.ShowMaxRestoreButton = false;
            child.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            child.WindowState = WindowState.Normal;
            WindowsManager.OpenWindowDialog(child, Window,
                Properties.Resources.Entities_ProductionOrderRow_Properties_BomAttachments_Label ?? "");
        }
        
        /// <summary>
        /// Bound availability flag for the create-order action; the setter raises change
        /// notification so the bound control refreshes.
        /// </summary>
        public bool IsCreateOrderAvailable
        {
            get => _isCreateOrderAvailable;
            set
            {
                _isCreateOrderAvailable = value;
                NotifyPropertyChanged(nameof(IsCreateOrderAvailable));
            }
        }
        /// <summary>
        /// Combines three conditions: the model-level rule in BomModel.CanCreateOrder, the view
        /// model's IsValid state, and the user's order permission. The permission is read from the
        /// database once and cached in the nullable _hasOrderPermission, so later calls make no
        /// query. When no sensitive menu item is returned, the user is allowed. Example: rule true,
        /// valid true and a menu item with CanAdd false gives false.
        /// </summary>
        public bool CanCreateOrder(BomModel bomModel)
        {
            // Sets the flag from the rule and validity first; the permission check below can only
            // narrow it.
            IsCreateOrderAvailable = BomModel.CanCreateOrder(bomModel) && IsValid;

            if (!_hasOrderPermission.HasValue)
                using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // ReSharper disable once AccessToDisposedClosure
                    var sensibleMenuItem = OrderRowsViewListViewModel.GetSensibleUserMenuItem(db);
                    _hasOrderPermission = sensibleMenuItem == null || sensibleMenuItem.CanAdd;
                }

            IsCreateOrderAvailable = IsCreateOrderAvailable && _hasOrderPermission.Value;
            return IsCreateOrderAvailable;
        }
        /// <summary>
        /// The _isCreatingOrder guard drops repeated invocations while one is still running, and
        /// every early return clears it again. Validation and a successful save must both pass
        /// before the order is built, so the order is created from the persisted BOM.
        /// </summary>
        public async void CreateOrder(BomModel bomModel)
        {
            //there's been some issue down the road with the double click on the button causing 2 orders being opened
            if (_isCreatingOrder) return;
            _isCreatingOrder = true;

            bool valid = await Validate();

            if (!valid)
            {
                _isCreatingOrder = false;
                return;
            }

            bool isSaved = await SaveAsync();
            if (!isSaved)
            {
                _isCreatingOrder = false;
                return;
            }

            // A separate database context is opened for building the order, apart from the view
            // model's DbContext.
            using (var db = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var orderModel = BomModel.CreateOrder(bomModel, db);
                // The window is maximised with manual sizing, so the order form fills the screen
                // and does not size itself to its content.
                var orderAddView = new CasesOrderAdd(null, orderModel);
                var dynaWindow = new AddWindow(orderAddView, false) {WindowState = WindowState.Maximized, SizeToContent = SizeToContent.Manual};

                WindowsManager.OpenWindow(dynaWindow, "Orders.OrderAdd.Title.Label");
            }

            // Clears the guard so the action can run again once the order window has been opened.
            _isCreatingOrder = false;
        }

        /// <summary>
        /// True only when the BOM has a non-zero OriginalBomId and the prototype history view
        /// contains a row for that original BOM. The check queries the views database, not the main
        /// context.
        /// </summary>
        public bool CanOpenPrototypeHistory()
        {
            if (!Model.Entity.OriginalBomId.IsNullOrZero())
                using (var viewsDb = new ViewsDbContext(DatabaseContextManager.ConnectionStringsManager.SelectedViewsConnectionString))
                    return viewsDb.PrototypeHistoriesEditableList.Where(x => x.BomId == Model.Entity.OriginalBomId).Any();
            return false;
        }
        /// <summary>
        /// Opens the history of the main father prototype when the first matching row has one,
        /// otherwise the history of that row's own prototype. If no row exists, nothing opens.
        /// </summary>
        public void OpenPrototypeHistory()
        {
            using (var viewsDb = new ViewsDbContext(DatabaseContextManager.ConnectionStringsManager.SelectedViewsConnectionString))
            {
                var prototype = viewsDb.PrototypeHistoriesEditableList
                    .Where(x => x.BomId == Model.Entity.OriginalBomId).FirstOrDefault();
                if (prototype != null)
                    WindowsManager.OpenWindow(
                        !prototype.MainFatherPrototypeId.IsNullOrZero()
                            ? PrototypesViewListViewModel.GetViewWindow(prototype.MainFatherPrototypeId.Value)
                            : PrototypesViewListViewModel.GetViewWindow(prototype.Id),
                        "Entities.Prototype.Properties.History.Label");
            }
        }

        /// <summary>
        /// Opens a modal bulk editor for customer references that shares this view model's
        /// DbContext and Model. When it closes, the callback re-runs the reference check and raises
        /// change notification for CustomerReference so the displayed value refreshes.
        /// </summary>
        public void OpenProductCustomerReferences()
        {
            var addWindow = new Child(new ProductCustomerReferencesBulkAdd(DbContext, Model));
            addWindow.MinHeight = 500;
            addWindow.MinWidth = 550;
            WindowsManager.OpenWindowDialog(addWindow, this.Window, "Views.MainWindow.Menu.Items.ProductCustomerReferences.Text",
                () =>
                {
                    CheckProductCustomerReferences();
                    Model.NotifyPropertyChanged(nameof(BomModel.CustomerReference));
                });
        }


        /// <summary>
        /// Sends a warning and does not block anything. It fires for a non-generic BOM when there
        /// is more than one non-deleted reference, or when any non-deleted reference belongs to a
        /// customer other than the BOM's. Example: two live references for the BOM's own customer
        /// trigger it, and so does one live reference for another customer. A generic BOM never
        /// triggers it.
        /// </summary>
        public void CheckProductCustomerReferences()
        {
            if (Model.ProductCustomerReferenceComponents.Any()
                && !Model.Entity.IsGeneric
                && (Model.ProductCustomerReferenceComponents.Where(x => !x.IsDeleted).ToList().Count() > 1
                    || Model.ProductCustomerReferenceComponents.Any(x => !x.IsDeleted && x.CustomerId != Model.CustomerId)))
            {
                NotificationAlert.NotificationAlertManager.Send(Properties.Resources.Views_MainWindow_Menu_Items_ProductCustomerReferences_Text ?? "", Properties.Resources.Boms_WarningValidators_MultiProductCustomerReference_Label ?? "");
            }
        }


        /// <summary>
        /// Available to sales agents and to any user who is not a guest.
        /// </summary>
        private bool CanOpenBomRecap()
        {
            return SessionHandler.IsUserSalesAgent || !SessionHandler.IsUserGuest;
        }

        /// <summary>
        /// Opens the recap non-modally and maximized, keyed by the saved entity Id.
        /// </summary>
        public void OpenBomRecap()
        {
            var view = new Child(new UserControls.BomRecap.BomRecap(Model.Entity.Id));

            view.WindowState = WindowState.Maximized;
            view.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            view.SizeToContent = SizeToContent.Manual;

            WindowsManager.OpenWindow(view, "Default.Actions.BomRecap.Button.Text");
        }

        /// <summary>
        /// Allowed only for a BOM already persisted, currently in the estimate status, whose model
        /// passes validation.
        /// </summary>
        private bool CanConvertFromEstimateBom()
        {
            return !Model.Entity.IsNew && Model.BomStatusId == BomStatusModel.GetEstimateStatusId() && Model.Validate();
        }

        /// <summary>
        /// After a yes/no confirmation, moves the BOM to the first production-order status. It then
        /// empties Code before calling SetNewCode, which runs after the status change, and saves
        /// through the shared DbContext. Answering no leaves everything unchanged.
        /// </summary>
        private async Task ConvertFromEstimateBom()
        {
            var areYouSureSettings = new MetroDialogSettings
            {
                AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text"),
            };
            var result = await this.Window.ShowMessageAsync(Properties.Resources.Dialogs_AreYouSure_Message_Text, string.Empty, MessageDialogStyle.AffirmativeAndNegative, areYouSureSettings);
            if (result != MessageDialogResult.Affirmative) return;

            Model.BomStatusId = BomStatusModel.GetFirstProductionOrderStatusId();

            Model.Entity.Code = string.Empty;
            Model.SetNewCode(DbContext);
            Model.Save(DbContext);
        }

        /// <summary>
        /// Gated only by the application setting "Boms.CanCreateVersion".
        /// </summary>
        public bool CanCreateNewVersion()
        {
            return AppSettings.GetValue<bool>("Boms.CanCreateVersion");
        }

        /// <summary>
        /// After confirmation, creates a new version. A main BOM (VersionNumber 0) gets a new child
        /// version. A BOM that is already a version gets a sibling under the same main BOM. Both
        /// branches clone the current BOM, copy its live notes and attachments, generate the
        /// finished-product code and save. Only the main-version branch also strips top-level raw
        /// materials from the clone.
        /// </summary>
        public async Task CreateNewVersion()
        {
            var areYouSureSettings = new MetroDialogSettings
            {
                AffirmativeButtonText = App.Resources.GetByKey("Default.Actions.Yes.Button.Text"),
                NegativeButtonText = App.Resources.GetByKey("Default.Actions.No.Button.Text"),
            };

            var result = await Window.ShowMessageAsync(Properties.Resources.Dialogs_AreYouSure_Message_Text ?? "",string.Empty, MessageDialogStyle.AffirmativeAndNegative, areYouSureSettings);
            if (result != MessageDialogResult.Affirmative) return;

            // If this is the main version
            if (Model.Entity.VersionNumber == 0)
            {
                // The version number is the highest live version number plus one, or 1 when there
                // are none because DefaultIfEmpty supplies 0. Example: live versions 1 and 3 with
                // a deleted 2 give 4. MainFatherBom links the new version to this main BOM.
                var bom = new Bom
                {
                    VersionNumber = Model.Entity.Versions.Where(x => !x.IsDeleted).Select(x => x.VersionNumber).DefaultIfEmpty(0).Max() + 1,
                    IsEnabled = true,
                    MainFatherBom = Model.Entity,
                    CreationCustomerId = Model.Entity.CreationCustomerId
                };

                var bomModel = new BomModel(bom);

                // Fills the new BOM from the current entity; notes and attachments are then copied
                // separately below.
                await bomModel.CloneAsync(Model.Entity);


                // Duplicate notes
                var firstVesionNotes = DbContext.Notes.Where(x => x.TableRecordId == Model.Entity.Id)
                    .Where(x => x.NoteUsage.EntityName == Model.Entity.GetEntityName())
                    .Where(x => !x.IsDeleted).AsNoTracking().ToList();
                // remove old raw
                firstVesionNotes.ForEach(x => x.TableRecordId = -1);
                // link to new simulation
                firstVesionNotes.ForEach(x => x.EntityObject = bom);
                // save model
                DbContext.Notes.AddRange(firstVesionNotes);

                // Captured for the attachment query, which repeats the note-copy steps done just
                // above.
                var oldtableRecordId = Model.Entity.Id;

                // Duplicate attachments
                var firstVesionAttachments = DbContext.Attachments.Where(x => x.TableRecordId == oldtableRecordId)
                    .Where(x => x.AttachmentType.EntityName == Model.Entity.GetEntityName())
                    .Where(x => !x.IsDeleted).AsNoTracking().ToList();
                // remove old raw
                firstVesionAttachments.ForEach(x => x.TableRecordId = -1);
                // link to new simulation
                firstVesionAttachments.ForEach(x => x.EntityObject = bom);
                // save model
                DbContext.Attachments.AddRange(firstVesionAttachments);

                // Calculation unused Materials
                bomModel.IsEnabled = true;
                // Selects top-level materials (no parent material) whose product type is a raw
                // material. ToList materializes the selection so the later Remove and HardDelete
                // loops work on a fixed set.
                var materialsToDelete = bomModel.Entity.BomMaterials.Where(x => x.ParentBomMaterialId == null).Where(x => x.ProductTypeDefinition.IsRawMaterial).ToList();
                foreach (var material in materialsToDelete)
                {
                    var materialModel = new BomMaterialModel(material);
                    // Removed from the model before saving, so the saved version does not carry
                    // them.
                    materialModel.Remove();
                }
                
                // The finished-product code is generated before the save so it is stored with the
                // new BOM.
                bom.GenerateFinProdCode(DbContext);
                // save model
                bomModel.Save(DbContext);

                // Delete unused materials
                foreach (var material in materialsToDelete)
                {
                    var materialModel = new BomMaterialModel(material);
                    // After the save, the same materials are hard-deleted through the shared
                    // DbContext.
                    materialModel.HardDelete(true,DbContext);
                }

                // Reports the new version number between two resource strings.
                NotificationAlert.NotificationAlertManager.Send("",Properties.Resources.Boms_BomAttachmentNewFromAttachmentModal_AttachmentWithVersion_Label + bom.VersionNumber + Properties.Resources.Boms_BomAttachmentNewFromAttachmentModal_AttachmentCreatedSuccessfully_Label);
            }
            else
            {
                // Branch for a BOM that is already a version; without a main father nothing is
                // created.
                if (Model.Entity.MainFatherBomId == null) return;

                var mainVersionModel = new BomModel(Model.Entity.MainFatherBom);

                // Numbering is taken from the main BOM's live versions. Example: live versions 1
                // and 2 give 3.
                int lastVersionNumber = Model.Entity.MainFatherBom.Versions.Where(x => !x.IsDeleted).Max(x => x.VersionNumber) + 1;

                // The new version hangs off the same main BOM as the current one but is cloned
                // from the current version; its raw materials are kept.
                var bom = new Bom
                {
                    VersionNumber = lastVersionNumber,
                    IsEnabled = true,
                    MainFatherBom = Model.Entity.MainFatherBom,
                    CreationCustomerId = Model.Entity.CreationCustomerId
                };

                var bomModel = new BomModel(bom);
                await bomModel.CloneAsync(Model.Entity);

                // Duplicate notes
                var firstVesionNotes = DbContext.Notes.Where(x => x.TableRecordId == Model.Entity.Id )
                    .Where(x => x.NoteUsage.EntityName == Model.Entity.GetEntityName())
                    .Where(x => !x.IsDeleted).AsNoTracking().ToList();
                // remove old raw
                firstVesionNotes.ForEach(x => x.TableRecordId = -1);
                // link to new simulation
                firstVesionNotes.ForEach(x => x.EntityObject = bom);
                // save model
                DbContext.Notes.AddRange(firstVesionNotes);
                
                // Duplicate attachments
                var oldTableRecordId = Model.Entity.Id;
                var firstVesionAttachments = DbContext.Attachments.Where(x => x.TableRecordId == oldTableRecordId)
                    .Where(x => x.AttachmentType.EntityName == Model.Entity.GetEntityName())
                    .Where(x => !x.IsDeleted).AsNoTracking().ToList();
                // remove old raw
                firstVesionAttachments.ForEach(x => x.TableRecordId = -1);
                // link to new simulation
                firstVesionAttachments.ForEach(x => x.EntityObject = bom);
                // save model
                DbContext.Attachments.AddRange(firstVesionAttachments);

                bom.GenerateFinProdCode(DbContext);
                // save model
                bomModel.Save(DbContext);

                NotificationAlert.NotificationAlertManager.Send("",Properties.Resources.Boms_BomAttachmentNewFromAttachmentModal_AttachmentWithVersion_Label + bom.VersionNumber + Properties.Resources.Boms_BomAttachmentNewFromAttachmentModal_AttachmentCreatedSuccessfully_Label);
            }
        }

        /// <summary>
        /// A main BOM offers its history only when it has at least one live version; a version BOM
        /// always offers it.
        /// </summary>
        public bool CanOpenBomVersionsHistory()
        {
            if (Model.Entity.VersionNumber == 0)
            {
                return Model.Entity.Versions.Any(x => !x.IsDeleted);
            }

            return true;
        }

        /// <summary>
        /// Opens the version history non-modally for this BOM's Id.
        /// </summary>
        public async Task OpenBomVersionsHistory()
        {
            var bomVersionsHistory = new BomVersionsHistory(Model.Entity.Id);
            var view = new Child(bomVersionsHistory);
            view.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            view.WindowState = WindowState.Normal;
            WindowsManager.OpenWindow(view, "BomEdit.BomVersionsHistory.Label");
        }

        /// <summary>
        /// Enabled only for the two customized installations checked here.
        /// </summary>
        private bool CanOpenLinkedProductions()
        {
            return CustomizedCode.IsBrivevo() || CustomizedCode.IsRennebex();
        }

        /// <summary>
        /// The list is bound to the view model's existing
        /// LinkedProductionsInnerEditableListViewModel, so edits made in the window act on that
        /// shared instance. The window opens through OpenWindowNoDispose at a fixed 800x800.
        /// </summary>
        private void OpenLinkedProductions()
        {
            var bomLinkedProductionsInnerEditableList = new LinkedProductionsInnerEditableList
            {
                DataContext = LinkedProductionsInnerEditableListViewModel
            };


            bomLinkedProductionsInnerEditableList.Width = 800;
            bomLinkedProductionsInnerEditableList.Height = 800;
            var view = new Child(bomLinkedProductionsInnerEditableList);

            WindowsManager.OpenWindowNoDispose(view, ERP.Core.Properties.Resources.Entities_Bom_Properties_Addons_Label);
        }


        /// <summary>
        /// Opens a fixed 800x800 notes summary built on the current entity and the shared
        /// DbContext.
        /// </summary>
        private void OpenBomNotesSummary()
        {
            var bomNotesSummary = new UserControls.Boms.BomNotesSummary(Model.Entity, DbContext);
            bomNotesSummary.Width = 800;
            bomNotesSummary.Height = 800;
            var view = new Child(bomNotesSummary);
            WindowsManager.OpenWindow(view, "Entities.Bom.Properties.NotesSummary.Label");
        }

        /// <summary>
        /// Filled by _checkMissingBctCalcValues; it is a plain auto-property, so change
        /// notification is raised by hand there.
        /// </summary>
        public string BctParamWarningString { get; set; }

        /// <summary>
        /// Builds the warning from the content weight, the stacks per pallet (0 when null) and
        /// whether any non-deleted BCT values exist. It then notifies so the bound warning text
        /// updates.
        /// </summary>
        private async Task _checkMissingBctCalcValues()
        {
            BctParamWarningString = BomDetailBctValueModel.CheckMissingBctCalcValues(Model.Entity.BomDetail.ContentWeightKg, Model.Entity.BomDetail.BctStacksPerPallet ?? 0, Model.Entity.BomDetailBctValues.Any(x => !x.IsDeleted));
            NotifyPropertyChanged(nameof(BctParamWarningString));
        }

        /// <summary>
        /// Available only when at least one non-deleted BCT calculation parameter exists in the
        /// database.
        /// </summary>
        public bool CanOpenBomDetailBctValues()
        {
            if (!DbContext.BctCalculationParams.Any(x => !x.IsDeleted))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Opens a non-modal 650x500 window on the current model and the shared DbContext.
        /// </summary>
        public async Task OpenBomDetailBctValues()
        {
            var view = new Child(new BomDetailBctValues(Model, true, null, DbContext));
            view.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            view.SetStaticDimensions(650,500);
            WindowsManager.OpenWindow(view, "Views.MainWindow.Menu.Items.BctCalculationParams.Text");
        }

        /// <summary>
        /// Opens a modal status history that sizes itself to content, with the width set to 600.
        /// </summary>
        public async Task OpenBomStatusesHistory()
        {
            var bomStatusesHistoryList = new BomStatusesHistoryViewList(Model.Entity.Id);
            var child = new Child(bomStatusesHistoryList);
            child.SizeToContent = SizeToContent.WidthAndHeight;
            child.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            child.ShowMaxRestoreButton = false;
            child.WindowState = WindowState.Normal;
            child.Width = 600;
            WindowsManager.OpenWindowDialog(child, Window, "Default.Tooltips.History.Text");
        }

        /// <summary>
        /// All of these must hold: the BOM comes from an original BOM, a routing is selected and it
        /// is the last machine, the prototype has palletization data, and the palletization warning
        /// is active.
        /// </summary>
        public bool CanImportPrototypePalletizingData()
        {
            return Model.Entity.OriginalBomId != null && SelectedBomRoutingEditViewModel != null && SelectedBomRoutingEditViewModel.IsLastMachine && HasPrototypePallettization && ShouldShowWarningForPrototypePallettization;
        }
        
        /// <summary>
        /// Takes the first non-deleted prototype of the original BOM and reads OriginalBomId.Value,
        /// so OriginalBomId must be non-null, as CanImportPrototypePalletizingData ensures. It
        /// copies the pallet type (0 when null) and the pallet dimensions, layering, quantities,
        /// strapping and wrapping onto the selected routing. When no prototype is found, nothing
        /// changes.
        /// </summary>
        public async Task ImportPrototypePalletizingData()
        {
            var proptotypeForBom = DbContext.Prototypes.Where(x => !x.IsDeleted && x.BomId == Model.Entity.OriginalBomId.Value).FirstOrDefault();
            if (proptotypeForBom != null)
            {
                PalletTypesSearchListViewModel.SetSelectedModel(proptotypeForBom.PalletTypeId.GetValueOrDefault());

                // BomRouting
                SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.PalletOverallWidth = proptotypeForBom.PalletOverallWidth;
                SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.PalletOverallLength = proptotypeForBom.PalletOverallLength;
                SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.PalletOverallHeight = proptotypeForBom.PalletOverallHeight;
                SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.BundlesPerLayer = proptotypeForBom.BundlesPerLayer;
                SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.LayersPerPallet = proptotypeForBom.LayersPerPallet;
                SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.QuantityPerPallet = proptotypeForBom.QuantityPerPallet;
                SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.QuantityPerBundle = proptotypeForBom.QuantityPerBundle;
                SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.PalletSchema = proptotypeForBom.PalletSchema;
                SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.IsPalletStrapped = proptotypeForBom.IsPalletStrapped;
                SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.StrappingTypeId = proptotypeForBom.StrappingTypeId;
                SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.IsPalletWrapped = proptotypeForBom.IsPalletWrapped;
                SelectedBomRoutingEditViewModel.Model.Entity.BomRouting.WrappingTypeId = proptotypeForBom.WrappingTypeId;

                // Warnings
                ImportPrototypePalletizingDataCommand.RaiseCanExecuteChanged();
                // These notifications and the command refresh let the routing view and the warning
                // state re-evaluate with the imported values.
                NotifyPropertyChanged(nameof(SelectedBomRoutingEditViewModel));
                NotifyPropertyChanged(nameof(ShouldShowWarningForPrototypePallettization));
            }
        }

        /// <summary>
        /// Runs base initialization before the prototype check, which reads the loaded model.
        /// </summary>
        public override void InitializeViewModel()
        {
            base.InitializeViewModel();

            CheckForPrototype();

            //Bom tree view in QualeTro exceeds operation limit => When retrieving the BOM, we load the additional fields related to it manually 
            if (CustomizedCode.IsQualeTro())
            {
                // Explicitly loads this BOM's live additional fields with their definitions into
                // the context for the customized installation checked above.
                DbContext.AdditionalFields.Where(x => x.RecordId == Model.Entity.Id && !x.IsDeleted).Include(x => x.AdditionalFieldDefinition).Load();

                var cont = 0;
                // Calls GetOrCreateAdditionalField once for each index from 0 up to the number of
                // live definitions for this table. The count is queried again on every pass of the
                // loop.
                while (cont < DbContext.AdditionalFieldDefinitions.Where(x => x.TableId == Model.Table.Id && !x.IsDeleted).Count())
                {
                    AdditionalFieldsViewModel<Bom, BomModel>.GetOrCreateAdditionalField(DbContext.AdditionalFields, DbContext.AdditionalFieldDefinitions, cont, Model);
                    cont++;
                }
            }
        }

        /// <summary>
        /// Returns a filter on the color of the first layer present, checked in this order:
        /// outerliner, flute 1, innerliner 1, flute 2, innerliner 2, flute 3, innerliner 3. A layer
        /// counts as present when its Id is non-zero, but the filter compares its color Id.
        /// Example: with no outerliner and flute 1 set, candidates must share Flute1ColorId. With
        /// no layer present the filter accepts every item.
        /// </summary>
        private Expression<Func<QualityDynaSearchItem, bool>> _getHasEqualFirstPaperWhereExpression(QualityDynaSearchItem quality)
        {
            if (!quality.OuterlinerId.IsNullOrZero())
                return x => x.OuterlinerColorId == quality.OuterlinerColorId;
            if (!quality.Flute1Id.IsNullOrZero())
                return x => x.Flute1ColorId == quality.Flute1ColorId;
            if (!quality.Innerliner1Id.IsNullOrZero())
                return x => x.Innerliner1ColorId == quality.Innerliner1ColorId;
            if (!quality.Flute2Id.IsNullOrZero())
                return x => x.Flute2ColorId == quality.Flute2ColorId;
            if (!quality.Innerliner2Id.IsNullOrZero())
                return x => x.Innerliner2ColorId == quality.Innerliner2ColorId;
            if (!quality.Flute3Id.IsNullOrZero())
                return x => x.Flute3ColorId == quality.Flute3ColorId;
            if (!quality.Innerliner3Id.IsNullOrZero())
                return x => x.Innerliner3ColorId == quality.Innerliner3ColorId;
            return x => true;
        }
    }
}
