using ERP.Core.Models;
using ERP.Core.UserControls.ApplicationFunctionalities;
using ERP.Core.UserControls.PurchaseOrders;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.ComboBoxItems;
using ERP.Domain.Components;
using ERP.Domain.Helpers;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.ViewModels.OrderRecap.OrderRecapItems
{
    /// <summary>
    /// Classe di tipo OrderItemViewModel per definire la viewmodel dell'elemento purchase order di Riepilogo ordine di modulo Order.
    /// </summary>
    public class PurchaseOrderRowsOrderItemViewModel : BaseOrderRecapItemViewModel<ProductionOrderRowModel, ProductionOrderRow>
    {
        #region Property

        /// <summary>
        /// [Viene usato]
        /// Membro per memorizzare la lista dei gruppi di prodotto collegati all'utente. Viene passato agli elementi dell'entity framework come condizione per
        /// individuare solo i gruppi di prodotto.
        /// </summary>
        private List<int> _userProductGroups;

        /// <summary>
        /// Membro per memorizzare la visibilità dell'elemento di Riepilogo ordine di modulo Order. Per questo model è sempre visibile.
        /// </summary>
        public override bool IsVisible { get => true; set { } }

        /// <summary>
        /// Check se il membro is active è true or false. Attivo se ci sono righe di ordine fornitore collegate.
        /// </summary>
        public override bool IsActive { get => PurchaseOrderRowModels.Any(); set { } }

        /// <summary>
        /// Membro per memorizzare la lista dei purchase order rows.
        /// </summary>
        private List<PurchaseOrderRowModel> _purchaseOrderRowModels;

        /// <summary>
        /// Lista di righe di ordine fornitore associate al model (ProductionOrderRows)
        /// </summary>
        public List<PurchaseOrderRowModel> PurchaseOrderRowModels
        {
            // The list is loaded once and cached; later reads never hit the database again, so it
            // reflects the state at first access until the cache field is reset.
            get
            {
                // Only a null cache triggers a load, so an empty result stays cached as an empty
                // list and is not queried again.
                if (_purchaseOrderRowModels == null)
                {
                    // A short-lived context is opened per load; AsNoTracking and ToList
                    // materialise the rows before it is disposed, so the models hold detached
                    // entities.
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        if (Model != null)
                        {
                            // The subcontracting flag splits rows into two disjoint sets: a row
                            // counts as subcontracted if its requirement has a subcontractor work
                            // or its order reason is marked as such, otherwise it belongs to the
                            // ordinary set. An empty product-group list means no group
                            // restriction; a null list would throw here.
                            _purchaseOrderRowModels = dbContext.PurchaseOrderRows.Where(x => x.ProductionOrderRowId == Model.Entity.Id && !x.IsDeleted &&
                                                                                               (isSubcontractorWork ? (x.Requirement.SubcontractorWorkId != null || x.PurchaseOrder.PurchaseOrderReason.IsSubcontractorWork) :
                                                                                                (x.Requirement.SubcontractorWorkId == null && !x.PurchaseOrder.PurchaseOrderReason.IsSubcontractorWork)))
                                                                    .Where(x => _userProductGroups.Any() ? _userProductGroups.Contains(x.Product.ProductGroupId) : true)
                                                                    .Include(x => x.PurchaseOrder)
                                                                    .Include(x => x.Product.ProductGroup.Material)
                                                                    .Include(x => x.MainMeasureUnit)
                                                                    .Include(x => x.AlternativeMeasureUnit)
                                                                    .Include(x => x.InvoiceMeasureUnit)
                                                                    .Include(x => x.Arrivals)
                                                                    .AsNoTracking()
                                                                    .ToList()
                                                                    .Select(x => new PurchaseOrderRowModel(x))
                                                                    .ToList();
                        }
                        else
                        {
                            // With no model the property yields an empty list rather than null, so
                            // the counts and IsActive can always call Count and Any.
                            _purchaseOrderRowModels = new List<PurchaseOrderRowModel>();
                        }
                    }
                }

                // The counting properties all enumerate this same cached list, so they agree with
                // each other.
                return _purchaseOrderRowModels;
            }
        }

        /// <summary>
        /// Dizionario con chiave supplier e valore lista di purchase order rows
        /// </summary>
        public Dictionary<Supplier, List<PurchaseOrderRowModel>> _supplierPurchaseOrderRowModels;

        /// <summary>
        /// Dizionario di lista di righe di ordine fornitori associate al model (ProductionOrderRows) raggruppata per supplier
        /// </summary>
        public Dictionary<Supplier, List<PurchaseOrderRowModel>> SupplierPurchaseOrderRowModels
        {
            // This grouping runs its own query with the same filters as PurchaseOrderRowModels,
            // and keeps its own separate cache; changing one filter without the other makes the
            // grouped view and the counts disagree.
            get
            {
                // Cached like the flat list; the NotifyPropertyChanged raised after editing does
                // not clear this field, so the getter returns the cached dictionary.
                if (_supplierPurchaseOrderRowModels == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        if (Model != null)
                        {
                            // Rows are grouped in memory by SupplierId, then each key is resolved
                            // with Suppliers.Find on the still-open context, one lookup per
                            // supplier; the resulting Supplier instances are the dictionary keys,
                            // so they compare by reference.
                            _supplierPurchaseOrderRowModels = dbContext.PurchaseOrderRows.Where(x => x.ProductionOrderRowId == Model.Entity.Id && !x.IsDeleted &&
                                                                                                    (isSubcontractorWork ? (x.Requirement.SubcontractorWorkId != null || x.PurchaseOrder.PurchaseOrderReason.IsSubcontractorWork) :
                                                                                                     (x.Requirement.SubcontractorWorkId == null && !x.PurchaseOrder.PurchaseOrderReason.IsSubcontractorWork)))
                                                                        .Where(x => _userProductGroups.Any() ? _userProductGroups.Contains(x.Product.ProductGroupId) : true)
                                                                        .Include(x => x.PurchaseOrder.Supplier)
                                                                        .Include(x => x.Product.ProductGroup.Material)
                                                                        .Include(x => x.MainMeasureUnit)
                                                                        .Include(x => x.AlternativeMeasureUnit)
                                                                        .Include(x => x.InvoiceMeasureUnit)
                                                                        .Include(x => x.Arrivals)
                                                                        .AsNoTracking()
                                                                        .ToList()
                                                                        .Select(x => new PurchaseOrderRowModel(x))
                                                                        .GroupBy(x => x.Entity.PurchaseOrder.SupplierId)
                                                                        .ToDictionary(x => dbContext.Suppliers.Find(x.Key), x => x.ToList());
                        }
                        else
                        {
                            // No model gives an empty dictionary, never null.
                            _supplierPurchaseOrderRowModels = new Dictionary<Supplier, List<PurchaseOrderRowModel>>();
                        }
                    }
                }

                // The dictionary is built inside the using block, so every Find runs before the
                // context is disposed.
                return _supplierPurchaseOrderRowModels;
            }
            
        }
        /// <summary>
        /// Numero righe di ordine fornitore collegate all'elemento di produzione
        /// </summary>
        public int PurchaseOrderRows => PurchaseOrderRowModels.Count;

        /// <summary>
        /// Numero di righe di ordine collegate all'elemento di produzione chiuse.
        /// </summary>
        public int ClosedPurchaseOrderRows => PurchaseOrderRowModels.Where(x => x.Entity.IsClosed).Count();

        /// <summary>
        /// Numero di righe di ordine collegate all'elemento di produzione riferite a materiali.
        /// </summary>
        public int RawMaterialPurchaseOrderRows
        {
            // Counts rows whose material belongs to one of seven product types read from
            // ProductGroupProductTypes; the set is rebuilt on every read.
            get
            {
                int cartonSheetId = ProductGroupProductTypes.CorrugatedSheet,
                    foldingCartonId = ProductGroupProductTypes.FoldingCarton,
                    semifinishedSheetsId = ProductGroupProductTypes.SemifinishedSheets,
                    semifinishedPrintedSheetsId = ProductGroupProductTypes.SemifinishedPrintedSheets,
                    semifinishedPiecesId = ProductGroupProductTypes.SemifinishedPieces,
                    pairedSemifinishedId = ProductGroupProductTypes.PairedSemifinished,
                    finishedGoodId = ProductGroupProductTypes.FinishedGood;

                List<int> materialIds = new List<int> { cartonSheetId, foldingCartonId, semifinishedSheetsId, semifinishedPrintedSheetsId,
                                                        semifinishedPiecesId, pairedSemifinishedId, finishedGoodId };

                // The product id and deletion conditions repeat filters already applied when the
                // list was loaded. Dereferencing Model.Entity here assumes a non-null Model; with
                // a null Model the list is empty, so the lambda never runs.
                return PurchaseOrderRowModels.Where(x => (x.Entity.ProductionOrderRowId == Model.Entity.Id && !x.Entity.IsDeleted &&
                                                materialIds.Contains(x.Entity.Product.ProductGroup.Material.ProductTypeId)))
                                            .Count();
            }
        }
        /// <summary>
        /// Numero di righe di ordine collegate all'elemento di produzione in ritardo.
        /// </summary>
        public int LatePurchaseOrderRows => PurchaseOrderRowModels.Where(x => x.IsLate).Count();

        /// <summary>
        /// Proprietà per indicare se gli elementi sono stati generati da un ordine interno di tipo Sottocontrazione
        /// </summary>
        public bool isSubcontractorWork { get; set; }

        #endregion Property

        #region Constructor

        /// <summary>
        /// Costruttore del viewmodel OrderItemViewModel
        /// </summary>
        /// <param name="model"></param>
        public PurchaseOrderRowsOrderItemViewModel(ProductionOrderRowModel model, List<int> userProductGroups, bool isSubcontractorWork) : base(model)
        {
            // Both values must be set before the first read of the lazy lists, since the query
            // captures them at load time.
            this.isSubcontractorWork = isSubcontractorWork;
            _userProductGroups = userProductGroups;
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Se can open è abilitato ad aprire l'elemento.
        /// </summary>
        /// <param name="productionOrderRow"></param>
        /// <returns></returns>
        public override bool CanOpen(ProductionOrderRowModel productionOrderRow)
        {
            return base.CanOpen(productionOrderRow);
        }

        /// <summary>
        /// Proprietà per aprire l'elemento.
        /// </summary>
        /// <param name="productionOrderRow"></param>
        public override void OpenCommand(ProductionOrderRowModel productionOrderRow)
        {
            base.OpenCommand(productionOrderRow);
        }

        /// <summary>
        /// Apertura elemento in modifica.
        /// </summary>
        public override void OpenItemEdit(int? id)
        {
            // A null menu item is treated as unrestricted; only an item that exists and denies
            // editing blocks the open.
            var userInterface = SensibleMenuItemHelper.GetSensibleUserMenuItem("ERP.Core.UserControls.PurchaseOrdersView.PurchaseOrdersViewList");
            if (userInterface == null || userInterface.CanEdit)
            {
                // Without an id nothing opens and no warning is shown.
                if (id.HasValue)
                    WindowsManager.OpenWindow(new UserControls.ApplicationFunctionalities.Templates.Windows.EditWindow(new PurchaseOrderEdit(null, id.Value, false), false),
                                              Properties.Resources.PurchaseOrders_PurchaseOrderEdit_Title_Label,
                                              () =>
                                              {
                                                  // On close, change is raised for the grouped
                                                  // property so the view rereads it.
                                                  NotifyPropertyChanged("SupplierPurchaseOrderRowModels");
                                              });
            }
            else
            {
                // Shown when the user has the menu item but lacks edit rights.
                NotificationAlert.NotificationAlertManager.Send(Properties.Resources.Default_Messages_Warning_Label, Properties.Resources.ApplicationFunctionalities_Action_CannotExecute_Text, Notification.Wpf.NotificationType.Error);
            }
        }
        #endregion
    }
}
