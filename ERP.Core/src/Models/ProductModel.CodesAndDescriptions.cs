/*
 * Supplies the product model with derived values: a routing list for the product's bill of
 * materials, flags from the product group's material type, display names built from codes and
 * descriptions, first supplier and customer lookups, requirement quantities and location fields.
 * Most getters open a fresh ErpDatabaseContainer on the selected connection string and query again
 * on every read. Others cache their result in a backing field and only query while that field is
 * null. Setters write through to Entity and raise NotifyPropertyChanged so bound views refresh,
 * and the location setters also push the value into the linked tool and stereo models. The
 * IsPaperRoll getter resets the cached paper type id that SelectedPaperTypeId and
 * SelectedPaperType read.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Utilities.MathExtensions;
using System;
using System.Data.Entity;
using System.Linq;
using ComboBoxItems = ERP.Domain.ComboBoxItems;

namespace ERP.Core.Models
{
    public partial class ProductModel : BaseModel<Product, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Gets observable collection-enabled list of routing for bom components 
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<BomRoutingModel> ProductOrderRowRoutingsAsNoTracking
        {
            // Builds a new collection on every read, either from the product's stored BOM or, when
            // there is none, from the machine slots of its technical data.
            get
            {
                // The context lives only for this read, so everything the result needs has to be
                // loaded before the using block ends.
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // With lazy loading off, BomRouting is only present on the components because
                    // it is named in the Include below.
                    dbContext.Configuration.LazyLoadingEnabled = false;

                    // A non-deleted BOM for this product takes priority; this check and the
                    // following First are two separate queries.
                    if (dbContext.Boms.Any(x => !x.IsDeleted && x.ProductId == Entity.Id))
                    {
                        // Only the first matching BOM is used; components without a routing are
                        // dropped and the rest are ordered by routing Sequence before each routing
                        // is wrapped in a BomRoutingModel.
                        var bomRoutings = dbContext.Boms.Include($"{nameof(Bom.BomComponents)}.BomRouting").First(x => !x.IsDeleted && x.ProductId == Entity.Id).BomComponents
                            .Where(x => x.BomRoutingId != null)
                            .OrderBy(x => x.BomRouting.Sequence)
                            .Select(x => new BomRoutingModel(x.BomRouting));

                        // The constructor enumerates the query here, inside the using block, so
                        // the models are built while the context is still open.
                        return new System.Collections.ObjectModel.ObservableCollection<BomRoutingModel>(bomRoutings);
                    }
                    else
                    {
                        // create BOM from ProductTechnicalData
                        var bomRoutings = new System.Collections.ObjectModel.ObservableCollection<BomRoutingModel>();
                        // The NotCutting cutting mode id comes from app settings and decides below
                        // whether a cutter material is added.
                        int machineCuttingModesNotCuttingId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineCuttingModes:NotCutting");
                        // The Processing material type id is set on every color and cutter
                        // material created in this branch.
                        int bomRoutingMaterialTypesProcessingId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.BomRoutingMaterialTypes:Processing");

                        // Without technical data the empty collection is returned.
                        if (Entity.ProductTechnicalData != null)
                        {
                            // machines have they id's keys like Machine1Id, Machine2Id that match with this cicle robust solution
                            var properties = Entity.ProductTechnicalData.GetType().GetProperties();

                            // Routings are added in the order reflection yields the properties;
                            // their Sequence, not their position in the list, carries the machine
                            // number.
                            foreach (var propertyInfo in properties)
                            {
                                // Any property matching this pattern must have a number between
                                // the prefix and the suffix, otherwise int.Parse below throws.
                                if (propertyInfo.Name.StartsWith("Machine") && propertyInfo.Name.EndsWith("Id"))
                                {
                                    // Stripping the prefix and suffix leaves the slot number, e.g.
                                    // Machine2Id gives 2, which then picks Output2,
                                    // PalletQuantity2 and Machine2.
                                    int currentIndex = int.Parse(propertyInfo.Name.Replace("Machine", "").Replace("Id", ""));
                                    // A null id becomes 0, and slots with 0 are skipped, so only
                                    // assigned machines produce a routing.
                                    int currentid = (int)(propertyInfo.GetValue(Entity.ProductTechnicalData) ?? 0);

                                    Machine currentMachine = null;
                                    // Only a positive machine id creates a routing entry; this
                                    // block needs the Machine navigation property for the same
                                    // slot to be loaded.
                                    if (currentid > 0)
                                    {
                                        // getting target properties
                                        int currentOutputs = (int)(Entity.ProductTechnicalData.GetType().GetProperty($"Output{currentIndex}").GetValue(Entity.ProductTechnicalData) ?? 0);
                                        // Missing outputs or pallet quantities fall back to 0 in
                                        // the same way as the machine id.
                                        int currentQuantityPerPallet = (int)(Entity.ProductTechnicalData.GetType().GetProperty($"PalletQuantity{currentIndex}").GetValue(Entity.ProductTechnicalData) ?? 0);
                                        // The machine entity for the slot is read from the
                                        // Machine{n} navigation property next to its id.
                                        object objMachine = Entity.ProductTechnicalData.GetType().GetProperty($"Machine{currentIndex}").GetValue(Entity.ProductTechnicalData);
                                        currentMachine = (Machine)objMachine;

                                        // Collects the materials for this routing: colors first,
                                        // then the cutter.
                                        var bomRow = new System.Collections.ObjectModel.ObservableCollection<BomRoutingMaterial>();
                                        // add colors
                                        if (currentMachine.PrintingUnits != null && currentMachine.PrintingUnits > 0)
                                        {
                                            // Colors are read only when the machine has at least
                                            // one printing unit; all six color slots are checked,
                                            // whatever the unit count.
                                            for (int i = 1; i <= 6; i++)
                                            {
                                                // Empty color slots (null or 0) are skipped, so a
                                                // product with colors in slots 1 and 4 gets two
                                                // materials.
                                                int colorId = (int)(Entity.ProductTechnicalData.GetType().GetProperty($"Color{i}Id").GetValue(Entity.ProductTechnicalData) ?? 0);
                                                if (colorId > 0)
                                                {
                                                    // The color product comes from the Color{n}
                                                    // navigation property; if it is null, the material
                                                    // gets ProductId 0.
                                                    object objColor = Entity.ProductTechnicalData.GetType().GetProperty($"Color{i}").GetValue(Entity.ProductTechnicalData);
                                                    Product color = (Product)objColor;

                                                    // The material Sequence is zero-based: color slot 1
                                                    // gets 0, slot 4 gets 3.
                                                    bomRow.Add(new BomRoutingMaterial()
                                                    {
                                                        Product = color,
                                                        ProductId = color?.Id ?? 0,
                                                        Sequence = i - 1,
                                                        TypeId = bomRoutingMaterialTypesProcessingId
                                                    });
                                                }
                                            }
                                        }

                                        // add cutter
                                        if (currentMachine.CuttingModeId != machineCuttingModesNotCuttingId && !Entity.ProductTechnicalData.CutterId.IsNullOrZero())
                                        {
                                            // The cutter is added only when the machine cuts and
                                            // the technical data has a non-zero cutter id; it gets
                                            // Sequence 0, the same as a color in slot 1.
                                            bomRow.Add(new BomRoutingMaterial()
                                            {
                                                Product = Entity.ProductTechnicalData.Cutter,
                                                ProductId = Entity.ProductTechnicalData.Cutter?.Id ?? 0,
                                                Sequence = 0,
                                                TypeId = bomRoutingMaterialTypesProcessingId
                                            });
                                        }

                                        // The routing Sequence is the slot number minus one, so
                                        // Machine1 becomes 0 and Machine3 becomes 2; NumberIn is
                                        // fixed at 1.
                                        bomRoutings.Add(new BomRoutingModel()
                                        {
                                            Entity =
                                            {
                                                Sequence = currentIndex - 1,

                                                MachineId = currentid,
                                                Machine = currentMachine,
                                                NumberIn = 1,  // default should be 1 for now
                                                NumberOut = currentOutputs,
                                                QuantityPerPallet = currentQuantityPerPallet,
                                                BomRoutingMaterials = bomRow
                                            }
                                        });
                                    }
                                }
                            }
                        }

                        // Returns whatever was built, which may be empty.
                        return bomRoutings;
                    }
                }
            }
        }

        /// <summary>
        /// Gets routing last machine object 
        /// </summary>
        /// <remarks>important</remarks>
        public BomRouting LastMachine => ProductOrderRowRoutings?.LastOrDefault()?.Entity;

        /// <summary>
        /// Gets a value indicating whether product is paper roll
        /// </summary>
        public bool IsPaperRoll
        {
            // Queries on every read, so a value assigned through the setter only lasts until the
            // next read.
            get
            {
                // Opens a short-lived context only to test the product group's material type.
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // The paper roll type id comes from the ComboBoxItems constants.
                    int paperRollId = ComboBoxItems.ProductGroupProductTypes.PaperRoll;

                    // True only when the product's group exists, is not deleted and its material
                    // has the paper roll product type.
                    if (dbContext.ProductGroups.Include(nameof(ProductGroup.Material)).Where(x => x.Id == Entity.ProductGroupId && x.Material.ProductTypeId == paperRollId && !x.IsDeleted).Any())
                    {
                        // The result is also stored in the backing field.
                        _isPaperRoll = true;
                    }
                    else
                    {
                        // Non-paper-roll products also clear the cached paper type id to 0, which
                        // SelectedPaperTypeId then returns without querying.
                        _isPaperRoll = false;
                        _selectedPaperTypeId = 0; // aditional logic apply because setted FK PaperType could have this value and be empty later, and this causes some unexpected behaviours (20220719)
                    }

                    // Returns the value just computed, not any value assigned earlier through the
                    // setter.
                    return _isPaperRoll;
                }
            }

            // Stores the flag and notifies bindings without touching the database.
            set
            {
                _isPaperRoll = value;
                NotifyPropertyChanged(nameof(IsPaperRoll));
            }
        }

        /// <summary>
        /// Gets or sets product paper type identifier
        /// </summary>
        public int? SelectedPaperTypeId
        {
            // Loads the paper type id once and then serves it from the backing field until the
            // setter or the IsPaperRoll getter replaces it.
            get
            {
                // A context is opened on every read, even when the cached value is returned.
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Null means not loaded yet; 0 means loaded with no paper type.
                    if (_selectedPaperTypeId == null)
                    {
                        // The first non-deleted product range for this product supplies the paper
                        // type.
                        var productRange = dbContext.PaperTypeProductRanges.Where(x => x.ProductId == Entity.Id && !x.IsDeleted).FirstOrDefault();
                        if (productRange != null)
                        {
                            // The cached value is now non-null, so later reads skip the query.
                            _selectedPaperTypeId = productRange.PaperTypeId;
                        }
                        else
                        {
                            // Caching 0 rather than null keeps products without a range from
                            // querying again.
                            _selectedPaperTypeId = 0;
                        }
                    }

                    // Safe to read Value here because both branches above leave a non-null number.
                    return _selectedPaperTypeId.Value;
                }
            }

            // Null is stored as 0, so assigning null does not force a reload on the next read.
            set
            {
                // Cached paper type id that the getter returns without querying from now on.
                _selectedPaperTypeId = value ?? 0;
                // Bindings on the id are told to refresh.
                NotifyPropertyChanged(nameof(SelectedPaperTypeId));
                // IsPaperRoll is notified too, so its getter runs again and may reset the id to 0
                // if the group is not a paper roll.
                NotifyPropertyChanged(nameof(IsPaperRoll));
            }
        }

        /// <summary>
        /// Gets a value indicating whether product is color or paint
        /// </summary>
        public bool IsColorOrPaint
        {
            // Like IsPaperRoll, it recomputes from the database on every read and overwrites any
            // value set through the setter.
            get
            {
                // Opens a short-lived context only for the group lookup.
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Both accepted product type ids come from the ComboBoxItems constants.
                    int colorId = ComboBoxItems.ProductGroupProductTypes.Color;
                    // Paint is the second accepted type.
                    int paintId = ComboBoxItems.ProductGroupProductTypes.Paint;

                    // True when the non-deleted product group's material is either of the two
                    // types.
                    if (dbContext.ProductGroups
                        .Include(nameof(ProductGroup.Material))
                        .Where(x => x.Id == Entity.ProductGroupId && (x.Material.ProductTypeId == colorId || x.Material.ProductTypeId == paintId) && !x.IsDeleted)
                        .Any())
                    {
                        // The result is stored in the backing field as well as returned.
                        _isColorOrPaint = true;
                    }
                    else
                    {
                        // Any other type, a deleted group or no group gives false.
                        _isColorOrPaint = false;
                    }

                    // Returns the freshly computed value.
                    return _isColorOrPaint;
                }
            }

            // Stores the flag and notifies bindings; the next read replaces it.
            set
            {
                _isColorOrPaint = value;
                // Bindings on IsColorOrPaint are refreshed.
                NotifyPropertyChanged(nameof(IsColorOrPaint));
            }
        }

        /// <summary>
        /// Gets a value indicating whether product code can be modified
        /// </summary>
        public bool ProductCodeCanBeModified
        {
            // An unsaved product, or one in use whose group allows code changes, may have its code
            // changed.
            get
            {
                // A null or zero group id ends the check before any database access.
                if (MathExtensions.IsNullOrZero(Entity.ProductGroupId))
                {
                    return true; // this is only for non-save products
                }

                // The usage checks run only for products that have a group.
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Usage means at least one non-deleted product transaction row or purchase
                    // order row; the purchase query runs only when no transaction row is found.
                    bool inUse = dbContext.ProductTransactionRows
                        .Where(x => x.ProductId == Entity.Id && !x.IsDeleted)
                        .Any()
                    || dbContext.PurchaseOrderRows
                        .Where(x => x.ProductId == Entity.Id && !x.IsDeleted)
                        .Any();

                    // Unused products can always be renamed.
                    if (inUse)
                    {
                        // is in use, then modifiable depends on the group attr "CanEditProductCodeWhenUsed"
                        return ProductGroup.CanEditProductCodeWhenUsed;
                    }

                    // Reached when no row references the product.
                    return true;
                }
            }
        }

        /// <summary>
        /// Gets product full entity name
        /// </summary>
        public string FullName => string.Join(" - ", new[] { Entity.Code?.Trim(), Entity.ExternalCode?.Trim() }.Where(component => !string.IsNullOrWhiteSpace(component)));

        /// <summary>
        /// Gets unique Customer to which the product from Bom is assigned
        /// </summary>
        public Customer Customer
        {
            // Returns the customer of the product's first non-deleted BOM, and only for finished
            // goods; all other cases give null.
            get
            {
                // The type is read through Entity.ProductGroup.Material, so both navigation
                // properties must be reachable.
                if (Entity.ProductGroup.Material.ProductTypeId == ComboBoxItems.ProductGroupProductTypes.FinishedGood)
                {
                    // A context is opened only for finished goods.
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Customer is loaded with Include so it is still usable after the context
                        // is disposed.
                        var bom = dbContext.Boms.Include(nameof(Bom.Customer)).Where(x => !x.IsDeleted && x.ProductId == Entity.Id).FirstOrDefault();

                        // A finished good without a BOM falls through to null.
                        if (bom != null)
                        {
                            // The BOM customer may itself be null.
                            return bom.Customer;
                        }
                    }
                }

                // Non-finished goods and products without a BOM both return null.
                return null;
            }
        }

        /// <summary>
        /// Gets product full entity name
        /// </summary>
        public string DescriptionFullName => string.Join(" - ", new[] { Entity.Code?.Trim(), Entity.Description1?.Trim() }.Where(component => !string.IsNullOrWhiteSpace(component)));

        /// <summary>
        /// Gets product full entity name
        /// </summary>
        public string PalletInventoryFullName => string.Join(" - ", new[] { Entity.Code?.Trim(), Entity.Description1?.Trim(), Entity.ProductCustomerReferences.FirstOrDefault()?.Reference?.Trim() }.Where(component => !string.IsNullOrWhiteSpace(component)));

        /// <summary>
        /// Gets or sets a value indicating whether product is selected
        /// </summary>
        public bool IsSelected
        {
            // Plain in-memory selection flag with no database access.
            get
            {
                // Returns the backing field.
                return _isSelected;
            }

            // Stores the flag and notifies bindings.
            set
            {
                // The new flag is kept in memory only.
                _isSelected = value;
                // Bindings on IsSelected are refreshed.
                NotifyPropertyChanged(nameof(IsSelected));
            }
        }

        /// <summary>
        /// Gets product first supplier reference 
        /// </summary>
        public string FirstSupplierReference
        {
            // Reads the entity's loaded supplier references without a query.
            get
            {
                // An empty string is returned when nothing qualifies.
                string reference = string.Empty;

                // Takes the first non-deleted reference in collection order.
                var supplier = this.Entity.ProductSupplierReferences.Where(x => !x.IsDeleted).FirstOrDefault();

                // A reference whose Supplier is null is treated as missing, even if it has
                // reference text.
                if (supplier != null && supplier.Supplier != null)
                {
                    // The reference text itself may still be null.
                    reference = supplier.Reference;
                }

                // Returns the reference text or the empty default.
                return reference;
            }
        }

        /// <summary>
        /// Gets product code for default deposit or for custom if they has
        /// </summary>
        public string DepositLocationCode
        {
            // Prefers the code of the assigned deposit location and falls back to the entity's own
            // LocationCode.
            get
            {
                // With no deposit location id (null or 0), no query is made.
                if (!Entity.DepositLocationId.IsNullOrZero())
                {
                    // The location is read untracked, so it is not attached to this context.
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // A deleted or missing location yields null here.
                        var depositLocation = dbContext.DepositLocations.Where(x => x.Id == Entity.DepositLocationId && !x.IsDeleted).AsNoTracking().FirstOrDefault();

                        // Only a found, non-deleted location supplies the code.
                        if (depositLocation != null)
                        {
                            // The deposit location code wins over the stored LocationCode.
                            return depositLocation.Code;
                        }
                    }
                }

                // Fallback for a missing id, a missing location or a deleted location.
                return this.Entity.LocationCode;
            }
        }

        /// <summary>
        /// Gets first supplier
        /// </summary>
        /// <returns>Supplier model</returns>
        public SupplierModel FirstSupplierModel
        {
            // Caches the supplier model after the first successful lookup.
            get
            {
                // While no supplier has been found, every read queries again.
                if (_firstSupplierModel == null)
                {
                    // A short-lived context is opened only when the cache is empty.
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Supplier is included so the model can be built after the context closes;
                        // the first non-deleted reference is used.
                        var productSupplierReference = dbContext.ProductSupplierReferences.Where(x => x.ProductId == Entity.Id && !x.IsDeleted).Include(nameof(ProductSupplierReference.Supplier)).FirstOrDefault();
                        // With no reference, the cache stays null and null is returned.
                        if (productSupplierReference != null)
                        {
                            // The model wraps the loaded supplier entity.
                            _firstSupplierModel = new SupplierModel(productSupplierReference.Supplier);
                        }
                    }
                }

                // Returns the cached model or null.
                return _firstSupplierModel;
            }
        }

        /// <summary>
        /// Cached customer model for the customer on the product's first customer reference,
        /// whatever that reference's deleted flag.
        /// </summary>
        public CustomerModel FirstproductModel
        {
            // The cache is filled only when a reference exists.
            get
            {
                // While empty, each read checks the references again.
                if (_firstproductModel == null)
                {
                    // Reads from the entity's loaded references collection rather than querying.
                    var productref = this.Entity.ProductCustomerReferences.FirstOrDefault();
                    // No reference leaves the cache null.
                    if (productref != null)
                    {
                        // Uses the shared App.DatabaseContext instead of a new context; First
                        // throws if no customer has that id.
                        var product = App.DatabaseContext.Customers.First(x => x.Id == productref.CustomerId);
                        // The customer model wraps the found customer entity.
                        _firstproductModel = new CustomerModel(product);
                    }
                }

                // Returns the cached model or null.
                return _firstproductModel;
            }
        }

        /// <summary>
        /// Looks up the paper type for SelectedPaperTypeId, which may first run its own query.
        /// </summary>
        public PaperType SelectedPaperType
        {
            // Queries on every read and does not cache.
            get
            {
                // The context is disposed once the lookup returns.
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Gives null when no non-deleted paper type has the selected id.
                    return dbContext.PaperTypes.Where(x => x.Id == SelectedPaperTypeId && !x.IsDeleted).FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// Number of decimals used to show this product's price.
        /// </summary>
        public int ParsedPriceDecimalsNumber
        {
            // Computed on every read.
            get
            {
                // Looks up the default currency, then asks CurrencyModel for the decimals for that
                // currency and this product.
                return CurrencyModel.GetCurrencyDecimals(CurrencyModel.GetDefaultCurrency().Id, Entity.Id);
            }
        }

        /// <summary>
        /// In-memory flag with no database access.
        /// </summary>
        public bool NeedsRequirement
        {
            // Returns the backing field.
            get
            {
                // Returns the stored flag.
                return _needsRequirement;
            }
            // Stores the flag and notifies bindings.
            set
            {
                // The value is kept in memory only.
                _needsRequirement = value;
                // Bindings on NeedsRequirement are refreshed.
                NotifyPropertyChanged(nameof(NeedsRequirement));
            }
        }

        /// <summary>
        /// Suggested quantity to request, computed once from stock and the reorder quantity and
        /// then cached.
        /// </summary>
        public decimal? RequirementQuantity
        {
            // Lazily computed on the first read.
            get
            {
                // Setting null through the setter makes the next read compute it again.
                if (_requirementQuantity == null)
                {
                    // Positive stock means no shortage, so the plain reorder quantity is used.
                    if (AvailableStock > 0)
                    {
                        // The reorder quantity becomes the cached suggestion.
                        _requirementQuantity = Entity.ReOrderQuantity;
                    }
                    else
                    {
                        // Otherwise the larger of the reorder quantity and the shortage is used:
                        // stock -30 with reorder 20 gives 30, stock -10 with reorder 20 gives 20.
                        _requirementQuantity = Entity.ReOrderQuantity > Math.Abs(AvailableStock) ? Entity.ReOrderQuantity : Math.Abs(AvailableStock);
                    }
                }

                // Returns the cached or newly computed quantity.
                return _requirementQuantity;
            }
            // A value set here replaces the computed suggestion.
            set
            {
                // Overrides the cached suggestion.
                _requirementQuantity = value;
                // Bindings on RequirementQuantity are refreshed.
                NotifyPropertyChanged(nameof(RequirementQuantity));
            }
        }

        /// <summary>
        /// Total requested quantity of open requirements for this product.
        /// </summary>
        public decimal? RequirementsQuantity
        {
            // Queries only while the cache is null.
            get
            {
                // Products without open requirements keep a null cache, so each read queries
                // again.
                if (_requirementsQuantity == null)
                {
                    // Only requirements in the RequestMade status, whose id comes from app
                    // settings, are counted.
                    int statusId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.RequirementsStatus:RequestMade");

                    // A short-lived context is opened for the two queries below.
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // The Any check keeps Sum from running over an empty set.
                        if (dbContext.Requirements.Where(x => x.ProductId == Entity.Id && x.IsDeleted == false && x.StatusId == statusId).Any())
                        {
                            // Sums RequestedQuantity over the same filter, e.g. two requests of 5
                            // and 12 give 17.
                            _requirementsQuantity = dbContext.Requirements.Where(x => x.ProductId == Entity.Id && x.IsDeleted == false && x.StatusId == statusId).Sum(xx => xx.RequestedQuantity);
                        }
                    }
                }
                // Returns null when nothing is open.
                return _requirementsQuantity;
            }
            // A value set here is returned until it is set back to null.
            set
            {
                // Overrides the cached total.
                _requirementsQuantity = value;
                // Bindings on RequirementsQuantity are refreshed.
                NotifyPropertyChanged(nameof(RequirementsQuantity));
            }
        }

        /// <summary>
        /// Gets product first customer reference 
        /// </summary>
        public string FirstCustomerReference
        {
            // Returns the text of the first non-deleted customer reference, or an empty string.
            get
            {
                // Empty when no reference qualifies.
                string reference = string.Empty;

                // Reads the entity's loaded collection without querying.
                var productCustomerReference = this.Entity.ProductCustomerReferences.Where(x => !x.IsDeleted).FirstOrDefault();

                // Unlike FirstSupplierReference, no Customer check is made here.
                if (productCustomerReference != null)
                {
                    // The reference text may itself be null.
                    reference = productCustomerReference.Reference;
                }

                // Returns the reference text or the empty default.
                return reference;
            }
        }

        /// <summary>
        /// Returns the text "true" or "false" rather than a bool.
        /// </summary>
        public string IsFscRequired
        {
            // Computed from the entity on every read.
            get
            {
                // Any certification id, including 0, counts as required; only null gives "false".
                return this.Entity.CertificationId == null ? "false" : "true";
            }
        }

        /// <summary>
        /// Code of the customer on the first customer reference, whatever its deleted flag.
        /// </summary>
        public string FirstCustomerCode
        {
            // Reads loaded navigation properties without a query.
            get
            {
                // Empty when there is no reference or no customer.
                string customerCode = string.Empty;

                // Takes the first reference in collection order.
                var productCustomerReference = this.Entity.ProductCustomerReferences.FirstOrDefault();

                // Both the reference and its Customer must be present.
                if (productCustomerReference != null && productCustomerReference.Customer != null)
                {
                    // The customer code becomes the result.
                    customerCode = productCustomerReference.Customer.Code;
                }

                // Returns the code or the empty default.
                return customerCode;
            }
        }

        /// <summary>
        /// Character used to fill DefaultCode.
        /// </summary>
        public char PaddingChar
        {
            // Always the same character.
            get
            {
                // The hash sign fills every position of DefaultCode.
                return '#';
            }
        }

        /// <summary>
        /// Placeholder code made only of padding characters.
        /// </summary>
        public string DefaultCode
        {
            // Computed on every read.
            get
            {
                // Padding an empty string to width 8 gives eight PaddingChar characters,
                // "########".
                return string.Empty.PadLeft(8, PaddingChar);
            }
        }

        /// <summary>
        /// Gets LocationCode which correspond to DepositLocation.Code
        /// </summary>
        public string LocationCode
        {
            // Treats an empty code as null and writes that back to the entity even while reading.
            get
            {
                // Only the empty string is normalized here; whitespace is kept.
                if (string.IsNullOrEmpty(Entity.LocationCode))
                {
                    // Reading can therefore change the entity.
                    Entity.LocationCode = null;
                }

                // Returns the stored code, null when empty.
                return Entity.LocationCode;
            }

            // Stores empty input as null on the entity, but pushes the raw value to the linked
            // models.
            set
            {
                // Empty input is treated as no code.
                if (string.IsNullOrEmpty(value))
                {
                    // An empty code is stored as null.
                    Entity.LocationCode = null;
                }
                else
                {
                    // Non-empty values are stored unchanged.
                    Entity.LocationCode = value;
                }

                // to ensure changes are reflected, set DepositLocationString same LocationCode as the code is updated
                if (ToolModel != null)
                {
                    // The tool model receives the raw value, which may be an empty string.
                    ToolModel.Entity.DepositLocationString = value;
                    // The tool model raises its own change notification.
                    ToolModel.NotifyPropertyChanged(nameof(ToolModel.DepositLocationString));
                }

                if (StereoDefinitionModel != null)
                {
                    // Same update for the stereo definition model.
                    StereoDefinitionModel.Entity.DepositLocationString = value;
                    // The stereo definition model raises its own change notification.
                    StereoDefinitionModel.NotifyPropertyChanged(nameof(StereoDefinitionModel.DepositLocationString));
                }

                // Notified last, after the linked models are updated.
                NotifyPropertyChanged(nameof(this.LocationCode));
            }
        }

        /// <summary>
        /// Gets DepositLocationId
        /// </summary>
        public int? DepositLocationId
        {
            // Reads the entity value with no lookup.
            get
            {
                // Returns the stored deposit location id.
                return Entity.DepositLocationId;
            }

            // Mirrors the new id into the linked tool and stereo definition models so they stay in
            // step with the product.
            set
            {
                // The product entity is updated first.
                Entity.DepositLocationId = value;

                // to ensure changes are reflected, set DepositLocationId on the linked models as the id is updated
                if (ToolModel != null)
                {
                    // The tool model's entity receives the same id.
                    ToolModel.Entity.DepositLocationId = value;
                    // The tool model raises its own change notification.
                    ToolModel.NotifyPropertyChanged(nameof(ToolModel.DepositLocationId));
                }

                if (StereoDefinitionModel != null)
                {
                    // Same update for the stereo definition model.
                    StereoDefinitionModel.Entity.DepositLocationId = value;
                    // The stereo definition model raises its own change notification.
                    StereoDefinitionModel.NotifyPropertyChanged(nameof(StereoDefinitionModel.DepositLocationId));
                }

                // Notified last, after the linked models are updated.
                NotifyPropertyChanged(nameof(this.DepositLocationId));
            }
        }

        /// <summary>
        /// Changing the group also sets the product's code pattern, measure units and category from
        /// that group.
        /// </summary>
        public int ProductGroupId
        {
            // Reads the entity value with no lookup.
            get { return Entity.ProductGroupId; }

            // No property change notification is raised by this setter.
            set
            {
                // The id is stored before ManageCode runs, so it sees the new group.
                Entity.ProductGroupId = value;

                // AUTOMATIC LOGIC SETTING
                if (!MathExtensions.IsNullOrZero(Entity.ProductGroupId))
                {
                    // update product code pattern
                    this.ManageCode();

                    // set units
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // First throws if no group has this id; deleted groups are not filtered
                        // out.
                        var productGroup = dbContext.ProductGroups.Where(x => x.Id == Entity.ProductGroupId).First();

                        // The main measure unit is copied from the group, replacing the current
                        // value.
                        Entity.MainMeasureUnitId = productGroup.MainMeasureUnitId;
                        // The alternative measure unit is copied the same way.
                        Entity.AlternativeMeasureUnitId = productGroup.AlternativeMeasureUnitId;
                        // The category is copied from the group as well.
                        Entity.ProductCategoryId = productGroup.ProductCategoryId;
                    }
                }
            }
        }
    }
}
