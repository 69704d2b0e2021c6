/*
 * Wraps a BomProjectVersion entity for the base model framework, supplying its table metadata, its
 * loading, saving and deletion through ErpDatabaseContainer contexts, and the preparation of the
 * Bom attached to a version. SetBom is the main path: it fills defaults on a Bom from a
 * BomProject, finding or creating the "DynaPrototype" product and quality rows, and for a new Bom
 * it copies project dimensions, looks up default ids and calls SetBomRoutings before assigning the
 * Bom to Entity. GetEntity, GetEntities and the Table getter open their own short-lived context.
 * SetBom, SetBomRoutings and Save work on a context the caller passes, so their changes are
 * persisted only when that context saves. Delete creates its own context only when none is given,
 * and Validate installs a BomProjectVersionValidator before delegating to the base validation.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Extensions;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;

namespace ERP.Core.Models
{
    public class BomProjectVersionModel : BaseModel<BomProjectVersion, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Cached table metadata, null until the first read of Table and then reused for the
        /// lifetime of this instance.
        /// </summary>
        private IGenericTable<ITableField> _table;

        public override IGenericTable<ITableField> Table
        {
            get
            {
                // The lookup runs once per instance; later reads return the cached value without
                // touching the database.
                if (_table == null)
                {
                    using (var dataContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Lazy loading is turned off because the context is disposed at the end of
                        // the using block, so navigation properties on the cached table could not
                        // be loaded afterwards.
                        dataContext.Configuration.LazyLoadingEnabled = false;
                        // First throws if no table row has EntityName equal to the entity class
                        // name, so that metadata row must exist.
                        _table = dataContext.Tables.Where(x => x.EntityName == nameof(BomProjectVersion)).First();
                    }
                }

                return _table;
            }
        }

        /// <summary>
        /// Builds a new TableModel on every access; the as cast yields null if Table is not a Table
        /// instance.
        /// </summary>
        public TableModel TableModel => new TableModel(Table as Table);

        /// <summary>
        /// Prepares bom for the given project. Entities it creates are only attached to the object
        /// graph, so nothing is stored until the caller saves dbContext. bom.BomDetail is
        /// dereferenced without a check, so it must be set.
        /// </summary>
        public async Task SetBom(Bom bom, BomProject bomProject, ErpDatabaseContainer dbContext)
        {
            // Type is forced to 4 on every call, whatever value it had.
            bom.Type = 4;
            // The owner falls back to the current session user only when unset; an existing user
            // id is kept.
            if (bom.UserId.IsNullOrZero())
            {
                bom.UserId = SessionHandler.CurrentSession.UserId;
            }

            // Set only when the Bom points at a real product, so the shared placeholder product is
            // never rewritten by _popuplateProductInfos.
            var populateProduct = false;
            // With neither a product id nor a product object, the shared DynaPrototype product is
            // reused, or created if absent.
            if (bom.ProductId.IsNullOrZero() && bom.Product == null)
            {
                var product = await dbContext.Products.FirstOrDefaultAsync(x => x.Code == "DynaPrototype");
                if (product != null)
                {
                    bom.Product = product;
                }
                else
                {
                    // FirstAsync throws when no product group matches, so such a group must exist
                    // whenever the placeholder has to be created.
                    var productGroup = await dbContext.ProductGroups.FirstAsync(x => x.Material.ProductTypeIdComboBoxItem.Name == "Prodotto Finito");
                    // The new product is marked IsDeleted and is reachable only through
                    // bom.Product, so it is inserted together with the Bom when the context saves.
                    bom.Product = new Product()
                    {
                        ProductGroupId = productGroup.Id,
                        Code = "DynaPrototype",
                        ExternalCode = "DynaPrototype",
                        Description1 = "DynaPrototype",
                        MainMeasureUnitId = productGroup.MainMeasureUnitId,
                        AlternativeMeasureUnitId = productGroup.AlternativeMeasureUnitId,
                        IsDeleted = true
                    };
                }
            }
            else
            {
                // Loads the product by id when only the id was set; if no row has that id,
                // bom.Product stays null and the Code check below throws.
                if (bom.Product == null)
                    bom.Product = await dbContext.Products.FirstOrDefaultAsync(x => x.Id == bom.ProductId);
                // A Bom that already uses the placeholder keeps it unchanged; any other product is
                // repopulated from the project at the end.
                if (bom.Product.Code != "DynaPrototype")
                {
                    populateProduct = true;
                }
            }

            // Quality defaults follow the same find-or-create pattern, keyed by Description.
            var quality = await dbContext.Qualities.FirstOrDefaultAsync(x => x.Description == "DynaPrototype");
            if (quality != null)
            {
                // Each of the two quality ids is filled only when empty, so values already chosen
                // are kept.
                if (bom.BomDetail.ProductionQualityId.IsNullOrZero())
                {
                    bom.BomDetail.ProductionQualityId = quality.Id;
                }

                if (bom.BomDetail.RequestQualityId.IsNullOrZero())
                {
                    bom.BomDetail.RequestQualityId = quality.Id;
                }
            }
            else
            {
                // One Quality object, with its FluteDefinition, is shared by both references, so
                // only one placeholder quality is inserted even when both ids were empty.
                var newQuality = new Quality()
                {
                    Code = "DynaPrototype",
                    Description = "DynaPrototype",
                    FluteDefinition = new FluteDefinition()
                    {
                        Code = "DNPRO",
                        ExternalCode = "DNPRO",
                        Flute = "DNPRO",
                        IsDeleted = true
                    },
                    IsDeleted = true
                };
                // The navigation property is set instead of the id because the new quality has no
                // id until it is saved.
                if (bom.BomDetail.ProductionQualityId.IsNullOrZero())
                {
                    bom.BomDetail.ProductionQuality = newQuality;
                }

                if (bom.BomDetail.RequestQualityId.IsNullOrZero())
                {
                    bom.BomDetail.RequestQuality = newQuality;
                }
            }

            // The defaults below apply only to a Bom not yet saved; an existing Bom gets just the
            // product and quality steps above and the product update at the end.
            if (bom.IsNew)
            {
                bom.CustomerId = bomProject.CustomerId;
                bom.BomDetail.ProductCategoryId = bomProject.ProductCategoryId;
                // FirstOrDefaultAsync yields 0 when nothing matches, and the same holds for the
                // Conai, product status, VAT and Bom status lookups that follow.
                var boxSizePrintingMode = await dbContext.ComboBoxItems.Where(x => x.Name == "Interne" &&
                                                                                  x.ComboBox.Description == "BoxSizePrintingModes").AsNoTracking().Select(x => x.Id).FirstOrDefaultAsync();
                var defaultConaiId = await dbContext.ConaiCodifications
                    .Where(x => !x.IsDeleted && x.IsDefault).Select(x => x.Id).FirstOrDefaultAsync();
                bom.VersionDate = DateTime.Now;
                bom.BomDetail.ProductStatusId = await dbContext.ProductStatus.Where(x => x.IsDefault && !x.IsDeleted).Select(x => x.Id)
                    .FirstOrDefaultAsync();
                bom.BomDetail.VatId = await dbContext.Vats.Where(x => x.IsDefault && !x.IsDeleted).Select(x => x.Id).FirstOrDefaultAsync();
                // Purchased is the starting sheet availability; SetBomRoutings below may switch it
                // to ProducedInternally depending on the first routing's machine group.
                bom.BomDetail.SheetAvailabilityId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.SheetAvailabilityTypes:Purchased");
                bom.BomDetail.BoxSizePrintingModeId = boxSizePrintingMode;
                bom.BomDetail.ConaiId = defaultConaiId;
                // Missing project dimensions become 0 through GetValueOrDefault.
                bom.BomDetail.BoxInternalHeight = bomProject.BoxInternalHeight.GetValueOrDefault();
                bom.BomDetail.BoxInternalWidth = bomProject.BoxInternalWidth.GetValueOrDefault();
                bom.BomDetail.BoxInternalLength = bomProject.BoxInternalLength.GetValueOrDefault();
                bom.BomDetail.BoxHeight = bomProject.BoxHeight.GetValueOrDefault();
                bom.BomDetail.BoxWidth = bomProject.BoxWidth.GetValueOrDefault();
                bom.BomDetail.BoxLength = bomProject.BoxLength.GetValueOrDefault();
                // Runs after the dimension copy and before the status change, and overwrites
                // SheetAvailabilityId when the first routed component's machine is found.
                await SetBomRoutings(bom, dbContext);
                var bomStatus = await dbContext.BomStatus.Where(x => x.IsDefault && !x.IsDeleted).Select(x => x.Id).FirstOrDefaultAsync();
                // The status change is attributed to the session user, or to 0 when there is no
                // session.
                bom.BomDetail.ChangeStatus(bomStatus, SessionHandler.CurrentSession?.UserId ?? 0);
                // Links the prepared Bom to this version so it is saved along with Entity.
                Entity.Bom = bom;
            }

            // Runs last so the product receives the VAT, status, quality and dimension values set
            // above; for an existing Bom these are whatever the Bom already held.
            if (populateProduct)
            {
                await _popuplateProductInfos(dbContext, bom, bom.Product, bomProject);
            }
        }

        /// <summary>
        /// Turns the Bom's real product into a prototype. It moves the product to the first
        /// non-deleted group whose material type is named "Prototipo", clears its codes, takes
        /// Description1 from the project and copies the remaining fields from BomDetail. Its
        /// queries run synchronously, and First throws if no such group exists.
        /// </summary>
        private async Task _popuplateProductInfos(ErpDatabaseContainer dbContext, Bom bom, Product product, BomProject bomProject)
        {
            var prototipoProductGroup = dbContext.ProductGroups.Where(x => !x.IsDeleted && x.Material.ProductTypeIdComboBoxItem.Name == "Prototipo").First();
            // Codes are cleared to empty strings rather than null.
            product.Code = string.Empty;
            product.ExternalCode = string.Empty;
            product.ProductGroupId = prototipoProductGroup.Id;
            product.Description1 = bomProject.Description1;
            // Width, length and height map to Dimension1, 2 and 3; a Bom of width 300, length 400
            // and height 250 gives Dimension1 = 300, Dimension2 = 400 and Dimension3 = 250.
            product.Dimension1 = (decimal?)bom.BomDetail.BoxWidth;
            product.Dimension2 = (decimal?)bom.BomDetail.BoxLength;
            product.Dimension3 = (decimal?)bom.BomDetail.BoxHeight;
            product.VatId = bom.BomDetail.VatId;
            product.StatusId = bom.BomDetail.ProductStatusId;
            product.MainMeasureUnitId = prototipoProductGroup.MainMeasureUnitId;
            product.AlternativeMeasureUnitId = prototipoProductGroup.AlternativeMeasureUnitId;
            product.StandardPrice = 0M;
            product.QualityId = bom.BomDetail.ProductionQualityId;
            product.ConaiId = bom.BomDetail.ConaiId;
            product.ConaiWeight = bom.BomDetail.ConaiWeight;
            product.CertificationId = bom.BomDetail.CertificationId;
            product.DeclarationId = bom.BomDetail.DeclarationId;
            product.ProductCategoryId = bom.BomDetail.ProductCategoryId;
            product.MinimumProductionOrderQuantity = bom.BomDetail.MinimumProductionOrderQuantity;
            product.SalesRollSize = bom.BomDetail.SalesRollSize;
            // Replaces the StatusId copied from BomDetail above with the default product status;
            // DefaultIfEmpty(0) makes it 0 when no default exists.
            product.StatusId = dbContext.ProductStatus.Where(x => x.IsDefault && !x.IsDeleted).Select(x => x.Id).DefaultIfEmpty(0).FirstOrDefault();
        }

        /// <summary>
        /// Numbers the routings of live components, fills their missing input and output product
        /// groups from the machine's materials, then sets sheet availability from the first routed
        /// component's machine.
        /// </summary>
        public async Task SetBomRoutings(Bom bom, ErpDatabaseContainer dbContext)
        {
            // Sequence starts at 1 and follows the enumeration order of BomComponents; three live
            // routed components with a deleted one between them get 1, 2 and 3, and the deleted
            // one is skipped.
            var index = 1;
            foreach (var bomComponent in bom.BomComponents.Where(x => !x.IsDeleted && x.BomRouting != null))
            {
                bomComponent.BomRouting.Sequence = index;
                index++;
                // Input group is the first non-deleted product group of any non-deleted input
                // material of the routing's machine; FirstAsync throws if the machine has none.
                if (bomComponent.BomRouting.ProductGroupIdIn.IsNullOrZero())
                {
                    bomComponent.BomRouting.ProductGroupIdIn = await dbContext.MachinesMaterials
                        .Where(x => x.MachineId == bomComponent.BomRouting.MachineId && x.IsInputMaterial && !x.IsDeleted)
                        .SelectMany(x => x.Material.ProductGroups)
                        .Where(x => !x.IsDeleted).Select(x => x.Id).FirstAsync();
                }

                // Same lookup for output materials, where IsInputMaterial is false.
                if (bomComponent.BomRouting.ProductGroupIdOut.IsNullOrZero())
                {
                    bomComponent.BomRouting.ProductGroupIdOut = await dbContext.MachinesMaterials
                        .Where(x => x.MachineId == bomComponent.BomRouting.MachineId && x.IsInputMaterial == false && !x.IsDeleted)
                        .SelectMany(x => x.Material.ProductGroups)
                        .Where(x => !x.IsDeleted).Select(x => x.Id).FirstAsync();
                }
            }

            // The first live routed component is the one numbered 1 above.
            var firstBomComponent = bom.BomComponents.Where(x => !x.IsDeleted && x.BomRouting != null).FirstOrDefault();
            if (firstBomComponent != null)
            {
                var machine = dbContext.Machines.Where(x => x.Id == firstBomComponent.BomRouting.MachineId).FirstOrDefault();
                // If no machine has that id, SheetAvailabilityId is left as it was.
                if (machine != null)
                {
                    // The six machine-group ids come from settings; a first machine in any of
                    // those groups means the sheet is produced internally, and any other group
                    // means it is purchased.
                    if (machine.MachineGroupId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:Corrugator") ||
                        machine.MachineGroupId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:BagsCorrugator") ||
                        machine.MachineGroupId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:PaperRollCutter") ||
                        machine.MachineGroupId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:RollCorrugator") ||
                        machine.MachineGroupId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:PrePrint") ||
                        machine.MachineGroupId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:SingleCorrugator"))
                    {
                        bom.BomDetail.SheetAvailabilityId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.SheetAvailabilityTypes:ProducedInternally");
                    }
                    else
                    {
                        bom.BomDetail.SheetAvailabilityId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.SheetAvailabilityTypes:Purchased");
                    }
                }
            }
        }

        public BomProjectVersionModel()
        {
        }

        /// <summary>
        /// Loading by id is handled by the base class with the caller's context.
        /// </summary>
        public BomProjectVersionModel(int bomProjectVersionId, ErpDatabaseContainer dbContext) : base(bomProjectVersionId, dbContext)
        {
        }

        public BomProjectVersionModel(int bomProjectVersionId, ErpDatabaseContainer dbContext, List<string> includes)
            : base(bomProjectVersionId, dbContext, includes)
        {
        }

        /// <summary>
        /// With no argument it wraps a fresh BomProjectVersion, so Entity is not null after this
        /// constructor.
        /// </summary>
        public BomProjectVersionModel(BomProjectVersion entity = null) : base(entity ?? new BomProjectVersion())
        {
        }

        /// <summary>
        /// Loads one version in its own context with each include path applied; AsNoTracking
        /// returns a detached object, or null when the id is not found.
        /// </summary>
        public override BomProjectVersion GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dataContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var dbSet = dataContext.BomProjectVersions.AsQueryable();
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        dbSet = dbSet.Include(include);
                    }
                }

                var entity = dbSet.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
                return entity;
            }
        }

        /// <summary>
        /// Works like GetEntity for every row matching predicate; ToList materialises the results
        /// before the context is disposed, so enumerating the returned list does not query the
        /// database.
        /// </summary>
        public override IEnumerable<BomProjectVersion> GetEntities(System.Linq.Expressions.Expression<Func<BomProjectVersion, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dataContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var dbSet = dataContext.BomProjectVersions.AsQueryable();
                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        dbSet = dbSet.Include(include);
                    }
                }

                var list = dbSet.Where(predicate).AsNoTracking().ToList().AsEnumerable();
                return list;
            }
        }

        public override BomProjectVersion Save(ErpDatabaseContainer dbContext)
        {
            // Add is only called for new entities the context does not track yet. Otherwise
            // SaveChanges saves whatever changes the context is tracking.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached && Entity.Id == 0)
            {
                dbContext.BomProjectVersions.Add(Entity);
            }

            // SaveChanges also writes any other changes pending in dbContext, such as the Bom and
            // placeholder rows prepared by SetBom.
            var num = dbContext.SaveChanges();
            // Success means at least one row was written, including related rows saved along
            // with the version.
            if (num >= 1)
                return Entity;

            return null;
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            // Deletes by Entity.Id through the id overload.
            return Delete(Entity.Id, dbContext);
        }

        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // Tracks whether this method created the context, so that it disposes only a context
            // it created.
            var needDispose = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                needDispose = true;
            }

            // First throws when no version has this id, so a missing id raises an exception rather
            // than returning false.
            var item = dbContext.BomProjectVersions.Where(x => x.Id == id).First();

            dbContext.BomProjectVersions.Remove(item);
            var num = dbContext.SaveChanges();

            if (needDispose)
                dbContext.Dispose();

            // Only a single affected row counts as a successful delete.
            if (num == 1)
                return true;

            return false;
        }

        public override bool Validate()
        {
            // The validator is installed lazily on the first call and then reused by the base
            // validation.
            if (Validator == null)
                Validator = new BomProjectVersionValidator();
            return base.Validate();
        }
    }

    public class BomProjectVersionValidator : AbstractValidator<BaseModel<BomProjectVersion, IGenericTable<ITableField>>>
    {
        public BomProjectVersionValidator()
        {
        }
    }
}
