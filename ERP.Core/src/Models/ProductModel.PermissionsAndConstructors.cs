/*
 * Computed permission and status flags for a product, where most getters open their own
 * short-lived database context on the selected connection string and skip rows marked IsDeleted.
 * Because nothing is cached, each read of a getter runs its queries again. Several flags build on
 * each other: CanEditDimensions falls back on NoRowsOrStock, and both NoRowsOrStock and
 * CanDeleteProduct compare the product group's material type with configured cutter and cliche
 * ids. The constructors delegate to BaseModel, and InitializeModel seeds new products and decides
 * which tool sections are shown. GetAvailablePallets is a static query builder that runs on the
 * caller's context.
 */
using ERP.Core.Components;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using Humanizer;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;


namespace ERP.Core.Models
{
    public partial class ProductModel : BaseModel<Product, IGenericTable<ITableField>>
    {
        /// <summary>
        /// True when a non-deleted counter on this table is conditioned on the ProductGroupId field
        /// and lists this product's group id among its semicolon-separated values.
        /// </summary>
        public bool HasCounter
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Select projects the id, so a missing ProductGroupId field yields the default
                    // 0 rather than null, and only counters whose condition field id is 0 could
                    // then match.
                    int? tablefieldId = dbContext.TableFields.Where(x => x.TableId == this.Table.Id && x.Name == "ProductGroupId").Select(x => x.Id).FirstOrDefault();
                    // If ProductGroupId is null, the interpolation gives an empty string, which
                    // can never match because empty entries are dropped at the split.
                    string valueCondition = $"{Entity.ProductGroupId}";
                    List<Counter> counters = dbContext.Counters.Where(x => x.TableId == this.Table.Id && x.ConditionTableFieldId == tablefieldId && !x.IsDeleted).ToList();

                    foreach (Counter counter in counters)
                    {
                        // Example: "3;12;" splits to "3", "12" and "", and the empty entry is
                        // dropped. Group 12 matches but group 1 does not, because whole tokens are
                        // compared, not substrings. A null condition gives an empty list.
                        List<string> values = (counter.TableFieldValueConditions ?? "").Split(';').Where(y => y != "").ToList();
                        if (values.Any(x => x == valueCondition))
                        {
                            return true;
                        }
                    }

                    return false;
                }
            }
        }

        //10/06/2020 - Inserimento permessi: se l'utente ha il permesso di modificare le dimensioni la pagina di modifica dell'articolo è editabile
        public bool CanEditDimensions
        {
            // Three checks are tried in order: a per-user secure-field grant, then a global
            // setting, then a fallback based on how the product is used.
            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // The grant only counts when it is visible and not read-only. A visible but
                    // read-only grant falls through to the later checks.
                    bool isVisible = dbContext.UserSecureFields.Any(x => !x.IsDeleted && x.SecureField.Name == "ProductDimensionsModifier" &&  x.UserId == SessionHandler.CurrentSession.UserId && x.IsVisible == true && x.IsReadOnly == false);

                    if (isVisible)
                    {
                        return true;
                    }
                }

                // When true, this setting unlocks dimension editing for every user.
                bool mustEditDimensions = AppSettings.GetValue<bool>("ManufacturingInformations.CanEditProductDimensions");
                if (mustEditDimensions)
                {
                    return true;
                }

                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    bool isUsedInBom = dbContext.BomComponents.Any(x => !x.IsDeleted && x.ProductId == Entity.Id);

                    // The fallback needs the product to be absent from all non-deleted BOM
                    // components, without checking whether the parent BOM is deleted, and
                    // NoRowsOrStock to hold.
                    return !isUsedInBom && NoRowsOrStock;
                }
            }
        }
        // Utilizzata per visibilità dei dati relativi alla scheda di produzione dell'articolo
        public bool HasProductSheetDetail
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    bool hasProductSheetDetails = dbContext.ProductSheetDetails.Where(x => x.ProductId == Entity.Id).Where(x => !x.IsDeleted).Any();

                    return hasProductSheetDetails;
                }
            }
        }

        public DateTime? FirstPurchaseOrderRowDeliveryDate
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // No ordering is applied, so the date comes from whichever open, non-deleted
                    // row the database returns first, not necessarily the earliest delivery.
                    var orderrow = dbContext.PurchaseOrderRows.FirstOrDefault(x => !x.IsDeleted && x.ProductId == Entity.Id && !x.IsClosed);
                    if (orderrow is not null)
                    {
                        return orderrow.DeliveryDate;
                    }
                    return null;
                }
            }
        }

        public bool CanDeleteProduct
        {
            get
            {
                // An unsaved product cannot be referenced yet, so no queries are needed.
                if (Entity.IsNew)
                {
                    return true;
                }

                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Each check is a separate query, and all of them run even when an earlier one
                    // already found a reference.
                    bool isPartOfPurchaseOrderRows = dbContext.PurchaseOrderRows.Any(x => !x.IsDeleted && x.ProductId == Entity.Id);
                    bool isPartOfReservations = dbContext.ReservationRows.Any(x => !x.IsDeleted && x.ProductId == Entity.Id);
                    bool isPartOfProductTransactionRows = dbContext.ProductTransactionRows.Any(x => !x.IsDeleted && x.ProductId == Entity.Id);
                    bool isPartOfPalletMovements = dbContext.PalletMovements.Any(x => !x.IsDeleted && x.ProductId == Entity.Id);
                    // A BOM component only blocks deletion while its parent BOM is also not
                    // deleted.
                    bool isUsedInBoms = dbContext.BomComponents.Any(x => !x.IsDeleted && x.ProductId == Entity.Id && !x.Bom.IsDeleted);
                    // A routing material only blocks deletion if its routing is linked to at least
                    // one live component inside a live BOM.
                    bool isUsedInBomRoutingMaterials = dbContext.BomRoutingMaterials.Any(x => !x.IsDeleted && x.ProductId == Entity.Id &&
                        x.BomRouting.BomComponents.Any(y => !y.IsDeleted && !y.Bom.IsDeleted));
                    bool isUsedInPaperTypeProductRanges = dbContext.PaperTypeProductRanges.Any(x => !x.IsDeleted && x.ProductId == Entity.Id);
                    bool isUsedInContractRow = dbContext.ContractRows.Any(x => !x.IsDeleted && x.ProductId == Entity.Id);

                    bool isUsedInStereoDefinition = false;
                    // A missing group or material means the product is not treated as a cutter,
                    // matching the null checks used in InitializeModel.
                    ProductGroup productGroup = dbContext.ProductGroups.Include(nameof(ProductGroup.Material)).Where(x => x.Id == Entity.ProductGroupId).FirstOrDefault();
                    int productTypeCutterId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Cutter");
                    if (productGroup?.Material?.ProductTypeId == productTypeCutterId)
                    {
                        // Only cutter products are checked here: they are blocked by a live stereo
                        // definition that uses them as its cutter and whose own product is not
                        // deleted.
                        isUsedInStereoDefinition = dbContext.StereoDefinitions.Any(x => !x.IsDeleted && !x.Product.IsDeleted && x.CutterId == Entity.Id);
                    }

                    // Any single live reference makes the product undeletable.
                    return !isPartOfPurchaseOrderRows &&
                        !isPartOfReservations &&
                        !isPartOfProductTransactionRows &&
                        !isPartOfPalletMovements &&
                        !isUsedInBoms &&
                        !isUsedInStereoDefinition &&
                        !isUsedInBomRoutingMaterials &&
                        !isUsedInPaperTypeProductRanges &&
                        !isUsedInContractRow;
                }
            }
        }

        public bool ShouldShowUpdateBomAfterSave
        {
            get => _shouldShowUpdateBomAfterSave;
            // The setter notifies even when the value is unchanged, so bound views refresh on
            // every assignment.
            set
            {
                _shouldShowUpdateBomAfterSave = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// True when the product has no open commitments and exactly zero administrative stock,
        /// with shortcuts that skip those checks.
        /// </summary>
        public bool NoRowsOrStock
        {
            get
            {
		// Four customer-specific super-user checks in CustomizedCode each return true before any
		// database access.
		if(CustomizedCode.IsPapeleraSuperUser())
		{
		    return true;
		}

                if(CustomizedCode.IsRalvatiaSuperUser())
                {
                    return true;
                }

                if (CustomizedCode.IsZalviFenSuperUser())
                {
                    return true;
                }

                if(CustomizedCode.IsEmpacarSuperUser())
                {
                    return true;    
                }

                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    int requestMade = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:RequestMade");
                    int productTypeCutterId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Cutter");
                    int productTypeClicheId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Cliche");
                    // Unlike CanDeleteProduct, this lookup ignores deleted groups. A missing group
                    // or material gives a null type, which IsNullOrZero treats like zero.
                    int? productTypeId = dbContext.ProductGroups.Include(nameof(ProductGroup.Material)).Where(x => x.Id == Entity.ProductGroupId && !x.IsDeleted).Select(x => x.Material.ProductTypeId).FirstOrDefault();
                    // Cutters and cliches are always treated as free of rows and stock.
                    if (!productTypeId.IsNullOrZero() && (productTypeId == productTypeCutterId || productTypeId == productTypeClicheId))
                    {
                        return true;
                    }

                    // Only open purchase order and reservation rows count, and requirements only
                    // count while in the RequestMade status.
                    bool isUsedInPurchaseOrderRows = dbContext.PurchaseOrderRows.Any(x => !x.IsDeleted && x.ProductId == Entity.Id && !x.IsClosed);
                    bool isUsedInRequirements = dbContext.Requirements.Any(x => !x.IsDeleted && x.ProductId == Entity.Id && x.StatusId == requestMade);
                    bool isUsedInReservationRows = dbContext.ReservationRows.Any(x => !x.IsDeleted && x.ProductId == Entity.Id && !x.IsClosed);

                    // The stock must be exactly zero, so both positive and negative stock return
                    // false.
                    return !isUsedInPurchaseOrderRows &&
                        !isUsedInRequirements &&
                        !isUsedInReservationRows &&
                        AdministrativeStock == decimal.Zero;
                }
            }
        }

        /// <summary>
        /// Stricter than NoRowsOrStock: closed rows and requirements in any status also block, and
        /// there is no super-user bypass.
        /// </summary>
        public bool CanEditProductGroup
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    bool isUsedInBom = dbContext.BomComponents.Any(x => !x.IsDeleted && x.ProductId == Entity.Id);
                    bool isUsedInProductTransactionRows = dbContext.ProductTransactionRows.Any(x => !x.IsDeleted && x.ProductId == Entity.Id);
                    bool isUsedInPurchaseOrderRows = dbContext.PurchaseOrderRows.Any(x => !x.IsDeleted && x.ProductId == Entity.Id);
                    bool isUsedInRequirements = dbContext.Requirements.Any(x => !x.IsDeleted && x.ProductId == Entity.Id);
                    bool isUsedInReservationRows = dbContext.ReservationRows.Any(x => !x.IsDeleted && x.ProductId == Entity.Id);

                    return !isUsedInBom &&
                        !isUsedInProductTransactionRows &&
                        !isUsedInPurchaseOrderRows &&
                        !isUsedInRequirements &&
                        !isUsedInReservationRows;
                }
            }
        }

        public static IQueryable<Pallet> GetAvailablePallets(int productId, DateTime? documentDate, int? depositId, ErpDatabaseContainer dbContext, int? productionOrderRowId)
        {
            // A null or unknown row gives 0, so the production-order branch of the filter then
            // only admits pallets with no production row or whose row's Order is unlocked.
            int productionOrderId = dbContext.ProductionOrderRows.Where(x=> x.Id == productionOrderRowId).Select(x => x.ProductionOrderId).FirstOrDefault();
            // A pallet qualifies if it has this product, is not downloaded or deleted, has an
            // inbound row but no outbound row, and either has no production row or belongs to the
            // same production order or to an unlocked order.
            var pallets = dbContext.Pallets.Where(x => x.ProductId == productId && !x.HasBeenDownloaded && !x.IsDeleted && x.OutboundProductTransactionRowId == null && x.InboundProductTransactionRow != null && (x.ProductionOrderRowId == null || x.ProductionOrderRow.ProductionOrderId == productionOrderId || x.ProductionOrderRow.Order.IsLocked == false));

            // A deposit id of zero is treated like null, and no deposit filter is applied.
            if (!depositId.IsNullOrZero())
            {
                pallets = pallets.Where(x => x.DepositLocation.DepositId == depositId.Value);
            }

            if (documentDate is not null)
            {
                // Example: a pallet received on day 5 and used by a transaction row dated day 8 is
                // listed for a document dated day 9. It is not listed for one dated day 7, because
                // of the later use, nor for day 4, because it was not yet received.
                pallets = pallets.Where(x => x.InboundProductTransactionRow.ProductTransaction.DocumentDate <= documentDate && !x.ProductTransactionRowPallets.Any(xx => !xx.IsDeleted && xx.ProductTransactionRow.ProductTransaction.DocumentDate > documentDate));
            }

            // The query is not executed here, so the caller must enumerate it while dbContext is
            // still open.
            return pallets;
        }

        public ProductModel()
        {
        }

        /// <summary>
        /// Loads the product by id through the base class, using the caller's context.
        /// </summary>
        public ProductModel(int productId, ErpDatabaseContainer dbContext) : base(productId, dbContext)
        {
        }

        public ProductModel(int productId, ErpDatabaseContainer dbContext, List<string> includes) : base(productId, dbContext, includes)
        {
        }

        /// <summary>
        /// A null entity is replaced by a fresh Product, so Entity is not null after this
        /// constructor.
        /// </summary>
        public ProductModel(Product entity = null) : base(entity ?? new Product())
        {
        }

        public override void InitializeModel()
        {
            base.InitializeModel();

            if (Entity.IsNew)
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // New products get DefaultCode and the first status flagged as default, or 0
                    // when no status is flagged.
                    Entity.Code = this.DefaultCode;
                    Entity.StatusId = dbContext.ProductStatus.Where(x => x.IsDefault).AsNoTracking().Select(x => x.Id).FirstOrDefault();
                }
            }

            // Impostazione default visibilità sezione cliches e fustelle
            AreToolFieldsVisible = false;
            // Both flags are reset first, so a model initialized again after its group changes
            // does not keep stale sections visible.
            AreClicheFieldsVisible = false;

            // This relies on ProductGroup and its Material being loaded on the entity. If they are
            // not loaded, both sections stay hidden.
            if (Entity.ProductGroup is not null && Entity.ProductGroup.Material is not null)
            {
                int productTypeClicheId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Cliche");
                int productTypeCutterId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Cutter");
                if (Entity.ProductGroup.Material.ProductTypeId == productTypeClicheId)
                {
                    AreClicheFieldsVisible = true;
                    // Wraps the first non-deleted stereo definition, or null when there is none.
                    StereoDefinitionModel = new StereoDefinitionModel(Entity.StereoDefinitions.Where(x => !x.IsDeleted).FirstOrDefault());
                }
                
                if (Entity.ProductGroup.Material.ProductTypeId == productTypeCutterId)
                {
                    AreToolFieldsVisible = true;
                    // Wraps the first non-deleted tool in the same way, or null when there is
                    // none.
                    ToolModel = new ToolModel(Entity.Tools.Where(x => !x.IsDeleted).FirstOrDefault());
                }
            }
        }
    }
}
