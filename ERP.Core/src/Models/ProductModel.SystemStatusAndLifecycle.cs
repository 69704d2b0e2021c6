/*
 * Assigns product codes, changes the system status of the tools and stereo definitions tied to a
 * product, and loads, validates, deletes and duplicates products. ParseProductCode fills
 * Entity.Code in one of two ways: from a per-group counter, or by putting the lowest free number
 * into a '#' pattern. UpdateSystemStatusAndSendMaterialAvailability sets the new status and may
 * offer a notification mail. It then has _updateBomStatusFromSystemStatus move the linked BOM
 * details to the mapped BOM status, saves once and writes a sync log entry. Delete removes the
 * child rows for the product's material type before the product itself, and Duplicate returns a
 * detached copy with its keys and codes cleared.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Linq.Expressions;

using ERP.Core.Components;
using ERP.Core.ViewModels;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Extensions;
using ERP.Domain.Utilities;
using ERP.Domain.Utilities.MathExtensions;
using ERP.Domain.Utilities.String;

using LinqKit;

using ComboBoxItems = ERP.Domain.ComboBoxItems;

#endregion

namespace ERP.Core.Models
{
    public partial class ProductModel : BaseModel<Product, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Returns false and leaves Entity.Code unchanged when no code can be built. On success it
        /// writes the code and copies it to ExternalCode if that is empty. A code equal to
        /// DefaultCode takes the next counter value for the product group. A code without '#' is
        /// kept as it is. A code with '#' is a pattern whose number gets filled in.
        /// </summary>
        public Boolean ParseProductCode(ErpDatabaseContainer dbContext)
        {
            String newCode = String.Empty;

            if (Entity.Code == DefaultCode)
            {
                // First throws if the table has no ProductGroupId field; the counter is looked up
                // by table, that field and the group id as a string.
                var incrementalField = dbContext.TableFields.First(x => x.TableId == Table.Id
                                                                        && x.Name == "ProductGroupId");

                var counter = CountersViewModel.GetCounter(Table.Id, incrementalField.Id, Entity.ProductGroupId.ToString(), dbContext, null);

                // With no counter for the group, newCode stays empty and the method returns false.
                if (!ReferenceEquals(counter, null))
                {
                    newCode = counter.GetNextAvailableCode();
                }
            }
            else if (!Entity.Code.Contains("#"))
            {
                newCode = Entity.Code;
            }
            else if (Entity.Code.Contains("#"))
            {
                // The text beyond DefaultCode.Length becomes the fixed suffix. The leading part,
                // with PaddingChar removed, becomes the fixed prefix that the number follows.
                var staticSuffix = Entity.Code.GetTruncatedPart(DefaultCode.Length);
                var staticPrefix = Entity.Code.Truncate(DefaultCode.Length).Replace(PaddingChar.ToString(), string.Empty);

                List<int> existingCodeNumbers;

                // Either lookup yields the numbers already taken by codes with this prefix;
                // everything after this point treats both lists the same way.
                if (CustomizedCode.IsFENLELIO())
                {
                    existingCodeNumbers =
                        CustomizedCode.GetProductCodeNumbersFENLELIO(staticPrefix, staticSuffix, Entity, DefaultCode.Length);
                }
                else
                {
                    existingCodeNumbers = getProductCodeNumbers(staticSuffix, staticPrefix);
                }

                var lastCodeNumber = 0;
                // With no numbers in use, the sequence starts at 1.
                if (existingCodeNumbers.Count == 0)
                {
                    lastCodeNumber = 1;
                }
                else
                {
                    existingCodeNumbers = existingCodeNumbers.OrderBy(x => x).ToList();

                    // Fills gaps first: used {1, 2, 4} gives Range(1, 4) minus those = {3}, so 3
                    // is reused, while {1, 2, 3} leaves nothing missing and 4 is taken. Values of
                    // 0 or below never fall in the range and so never count as gaps.
                    var expectedCodeNumbers = Enumerable.Range(1, existingCodeNumbers.Max());
                    var missing = expectedCodeNumbers.Except(existingCodeNumbers);
                    if (missing.Count() == 0)
                    {
                        lastCodeNumber = existingCodeNumbers.Max() + 1;
                    }
                    else
                    {
                        lastCodeNumber = missing.First();
                    }
                }

                // The number is used only if the prefix plus the unpadded number fits in
                // DefaultCode.Length. With length 6 and prefix 'AB', 12 becomes 'AB0012' plus the
                // suffix, and anything above 9999 fails. On failure newCode stays empty and the
                // method returns false.
                if (string.Format("{0}{1}", staticPrefix, lastCodeNumber).Length <= DefaultCode.Length)
                {
                    newCode =
                        $@"{staticPrefix}{lastCodeNumber.ToString().PadLeft(DefaultCode.Length - staticPrefix.Length,'0')}{staticSuffix}";
                }
            }

            if (String.IsNullOrEmpty(newCode))
            {
                return false;
            }

            Entity.Code = newCode;
            if (string.IsNullOrEmpty(Entity.ExternalCode))
            {
                Entity.ExternalCode = Entity.Code;
            }
            return true;
        }

        /// <summary>
        /// Opens its own context on the selected connection string; use the overload below when a
        /// context is already open.
        /// </summary>
        public static Boolean IsToolOrStereo(int productId)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                return IsToolOrStereo(productId, dbContext);
            }
        }

        /// <summary>
        /// True when the product has at least one tool or stereo definition not flagged deleted.
        /// </summary>
        public static Boolean IsToolOrStereo(int productId, ErpDatabaseContainer dbContext)
        {
            var productIsTool = dbContext.Tools.Any(x => x.ProductId == productId && !x.IsDeleted);
            var productIsStereo = dbContext.StereoDefinitions.Any(x => x.ProductId == productId && !x.IsDeleted);

            return productIsTool || productIsStereo;
        }

        /// <summary>
        /// Offers the mail that tells of a tool's or plate's new system status, as the inbound
        /// screens do: the status-change subject and body, with the product code and the new
        /// status, tied to the product.
        /// </summary>
        public static void SendNotificationOnSystemStatusChange(int productId, int systemStatusId, ErpDatabaseContainer dbContext)
        {
            // An unknown status id ends the method with no mail. The product code is only used in
            // the mail body and may be null if the product is not found.
            var systemStatus = dbContext.SystemStatus.FirstOrDefault(x => x.Id == systemStatusId);
            var productCode = dbContext.Products.Where(x => x.Id == productId).Select(x => x.Code).FirstOrDefault();
            if (systemStatus == null)
            {
                return;
            }

            // The mail window is built and shown through the application dispatcher, so callers
            // need not be on the UI thread. Invoke waits for the delegate to finish, and the email
            // model is disposed once OpenWindowDialog returns.
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                using (var emailModel = new EmailModel())
                {
                    emailModel.Entity.Subject = App.Resources.GetByKey("SystemStatus.SystemStatusChanged.NotificationTitle.Label");
                    emailModel.Entity.Body = string.Format(App.Resources.GetByKey("SystemStatus.SystemStatusChanged.NotificationBody.Label"), productCode, systemStatus.Description);
                    emailModel.PdfTemplateName = string.Empty;
                    emailModel.FromEntityName = nameof(Product);
                    emailModel.FromTableRecordId = productId;
                    UserControls.ApplicationFunctionalities.WindowsManager.OpenWindowDialog(new UserControls.ApplicationFunctionalities.Templates.Windows.MailWindow(emailModel), System.Windows.Application.Current.MainWindow, Properties.Resources.Emails_EmailSend_Title_Label);
                }
            });
        }

        /// <summary>
        /// Updates only the first tool and the first stereo definition for the product, and deleted
        /// rows can match. A mail is offered when the target status is flagged ShouldNotify and
        /// differs from the previous one. BOM details are then updated, and everything is saved in
        /// one SaveChanges before the change is logged for sync.
        /// </summary>
        public static void UpdateSystemStatusAndSendMaterialAvailability(int productId, ErpDatabaseContainer dbContext, int systemStatusId, bool forceBomChange = false, bool isFromInbound = false, int? bomStatusId = null)
        {
            int? oldStatus = null;
            var tool = dbContext.Tools.Where(x => x.ProductId == productId).FirstOrDefault();
            if (tool != null)
            {
                oldStatus = tool.SystemStatusId;
                tool.SystemStatusId = systemStatusId;
            }

            var stereo = dbContext.StereoDefinitions.Where(x => x.ProductId == productId).FirstOrDefault();
            if (stereo != null)
            {
                // If both a tool and a stereo definition exist, oldStatus ends up as the stereo
                // definition's previous status.
                oldStatus = stereo.SystemStatusId;
                stereo.SystemStatusId = systemStatusId;
            }

            // An unknown status id yields false here, so no mail is offered. When neither row
            // exists, oldStatus is null, which counts as a change.
            var shouldNotify = dbContext.SystemStatus.Where(x => x.Id == systemStatusId)
                .Select(x => x.ShouldNotify).FirstOrDefault();
            if (shouldNotify && oldStatus != systemStatusId)
                SendNotificationOnSystemStatusChange(productId, systemStatusId, dbContext);

            _updateBomStatusFromSystemStatus(productId, systemStatusId, dbContext, forceBomChange, isFromInbound, oldStatus, bomStatusId);
            // The status and BOM changes are both persisted by this single save. The notification
            // dialog has already run before it and is not part of the save.
            dbContext.SaveChanges();

            // Written only after the save succeeds, so the sync log refers to stored data.
            SyncDataLog.Write(dbContext, DrDataTransferClass.SystemStatus, productId);
        }

        /// <summary>
        /// Moves BOM details of the BOMs that BomModel.GetBomIdsByTool finds for the product to a
        /// BOM status. That status is the explicit bomStatusId if given, else the one mapped on the
        /// system status. Nothing happens if neither is set or the status id is unknown. Changes
        /// are only tracked on dbContext, and the caller saves them.
        /// </summary>
        public static void _updateBomStatusFromSystemStatus(int bomRoutingMaterialProductId, int systemStatusId, ErpDatabaseContainer dbContext, bool forceBomChange = false, bool isFromInbound = false, int? oldStatus = null, int? bomStatusId = null)
        {
            var systemStatus = dbContext.SystemStatus.Where(x => x.Id == systemStatusId).FirstOrDefault();
            // When this setting is on, only BOM details already in a qualifying BOM status are
            // changed; the two queries below define which statuses qualify.
            var shouldUpdateOnlyInProductionBoms = AppSettings.GetValue<bool>("ManufacturingInformations.ShouldUpdateOnlyInProductionBoms");

            if (systemStatus != null)
            {
                if (!systemStatus.BomStatusId.IsNullOrZero() || !bomStatusId.IsNullOrZero())
                {
                    var bomIds = BomModel.GetBomIdsByTool(bomRoutingMaterialProductId, dbContext);
                    var bomDetails = new List<BomDetail>();

                    if(bomStatusId.IsNullOrZero())
                        bomStatusId = systemStatus.BomStatusId;

                    // Unless forced, any open production order stops the whole update. This check
                    // runs on a separate context, so it sees only saved data and not the pending
                    // status change.
                    if (!forceBomChange && ToolOrStereoHaveOpenOrders(bomRoutingMaterialProductId))
                    {
                        return;
                    }

                    // From inbound, with the setting on, only details still at the BOM status
                    // mapped to the previous system status are moved. If there is no previous
                    // status, or it has no BOM mapping, the list stays empty and nothing changes.
                    if (isFromInbound)
                    {
                        if (!oldStatus.IsNullOrZero())
                        {
                            var oldSystemStatus = dbContext.SystemStatus.Where(x => x.Id == oldStatus).FirstOrDefault();
                            if(oldSystemStatus != null && !oldSystemStatus.BomStatusId.IsNullOrZero())
                                bomDetails = dbContext.BomDetails.Where(x => bomIds.Contains(x.BomId) && (!shouldUpdateOnlyInProductionBoms || (shouldUpdateOnlyInProductionBoms && x.BomStatusId == oldSystemStatus.BomStatusId))).ToList();
                        }
                    }
                    else
                    {
                        // Outside inbound, the setting limits the change to details whose current
                        // BOM status allows creating production orders.
                        bomDetails = dbContext.BomDetails.Where(x => bomIds.Contains(x.BomId) && (!shouldUpdateOnlyInProductionBoms || (shouldUpdateOnlyInProductionBoms && x.BomStatus.CanCreateProductionOrder))).ToList();
                    }

                    foreach (var bomDetail in bomDetails)
                    {
                        // The user id falls back to 0 when there is no current session.
                        bomDetail.ChangeStatus(bomStatusId.Value, SessionHandler.CurrentSession?.UserId ?? 0);
                    }
                }
            }
        }

        /// <summary>
        /// True when any BOM found for the product has a production order row for that BOM's own
        /// product that is neither deleted nor closed.
        /// </summary>
        public static Boolean ToolOrStereoHaveOpenOrders(int bomRoutingMaterialProductId)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var bomIds = BomModel.GetBomIdsByTool(bomRoutingMaterialProductId, dbContext);

                return dbContext.Boms.Any(x => bomIds.Contains(x.Id) && dbContext.ProductionOrderRows.Any(y => !y.IsDeleted && y.ProductId == x.ProductId && !y.IsClosed));
            }
        }

        #region Custom Methods

        /// <summary>
        /// Collects the numeric part of each code in the same product group that contains the
        /// prefix. The first DefaultCode.Length characters are taken, the prefix is removed and
        /// non-digits are dropped. Prefix 'AB' and code 'AB0012X' with length 6 yield 12. Codes
        /// with no digits there are skipped.
        /// </summary>
        List<int> getProductCodeNumbers(string staticSuffix, string staticPrefix)
        {
            var products = App.DatabaseContext.Products.Where(x => x.Code.Contains(staticPrefix) && x.ProductGroupId == Entity.ProductGroupId);
            var expectedCodeNumbers = new List<int>();

            foreach (var product in products)
            {
                var temp = product.Code.Truncate(DefaultCode.Length);
                temp = temp.Replace(staticPrefix, string.Empty);
                var temp2 = new string(temp.Where(char.IsDigit).ToArray());
                if (!string.IsNullOrEmpty(temp2))
                {
                    expectedCodeNumbers.Add(int.Parse(temp2));
                }
            }

            return expectedCodeNumbers;
        }

        /// <summary>
        /// Loads on a short-lived context with the requested include paths and without tracking, so
        /// the product comes back detached; null when the id is not found.
        /// </summary>
        public override Product GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<Product> dbQuery = dbContext.Products;

                if (defaultIncludes != null)
                {
                    foreach (String include in defaultIncludes)
                    {
                        dbQuery = dbQuery.Include(include);
                    }
                }

                return dbQuery.Where(x => x.Id == id).AsNoTracking()
                             .FirstOrDefault();
            }
        }

        /// <summary>
        /// ToList runs the query before the context is disposed, so callers can enumerate the
        /// result afterwards.
        /// </summary>
        public override IEnumerable<Product> GetEntities(Expression<Func<Product, Boolean>> predicate, IEnumerable<String> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                IQueryable<Product> dbQuery = dbContext.Products;

                if (defaultIncludes != null)
                {
                    foreach (String include in defaultIncludes)
                    {
                        dbQuery = dbQuery.Include(include);
                    }
                }

                return dbQuery.Where(predicate).AsNoTracking()
                             .ToList()
                             .AsEnumerable();

            }
        }

        /// <summary>
        /// Creates the ProductValidator on first use and reuses it on later calls.
        /// </summary>
        public override bool Validate()
        {
            if (Validator == null)
                Validator = new ProductValidator();

            return base.Validate();
        }

        public override Boolean Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        /// <summary>
        /// Removes the product and the child rows that belong to its material type, all in one
        /// SaveChanges. A context is created and disposed here only when none is passed, and a
        /// passed context stays open. First throws if the id does not exist.
        /// </summary>
        public override Boolean Delete(Int32 id, ErpDatabaseContainer dbContext = null)
        {
            var newDbContext = false;
            if (ReferenceEquals(dbContext, null))
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                newDbContext = true;
            }

            // These Cliche, Cutter, CorrugatedSheet and Stock ids, read from settings or
            // constants, decide which child rows are removed below.
            var goodsConsumptionProductGroupMaterialProductTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Cliche");
            var goodsProductionProductGroupMaterialProductTypeId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupProductTypes:Cutter");
            var goodsProductionProductCorrugatedSheetProductGroupMaterialProductTypeId = ComboBoxItems.ProductGroupProductTypes.CorrugatedSheet;
            var goodsProductionProductCorrugatedSheetProductGroupTreatmentId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.ProductGroupTreatments:Stock");

            var product = dbContext.Products.Where(x => x.Id == id).Include("ProductCustomerReferences")
                                  .Include("ProductSupplierReferences").Include("MachineReadings").First();

            var productGroup = dbContext.ProductGroups.Where(x => x.Id == product.ProductGroupId).Include(x => x.Material)
                                       .FirstOrDefault();

            // For cutter-type groups, each tool's alternatives, machines and routing materials are
            // removed before the tools themselves.
            if (productGroup.Material.ProductTypeId == goodsProductionProductGroupMaterialProductTypeId)
            {
                var tools = dbContext.Tools.Include(x => x.ToolMachines)
                                    .Include(x => x.ToolRoutingMaterials)
                                    .Include(x => x.AlternativeTools).Where(x => x.ProductId == id && !x.IsDeleted).ToList();

                if (tools.Any())
                {
                    foreach (var tool in tools.ToList())
                    {
                        dbContext.AlternativeTools.RemoveRange(tool.AlternativeTools);
                        dbContext.ToolsMachines.RemoveRange(tool.ToolMachines);
                        dbContext.ToolRoutingMaterials.RemoveRange(tool.ToolRoutingMaterials);
                    }

                    dbContext.Tools.RemoveRange(tools);
                }
            }

            // For cliche-type groups, each stereo definition's inks are purged through
            // StereoDefinitionModel on the same context, then its alternatives, then the
            // definitions.
            if (productGroup.Material.ProductTypeId == goodsConsumptionProductGroupMaterialProductTypeId)
            {
                var stereoDefinitions = dbContext.StereoDefinitions.Where(x => x.ProductId == id && !x.IsDeleted)
                                                .Include("StereoDefinitionInks").Include("AlternativeStereoDefinitions");

                foreach (var stereoDefinition in stereoDefinitions)
                {
                    using (var stereoDefinitionModel = new StereoDefinitionModel(stereoDefinition))
                    {
                        stereoDefinitionModel.PurgeStereoDefinitionInks(dbContext);
                    }

                    dbContext.AlternativeStereoDefinitions.RemoveRange(stereoDefinition.AlternativeStereoDefinitions);
                }

                if (stereoDefinitions.Any())
                {
                    dbContext.StereoDefinitions.RemoveRange(stereoDefinitions);
                }
            }

            // Sheet details are removed only for corrugated sheet groups that also have the Stock
            // treatment.
            if (productGroup.Material.ProductTypeId == goodsProductionProductCorrugatedSheetProductGroupMaterialProductTypeId && productGroup.TreatmentId == goodsProductionProductCorrugatedSheetProductGroupTreatmentId)
            {
                var productSheetDetails = dbContext.ProductSheetDetails.Where(x => x.ProductId == id && !x.IsDeleted)
                                                  .Include("ProductSheetDetailScoreTypes");

                if (productSheetDetails.Any())
                {
                    dbContext.ProductSheetDetails.RemoveRange(productSheetDetails);
                }
            }

            dbContext.Products.Remove(product);

            // Only when this save runs does anything reach the database, so the product and all
            // removed child rows are persisted or rejected together.
            var rowsEffected = dbContext.SaveChanges();

            if (newDbContext)
            {
                dbContext.Dispose();
            }

            // Returns true only when SaveChanges reports at least one affected row.
            if (rowsEffected > 0)
            {
                return true;
            }

            return false;
        }

        public override Product Duplicate(ErpDatabaseContainer dbContext)
        {
            return Duplicate(Entity.Id, dbContext);
        }

        public override Product Duplicate(Product entity, ErpDatabaseContainer dbContext = null)
        {
            return Duplicate(entity.Id, dbContext);
        }

        /// <summary>
        /// Reads the product untracked, then clears Id, Code and ExternalCode and sets ProductId to
        /// 0 on each customer and supplier reference. Saving the result therefore adds a new
        /// product with copied references. It has no code until one is assigned. A context is
        /// disposed here only if it was created here.
        /// </summary>
        public override Product Duplicate(int id, ErpDatabaseContainer dbContext = null)
        {
            var newDbContext = false;
            if (ReferenceEquals(dbContext, null))
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                newDbContext = true;
            }

            var product = dbContext.Products.Where(x => x.Id == id).Include("ProductCustomerReferences")
                                  .Include("ProductSupplierReferences").AsNoTracking().FirstOrDefault();

            if (newDbContext)
            {
                dbContext.Dispose();
            }

            product.Id = 0;
            product.Code = string.Empty;
            product.ExternalCode = string.Empty;

            foreach (var productCustomerReference in product.ProductCustomerReferences)
            {
                productCustomerReference.ProductId = 0;
            }

            foreach (var productSupplierReference in product.ProductSupplierReferences)
            {
                productSupplierReference.ProductId = 0;
            }

            return product;
        }

        public Product DuplicateToolProduct(int id, ErpDatabaseContainer dbContext = null)
        {
            var product = new Product();
            return product;
        }

        #endregion

    }
}
