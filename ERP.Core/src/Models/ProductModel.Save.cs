/*
 * Saves a product together with the child records its product type needs. Save tracks the entity,
 * parses its code, and keeps the paper-type range link in step with whether the product is a paper
 * roll. It then hands the shared context to the tool, stereo or sheet-detail model that matches
 * the group's material type and ends with SaveChanges. Only when rows were affected and a tool or
 * stereo status was set does it update BOM status, send a request and write sync log entries.
 * Static helpers test a product id's group type.
 */
using ERP.Core.Components;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace ERP.Core.Models
{
    public partial class ProductModel : ERP.Domain.BaseModel<Product, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Touches the code only when it is empty or still equals DefaultCode; any other code is
        /// kept. Otherwise the code becomes DefaultCode when HasCounter is set or
        /// CustomizedCode.IsFENLELIO() is true, and an empty string in every other case.
        /// </summary>
        public void ManageCode()
        {
            if (string.IsNullOrEmpty(Entity.Code) || Entity.Code == DefaultCode)
            {
                if (HasCounter || CustomizedCode.IsFENLELIO())
                    Entity.Code = DefaultCode;
                else
                    Entity.Code = string.Empty;
            }
        }
        public override Product Save(ErpDatabaseContainer dbContext)
        {
            #region DbContext Logic
            var updateStatus = false;
            int? systemStatusIdLog = null;

            // A detached entity is added so the context tracks it, and the child models and the
            // final SaveChanges can refer to it.
            if (dbContext.Entry(Entity).State == EntityState.Detached)
                dbContext.Products.Add(Entity);
            #endregion
            // A failed code parse ends Save with null before any child model is touched.
            if (ParseProductCode(dbContext) == false)
                return null;
            var cliche = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Cliche");
            var cutter = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Cutter");
            var correctedSheet = ERP.Domain.ComboBoxItems.ProductGroupProductTypes.CorrugatedSheet;

            // Material is included so that the ProductTypeId checks below can read it from this
            // one query.
            var productGroup = dbContext.ProductGroups.Where(x => x.Id == Entity.ProductGroupId && !x.IsDeleted)
                .Include(nameof(ProductGroup.Material))
                .FirstOrDefault();

            if (IsPaperRoll)
            {
                // The product's active range row is soft-deleted and a fresh row is added, so a
                // paper roll keeps one active range.
                if (dbContext.PaperTypeProductRanges.Where(x => x.ProductId == Entity.Id && !x.IsDeleted).FirstOrDefault() != null)
                {
                    var paperTypeProductRange = dbContext.PaperTypeProductRanges.Where(x => x.ProductId == Entity.Id && !x.IsDeleted).FirstOrDefault();
                    paperTypeProductRange.IsDeleted = true;
                }

                var paperTypeProductRangeRow = new PaperTypeProductRange();
                // When no paper type is selected, the new row gets 0.
                paperTypeProductRangeRow.PaperTypeId = SelectedPaperTypeId.GetValueOrDefault();
                // Takes the highest existing RowNumber for the paper type, deleted rows included,
                // or 0 when there are none; rows numbered 1, 2 and 5 give 5.
                paperTypeProductRangeRow.RowNumber = dbContext.PaperTypeProductRanges.Where(x => x.PaperTypeId == SelectedPaperTypeId).Select(x => x.RowNumber).DefaultIfEmpty(0).Max();
                paperTypeProductRangeRow.ProductId = Entity.Id;
                paperTypeProductRangeRow.MinGrammage = 0;
                paperTypeProductRangeRow.MaxGrammage = 0;
                paperTypeProductRangeRow.MinHeight = 0;
                paperTypeProductRangeRow.MaxHeight = 0;
                paperTypeProductRangeRow.IsDeleted = false;

                dbContext.PaperTypeProductRanges.Add(paperTypeProductRangeRow);
            }
            else
            {
                // A product that is not a paper roll loses any active range row it still has.
                if (dbContext.PaperTypeProductRanges.Where(x => x.ProductId == Entity.Id && !x.IsDeleted).FirstOrDefault() != null)
                {
                    var paperTypeProductRangeRow = dbContext.PaperTypeProductRanges.Where(x => x.ProductId == Entity.Id && !x.IsDeleted).FirstOrDefault();
                    paperTypeProductRangeRow.IsDeleted = true;
                }
            }

            if (productGroup.Material.ProductTypeId == cutter && ToolModel != null)
            {
                // Both values are read before ToolModel.Save, so the post-save steps use the
                // status the tool had on entry.
                updateStatus = !(ToolModel.Entity.SystemStatusId.IsNullOrZero());
                systemStatusIdLog = ToolModel.Entity.SystemStatusId;

                // The tool's code comes from the product's ExternalCode, not from its Code.
                ToolModel.Entity.Code = Entity.ExternalCode;
                ToolModel.Entity.Description1 = Entity.Description1;
                ToolModel.Entity.Description2 = Entity.Description2;
                ToolModel.Entity.Description3 = Entity.Description3;

                ToolModel.Entity.Product = Entity;

                ToolModel.Save(dbContext);
            }

            if (productGroup.Material.ProductTypeId == cliche && StereoDefinitionModel != null)
            {
                updateStatus = !(StereoDefinitionModel.Entity.SystemStatusId.IsNullOrZero());
                systemStatusIdLog = StereoDefinitionModel.Entity.SystemStatusId;

                StereoDefinitionModel.Entity.Product = Entity;
                StereoDefinitionModel.Save(dbContext);
            }

            if (productGroup.Material.ProductTypeId == correctedSheet && ProductSheetDetailModel != null)
            {
                // Sheet width becomes Dimension1 and sheet length becomes Dimension2, cast to
                // decimal.
                Entity.Dimension1 = (decimal)ProductSheetDetailModel.Entity.SheetWidth;
                Entity.Dimension2 = (decimal)ProductSheetDetailModel.Entity.SheetLength;

                ProductSheetDetailModel.Entity.Product = Entity;
                ProductSheetDetailModel.Save(dbContext);
            }

            #region Save Changes
            // Save returns the entity only when SaveChanges reports at least one affected row. A
            // count of zero makes it return null.
            int count = dbContext.SaveChanges();

            if (count > 0)
            {
                // Set only by the cutter or cliche branch, when that child's SystemStatusId is
                // neither null nor zero.
                if (updateStatus)
                {
                    _updateBomStatusFromSystemStatus(Entity.Id, systemStatusIdLog.Value, dbContext);
                    // The result is discarded, and the user id falls back to 0 when there is no
                    // current session.
                    _ = DynaConnect.DynaConnectivityHelper.Request(dbContext, SessionHandler.CurrentSession?.UserId ?? 0, "Peltezo", nameof(Product), Entity.Id);
                    _syncDrCorr(dbContext);
                }

                return Entity;
            }
            else
            {
                return null;
            }
            #endregion
        }

        /// <summary>
        /// Writes a component sync entry for this product. It then writes a production-order entry
        /// for each open, non-deleted row whose product has a BOM routing that uses this product as
        /// a material or stereo product.
        /// </summary>
        void _syncDrCorr(ErpDatabaseContainer dbContext)
        {
            SyncDataLog.Write(
                    dbContext,
                    DrDataTransferClass.Components,
                    Entity.Id);

            // The ids can repeat when several BOM components match; the Contains filter below
            // handles repeats.
            var productIds = dbContext.BomComponents
                    .Where(x => !x.IsDeleted && x.BomRoutingId != null && x.BomRouting.BomRoutingMaterials.Any(y => !y.IsDeleted && (y.ProductId == Entity.Id || y.StereoProductId == Entity.Id)))
                    .Select(x => x.Bom.ProductId)
                    .ToList();

            var productionOrderRowIds = dbContext.ProductionOrderRows
                .Where(x => productIds.Contains(x.ProductId) && !x.IsDeleted && !x.IsClosed)
                .Select(x => x.Id)
                .ToList();

            foreach (var productionOrderRowId in productionOrderRowIds)
            {
                SyncDataLog.Write(
                    dbContext,
                    DrDataTransferClass.ProductionOrderFormat,
                    productionOrderRowId);
            }
        }

        /// <summary>
        /// AsNoTracking keeps the check read-only; an unknown id, or a product in another group
        /// type, gives false.
        /// </summary>
        public static bool IsCorrugatedSheet(int productId, ErpDatabaseContainer dbContext)
        {
            var corrugatedSheetId = ERP.Domain.ComboBoxItems.ProductGroupProductTypes.CorrugatedSheet;
            return dbContext.Products
                .Where(x => x.Id == productId && x.ProductGroup.Material.ProductTypeId == corrugatedSheetId)
                .AsNoTracking()
                .Any();
        }

        public static bool IsFinishedGood(int productId, ErpDatabaseContainer dbContext)
        {
            var finishedGoodId = ERP.Domain.ComboBoxItems.ProductGroupProductTypes.FinishedGood;
            return dbContext.Products
                .Where(x => x.Id == productId && x.ProductGroup.Material.ProductTypeId == finishedGoodId)
                .AsNoTracking()
                .Any();
        }
    }
}
