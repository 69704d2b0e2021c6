/*
 * Wraps a single prototype record for editing and persistence. Its property setters keep dependent
 * fields consistent: pallet dimensions follow the pallet type, quantity per pallet follows the
 * bundle and layer counts, and wrapping or strapping types are cleared when their flags are unset.
 * SetBom attaches a bill of materials, filling in a placeholder product, a placeholder quality and
 * default ids, and SetBomRoutings numbers the routings and picks the sheet availability. Save
 * inserts the prototype, takes a code from the counter table with a ".00" suffix, then rewrites
 * that code from its level and revision in a views database once the row exists. Most lookups open
 * their own short-lived context on the selected connection string instead of sharing one.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using ERP.Domain.Extensions;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using SpreadsheetLight;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using Drawing = System.Drawing;
using ERP.Database.Views;

namespace ERP.Core.Models
{
    /// <summary>
    /// Model over a Prototype entity; every property below reads and writes through Entity, so
    /// Entity must be set before any setter runs.
    /// </summary>
    public class PrototypeModel : BaseModel<Prototype, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Cache for PrototypeType, refreshed whenever its Id no longer matches
        /// Entity.PrototypeTypeId.
        /// </summary>
        private PrototypeType _prototypeType;
        public PrototypeType PrototypeType
        {
            get
            {
                // Reloads when nothing is cached or the entity now points at another type. A
                // fallback instance made below whose Id does not match the entity's type id
                // triggers a new query on every read.
                if (_prototypeType == null || (_prototypeType != null && _prototypeType.Id != Entity.PrototypeTypeId))
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        _prototypeType = dbContext.PrototypeTypes.Where(x => x.Id == Entity.PrototypeTypeId).FirstOrDefault();
                    }
                    // When no row matches, an empty PrototypeType is returned instead of null, so
                    // callers can read its members without a null check.
                    if (_prototypeType == null)
                        _prototypeType = new PrototypeType();
                }
                return _prototypeType;
            }
        }

        /// <summary>
        /// Navigation paths to pass as includes when loading a prototype. A new list is built on
        /// each read, so a caller that changes it affects nobody else.
        /// </summary>
        public static List<string> DefaultIncludes
        {
            get
            {
                return new List<string> { nameof(Entity.Customer), nameof(Entity.Bom), nameof(Entity.Quality), nameof(Entity.PalletType) };
            }
        }

        public bool IsConcluded
        {
            get
            {
                return Entity.IsConcluded;
            }
            // Setting true stamps ConclusionDate with the local time on every assignment, even
            // when the flag was already true. Setting false clears the date.
            set
            {
                Entity.IsConcluded = value;
                if (Entity.IsConcluded)
                    Entity.ConclusionDate = DateTime.Now;
                else
                    Entity.ConclusionDate = null;
                NotifyPropertyChanged(nameof(IsConcluded));
            }
        }

        public int? PalletTypeId
        {
            get
            {
                return Entity.PalletTypeId;
            }
            // Stores the id, then copies width and length from the matching pallet type. A null or
            // unknown id clears both overall dimensions.
            set
            {
                Entity.PalletTypeId = value;

                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // The query compares with Entity.PalletTypeId, which was assigned just above,
                    // so it sees the new value.
                    var palletType = dbContext.PalletTypes.Where(x => x.Id == Entity.PalletTypeId).FirstOrDefault();
                    if (palletType != null)
                    {
                        Entity.PalletOverallWidth = palletType.Width;
                        Entity.PalletOverallLength = palletType.Length;
                    }
                    else
                    {
                        Entity.PalletOverallWidth = null;
                        Entity.PalletOverallLength = null;
                    }
                }

                NotifyPropertyChanged(nameof(PalletTypeId));
            }
        }

        /// <summary>
        /// The getters in this group return 0 when Entity is null, but the setters dereference
        /// Entity directly.
        /// </summary>
        public int QuantityPerBundle
        {
            get
            {
                return Entity?.QuantityPerBundle ?? 0;
            }
            set
            {
                Entity.QuantityPerBundle = value;
                // Each of the four packing setters recalculates QuantityPerPallet before raising
                // its own change notification.
                _updateQuantityPerPallet();
                NotifyPropertyChanged(nameof(QuantityPerBundle));
            }
        }

        public int BundlesPerLayer
        {
            get
            {
                return Entity?.BundlesPerLayer ?? 0;
            }
            set
            {
                Entity.BundlesPerLayer = value;
                _updateQuantityPerPallet();
                NotifyPropertyChanged(nameof(BundlesPerLayer));
            }
        }

        public int LayersPerPallet
        {
            get
            {
                return Entity?.LayersPerPallet ?? 0;
            }
            set
            {
                Entity.LayersPerPallet = value;
                _updateQuantityPerPallet();
                NotifyPropertyChanged(nameof(LayersPerPallet));
            }
        }

        public int VerticalBundlesPerPallet
        {
            get
            {
                return Entity?.VerticalBundlesPerPallet ?? 0;
            }
            set
            {
                Entity.VerticalBundlesPerPallet = value;
                _updateQuantityPerPallet();
                NotifyPropertyChanged(nameof(VerticalBundlesPerPallet));
            }
        }

        public int QuantityPerPallet
        {
            get
            {
                return Entity?.QuantityPerPallet ?? 0;
            }
            set
            {
                Entity.QuantityPerPallet = value;
                NotifyPropertyChanged(nameof(QuantityPerPallet));
            }
        }
        /// <summary>
        /// Quantity per pallet is the horizontal layers plus the vertical bundles, all counted in
        /// pieces. With 10 per bundle, 4 bundles per layer, 5 layers and 2 vertical bundles this
        /// gives 10*4*5 + 2*10 = 220. The result is written through the property, so a change
        /// notification for QuantityPerPallet is raised as well.
        /// </summary>
        private void _updateQuantityPerPallet()
        {
            QuantityPerPallet = (QuantityPerBundle * BundlesPerLayer * LayersPerPallet) + (VerticalBundlesPerPallet * QuantityPerBundle);
        }

        public bool IsPalletWrapped
        {
            get
            {
                return Entity.IsPalletWrapped;
            }
            // Unchecking clears WrappingTypeId before the flag is stored. Checking leaves any
            // existing wrapping type untouched.
            set
            {
                if (!value) // Resetto a null il tipo di avvolgimento se la checkbox non è più spuntata
                    Entity.WrappingTypeId = null;
                Entity.IsPalletWrapped = value;
                NotifyPropertyChanged(nameof(IsPalletWrapped));
            }
        }

        public bool IsPalletStrapped
        {
            get
            {
                return Entity.IsPalletStrapped;
            }
            // Same rule as wrapping: unchecking clears StrappingTypeId, while checking keeps the
            // existing value.
            set
            {
                if (!value) // Resetto a null il tipo di rinforzo se la checkbox non è più spuntata
                    Entity.StrappingTypeId = null;
                Entity.IsPalletStrapped = value;
                NotifyPropertyChanged(nameof(IsPalletStrapped));
            }
        }

        #region Constructors

        public PrototypeModel() { }

        /// <summary>
        /// Loads the prototype by id through the base class using the caller's context.
        /// </summary>
        public PrototypeModel(int PrototypeId, ErpDatabaseContainer dbContext)
            : base(PrototypeId, dbContext)
        { }

        public PrototypeModel(int PrototypeId, ErpDatabaseContainer dbContext, List<string> includes)
            : base(PrototypeId, dbContext, includes)
        { }

        public PrototypeModel(Prototype entity) : base(entity) { }

        #endregion 

        /// <summary>
        /// Stamps the applicant with the current session user, or 0 when there is no session, and
        /// sets the request date to the local time.
        /// </summary>
        public void Initialize()
        {
            Entity.ApplicantUserId = SessionHandler.CurrentSession?.UserId ?? 0;
            Entity.Date = DateTime.Now;
        }

        /// <summary>
        /// Queries in a private context, adding each include path in turn. AsNoTracking returns a
        /// detached entity, or null when no prototype has this id.
        /// </summary>
        public override Prototype GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var entities = dbContext.Prototypes.AsQueryable();
                if (defaultIncludes != null)
                {
                    foreach (string include in defaultIncludes)
                    {
                        entities = entities.Include(include);
                    }
                }

                return entities.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        /// <summary>
        /// Walks up FatherPrototypeId links recursively until a prototype with a null or zero
        /// father is found, and returns that root. For example, 7 has father 3, and 3 has no
        /// father, so the result is 3.
        /// </summary>
        public static Prototype GetFirstAncestor(int prototypeId, ErpDatabaseContainer dbContext, List<string> includes = null)
        {
            // The same include paths are applied again at every level of the walk.
            var entities = dbContext.Prototypes.Where(x => x.Id == prototypeId);
            if (includes != null)
            {
                foreach (string include in includes)
                {
                    entities = entities.Include(include);
                }
            }

            // First throws when an id in the chain does not exist.
            var entity = entities.First();
            if (entity.FatherPrototypeId.IsNullOrZero())
                return entity;

            return GetFirstAncestor(entity.FatherPrototypeId.Value, dbContext, includes);
        }

        /// <summary>
        /// Applies the include paths, then the predicate. ToList runs the query before the private
        /// context is disposed, so the returned sequence holds loaded, untracked entities.
        /// </summary>
        public override IEnumerable<Prototype> GetEntities(System.Linq.Expressions.Expression<System.Func<Prototype, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var entities = dbContext.Prototypes.AsQueryable();
                if (defaultIncludes != null)
                {
                    foreach (string include in defaultIncludes)
                    {
                        entities = entities.Include(include);
                    }
                }
                return entities.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        /// <summary>
        /// Prepares a bill of materials for this prototype using the caller's context. It marks the
        /// bom type, ensures a product and both qualities exist, and for a new bom fills in default
        /// ids and routings and attaches the bom to Entity.
        /// </summary>
        public async Task SetBom(Bom bom, ErpDatabaseContainer dbContext)
        {
            bom.Type = (int)BomType.Prototype;

            Database.Quality dynaPrototypeQuality;
            // Without a product id or product object, a placeholder product with code
            // "DynaPrototype" is used. An existing one is reused; otherwise a new one is built,
            // flagged IsDeleted, and placed in the first product group whose material type is
            // named "Prodotto Finito".
            if (MathExtensions.IsNullOrZero(bom.ProductId) && bom.Product == null) // Nessun prodotto, creo un prodotto temporaneo da aggiornare per creare il prototipo editabile
            {
                var prodottoFinitoPrototipo = await dbContext.Products.Where(x => x.Code == "DynaPrototype").FirstOrDefaultAsync();
                if (prodottoFinitoPrototipo != null)
                    bom.Product = prodottoFinitoPrototipo;
                else
                {
                    // FirstAsync throws when no such product group exists.
                    var prodottoFinitoPrototipoFamily = await dbContext.ProductGroups.Where(x => x.Material.ProductTypeIdComboBoxItem.Name == "Prodotto Finito").FirstAsync();
                    bom.Product = new Database.Product
                    {
                        ProductGroupId = prodottoFinitoPrototipoFamily.Id,
                        Code = "DynaPrototype",
                        ExternalCode = "DynaPrototype",
                        Description1 = "DynaPrototype",
                        MainMeasureUnitId = prodottoFinitoPrototipoFamily.MainMeasureUnitId,
                        AlternativeMeasureUnitId = prodottoFinitoPrototipoFamily.AlternativeMeasureUnitId,
                        IsDeleted = true
                    };
                }
            }
            else if (bom.Product == null)
            {
                // A product id without a loaded product object: the product is fetched by that id.
                bom.Product = await dbContext.Products.Where(x => x.Id == bom.ProductId).FirstOrDefaultAsync();
            }
            // A real product, unlike the placeholder, has its fields overwritten from the
            // prototype and bom by _popuplateProductInfos.
            if (bom.Product.Code != "DynaPrototype")
            {
                await _popuplateProductInfos(dbContext, bom, bom.Product);
            }

            // A production or request quality that is null or zero falls back to the quality
            // described "DynaPrototype". Ids already set are kept.
            dynaPrototypeQuality = await dbContext.Qualities.Where(x => x.Description == "DynaPrototype").FirstOrDefaultAsync();//la prima qualità di descrizione "DynaPrototype"
            if (dynaPrototypeQuality != null)
            {
                //Imposto la qualità "DynaPrototype" come qualità produzione di default, se non ci sono altre qualità di produzione
                if (MathExtensions.IsNullOrZero(bom.BomDetail.ProductionQualityId))
                    bom.BomDetail.ProductionQualityId = dynaPrototypeQuality.Id;

                //Imposto la qualità "DynaPrototype" come qualità richiesta di default, se non ci sono altre qualità richieste
                if (MathExtensions.IsNullOrZero(bom.BomDetail.RequestQualityId))
                    bom.BomDetail.RequestQualityId = dynaPrototypeQuality.Id;
            }
            else //non c'è alcuna qualità di descrizione "DynaPrototype", la creo
            {
                // With no such quality in the database, one instance with its own flute definition
                // is built, both flagged IsDeleted. It is assigned by navigation property, so
                // saving the context inserts it. Both missing slots share this same instance.
                var dynaQualityType = new Database.Quality
                {
                    Code = "DynaPrototype",
                    Description = "DynaPrototype",
                    FluteDefinition = new Database.FluteDefinition
                    {
                        Code = "DNPRO",
                        ExternalCode = "DNPRO",
                        Flute = "DNPRO",
                        IsDeleted = true
                    },

                    IsDeleted = true
                    
                };

                //Imposto la qualità "DynaPrototype" come qualità di default
                if (MathExtensions.IsNullOrZero(bom.BomDetail.ProductionQualityId))
                {
                    bom.BomDetail.ProductionQuality = dynaQualityType;
                }

                //Imposto la qualità "DynaPrototype" come qualità di default
                if (MathExtensions.IsNullOrZero(bom.BomDetail.RequestQualityId))
                {
                    bom.BomDetail.RequestQuality = dynaQualityType;
                }

            }



            // Defaults are applied only to a new bom. An existing bom keeps its values and is not
            // reassigned to Entity here.
            if (bom.IsNew)
            {
                bom.CustomerId = Entity.CustomerId;

                // Each default lookup below yields 0 through FirstOrDefaultAsync when no matching
                // row exists.
                int boxSizePrintingMode = await dbContext.ComboBoxItems.AsNoTracking().Where(x => x.Name == "Interne" && x.ComboBox.Description == "BoxSizePrintingModes").Select(x => x.Id).FirstOrDefaultAsync();
                // conai di default
                int defaultConaiId = await dbContext.ConaiCodifications.Where(x => !x.IsDeleted && x.IsDefault).Select(x => x.Id).FirstOrDefaultAsync();
                //Imposto la data versione alla data di creazione
                bom.VersionDate = DateTime.Now;
                //Imposto lo stato bom di default
                bom.BomDetail.ProductStatusId = await dbContext.ProductStatus.Where(x => x.IsDefault && !x.IsDeleted).Select(x => x.Id).FirstOrDefaultAsync();
                //Imposto l'aliquota iva di default
                bom.BomDetail.VatId = await dbContext.Vats.Where(x => (x.IsDefault) && !x.IsDeleted).Select(x => x.Id).FirstOrDefaultAsync();
                //Disponibilità foglio di default: acquistato
                bom.BomDetail.SheetAvailabilityId = AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.SheetAvailabilityTypes:Purchased");
                //Imposto le impostazioni di stampa delle dimensioni scatola di default
                bom.BomDetail.BoxSizePrintingModeId = boxSizePrintingMode;
                //Imposto il conai di default
                bom.BomDetail.ConaiId = defaultConaiId;

                //Inizializzo i riferimenti alle macchine (specificati in input/output nella sezione ciclo)
                await SetBomRoutings(bom, dbContext);

                //Imposto lo stato di default
                int defaultStatus = await dbContext.BomStatus.Where(x => x.IsDefault && !x.IsDeleted).Select(x => x.Id).FirstOrDefaultAsync();
                // The default bom status is applied through ChangeStatus and attributed to the
                // session user, or 0 without a session.
                bom.BomDetail.ChangeStatus(defaultStatus, SessionHandler.CurrentSession?.UserId ?? 0);

                Entity.Bom = bom;
            }
        }

        /// <summary>
        /// Overwrites the given product with values from the prototype and its bom detail, and
        /// moves it to the first non-deleted product group whose material type is named
        /// "Prototipo". First throws if none exists.
        /// </summary>
        private async Task _popuplateProductInfos(ErpDatabaseContainer dbContext, Bom bom, Database.Product product)
        {
            var prototypeFamily = dbContext.ProductGroups.Where(x => !x.IsDeleted && x.Material.ProductTypeIdComboBoxItem.Name == "Prototipo").First();
            //Imposto la nuova scheda prodotto in base alle informazioni da prototipo
            product.Code = "";
            // Both codes are left empty here; Save later writes the bom code into them.
            product.ExternalCode = "";
            product.ProductGroupId = prototypeFamily.Id;
            product.Description1 = Entity.Description1;
            product.Dimension1 = bom.BomDetail.BoxWidth;
            product.Dimension2 = bom.BomDetail.BoxLength;
            product.Dimension3 = bom.BomDetail.BoxHeight;
            product.VatId = bom.BomDetail.VatId;
            product.StatusId = bom.BomDetail.ProductStatusId;
            product.MainMeasureUnitId = prototypeFamily.MainMeasureUnitId;
            product.AlternativeMeasureUnitId = prototypeFamily.AlternativeMeasureUnitId;
            product.StandardPrice = 0;
            product.QualityId = Entity.QualityId;
            product.ConaiId = bom.BomDetail.ConaiId;
            product.ConaiWeight = bom.BomDetail.ConaiWeight;
            product.CertificationId = bom.BomDetail.CertificationId;
            product.DeclarationId = bom.BomDetail.DeclarationId;
            product.ProductCategoryId = bom.BomDetail.ProductCategoryId;
            product.MinimumProductionOrderQuantity = bom.BomDetail.MinimumProductionOrderQuantity;
            product.SalesRollSize = bom.BomDetail.SalesRollSize;
            // StatusId ends up as the id of the first default, non-deleted product status, or 0
            // when there is none, whatever was copied from the bom detail earlier in this method.
            product.StatusId = dbContext.ProductStatus.Where(x => x.IsDefault && !x.IsDeleted).Select(x => x.Id).DefaultIfEmpty(0).FirstOrDefault();
        }

        /// <summary>
        /// Numbers the routings and fills in their missing material groups, then sets the sheet
        /// availability from the machine of the first routed component.
        /// </summary>
        public async Task SetBomRoutings(Bom bom, ErpDatabaseContainer dbContext)
        {
            var index = 1;
            // Only non-deleted components that have a routing are counted. Three such components
            // get sequences 1, 2 and 3 in enumeration order, and a deleted one is skipped without
            // using a number.
            foreach (var bomComponent in bom.BomComponents.Where(x => !x.IsDeleted && x.BomRouting != null))
            {
                bomComponent.BomRouting.Sequence = index;
                index++;
                // Cerco le macchine con materiale input/output maggiore di 0 se non ancora specificati
                if (MathExtensions.IsNullOrZero(bomComponent.BomRouting.ProductGroupIdIn))
                {
                    // A missing input group becomes the first non-deleted product group of any
                    // input material of the routing's machine. FirstAsync throws when the machine
                    // has none.
                    bomComponent.BomRouting.ProductGroupIdIn = await dbContext.MachinesMaterials.Where(x => x.MachineId == bomComponent.BomRouting.MachineId && x.IsInputMaterial && !x.IsDeleted).SelectMany(x => x.Material.ProductGroups).Where(x => !x.IsDeleted).Select(x => x.Id).FirstAsync();
                }
                if (MathExtensions.IsNullOrZero(bomComponent.BomRouting.ProductGroupIdOut))
                {

                    // Same lookup for the output group, using the machine's non-input materials.
                    bomComponent.BomRouting.ProductGroupIdOut = await dbContext.MachinesMaterials.Where(x => x.MachineId == bomComponent.BomRouting.MachineId && !x.IsInputMaterial && !x.IsDeleted).SelectMany(x => x.Material.ProductGroups).Where(x => !x.IsDeleted).Select(x => x.Id).FirstAsync();
                }
            }

            // Un prototipo deve sempre avere la disponibilità del materiale a SHEET, quindi in questo punto scelgo di proposito il primo BomComponent per generalizzare. 
            // Se la macchina non rientra tra quelle definite appropriatamente, di fatto si suppone che il componente bom ne faccia uso non procedendo altrimenti.
            var firstBomComponent = bom.BomComponents.Where(x => !x.IsDeleted && x.BomRouting != null).FirstOrDefault();
            // With no routed component, or a machine id that matches no machine,
            // SheetAvailabilityId stays as it was.
            if (firstBomComponent != null)
            {
                var machine = dbContext.Machines.Where(x => x.Id == firstBomComponent.BomRouting.MachineId).FirstOrDefault();
                if (machine != null)
                {
                    // Machine groups in this configured list produce the sheet internally. Any
                    // other group means the sheet is purchased. Each id is read from application
                    // settings under the keys shown.
                    if (machine.MachineGroupId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:Corrugator")
                        || machine.MachineGroupId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:BagsCorrugator")
                        || machine.MachineGroupId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:PaperRollCutter")
                        || machine.MachineGroupId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:RollCorrugator")
                        || machine.MachineGroupId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:PrePrint")
                        || machine.MachineGroupId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.MachineGroups:SingleCorrugator")
                        )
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

        /// <summary>
        /// Adds a detached prototype to the context so the first SaveChanges inserts it and assigns
        /// its Id. Callers get the saved entity back, or null when that first save reports no
        /// written row.
        /// </summary>
        public async Task<Prototype> Save(ErpDatabaseContainer dbContext)
        {
            // A detached entity is added so that the first SaveChanges inserts it and the database
            // assigns its Id.
            if (dbContext.Entry(Entity).State == EntityState.Detached)
            {
                dbContext.Prototypes.Add(Entity);
            }

            // Code generation runs only while the prototype has no code. It needs Entity.Bom and
            // Entity.Bom.Product to be loaded.
            if (string.IsNullOrEmpty(Entity.Code))
            {
                // The counter is read and saved in a separate context, so the counter change is
                // written on its own, apart from the caller's pending changes.
                using (var tmpDbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var codeCounter = await tmpDbContext.Counters.Where(x => x.Table.Name == "Prototypes" && !x.IsDeleted).FirstOrDefaultAsync();
                    if (codeCounter != null)
                    {
                        using (var counterModel = new CounterModel(codeCounter))
                        {
                            var newCode = counterModel.GetNextAvailableCode();
                            //aggiungo la revisione 00
                            newCode += ".00";
                            // The prototype, its bom and a real product share the new code. The
                            // placeholder product keeps its "DynaPrototype" code.
                            Entity.Code = newCode;
                            Entity.Bom.Code = newCode;
                            if (Entity.Bom.Product.Code != "DynaPrototype")
                            {
                                Entity.Bom.Product.Code = Entity.Bom.Code;
                                Entity.Bom.Product.ExternalCode = Entity.Bom.Code;
                            }
                            await tmpDbContext.SaveChangesAsync();
                        }
                    }
                }
            }

            // This first save must succeed before SetBomCode runs, because that method finds the
            // prototype in the views database by its newly assigned Id.
            var result = dbContext.SaveChanges();
            if (result > 0)
            {
                // Only codes that still carry the temporary ".00" suffix are rewritten from their
                // level and revision.
                if (Entity.Code.EndsWith(".00"))
                    await SetBomCode();

                // Copies the possibly rewritten bom code to a real product again, then saves a
                // second time.
                if (Entity.Bom.Product.Code != "DynaPrototype")
                {
                    Entity.Bom.Product.Code = Entity.Bom.Code;
                    Entity.Bom.Product.ExternalCode = Entity.Bom.Code;
                }
                await dbContext.SaveChangesAsync();
                return Entity;
            }
            else
                return null;
        }

        /// <summary>
        /// Rebuilds the code from the prototype's row in the history view. The part before the
        /// first dot is kept, followed by a dot, the level plus one and the number of prototypes at
        /// the same level under the same main father.
        /// </summary>
        public async Task SetBomCode()
        {
            using (var viewsDbContext = new ViewsDbContext(DatabaseContextManager.ConnectionStringsManager.SelectedViewsConnectionString))
            {
                var prototypeHistory = await viewsDbContext.PrototypeHistoriesEditableList.Where(x => x.Id == Entity.Id).FirstAsync();
                // Revision counts rows at the same level under the same root, and the count
                // includes this prototype.
                var revision = await viewsDbContext.PrototypeHistoriesEditableList.Where(x => x.Level == prototypeHistory.Level && x.MainFatherPrototypeId == prototypeHistory.MainFatherPrototypeId).CountAsync();
                string code = Entity.Code.Split('.')[0];
                string newCode = string.Format("{0}.{1}{2}",
                    code,
                    prototypeHistory.Level + 1,
                    revision);

                // The first prototype at level 0 takes the bare code: "X.00" becomes "X". Level 0
                // with revision 2 gives "X.12", and level 1 with revision 3 gives "X.23".
                if (revision == 1 && (prototypeHistory.Level + 1) == 1)
                    Entity.Code = code;
                else
                    Entity.Code = newCode;

                Entity.Bom.Code = Entity.Code;
            }
        }

        /// <summary>
        /// Computes CalculatedBCT as 1.82 times the edge crush value, times the square root of the
        /// box perimeter term, times the square root of the thickness. Width 300, length 200, ECT 5
        /// and thickness 4 give a perimeter term of 30*2 + 20*2 = 100, so 1.82 * 5 * 10 * 2 = 182.
        /// </summary>
        public void CalculateBCT(decimal? manualEct, decimal? manualThickness, int? productionQualityId, BomModel bomModel)
        {
            decimal defaultBctWeakening = (decimal)1.82;

            // With a quality id, the ECT and thickness come from that quality when available. If
            // the quality is missing, deleted or has no flute definition, CalculatedBCT is left
            // unchanged.
            if (productionQualityId.HasValue)
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // QualityModel is disposable, so the converted quality is wrapped in a using
                    // block.
                    using (var quality = dbContext.Qualities.Include(x => x.FluteDefinition).Where(x => x.Id == productionQualityId.Value && !x.IsDeleted).ToList().Select(x => new QualityModel(x)).FirstOrDefault())
                    {
                        if (quality != null && quality.Entity.FluteDefinition != null)
                        {
                            bomModel.CalculatedBCT = (defaultBctWeakening * (quality?.Ect ?? manualEct ?? 0) *
                                  (decimal)Math.Sqrt((double)((bomModel.Entity.BomDetail.BoxWidth / 10) * 2 + (bomModel.Entity.BomDetail.BoxLength / 10) * 2))
                                  * (decimal)Math.Sqrt((double)(quality?.Entity.FluteDefinition?.Thickness ?? manualThickness ?? 0))
                                  );
                        }
                    }
                }
            }
            else
            {
                // Without a quality id only the manual values are used, and a missing value counts
                // as 0, which makes the result 0.
                bomModel.CalculatedBCT = defaultBctWeakening * (manualEct ?? 0) *
                  (decimal)Math.Sqrt((double)((bomModel.Entity.BomDetail.BoxWidth / 10) * 2 + (bomModel.Entity.BomDetail.BoxLength / 10) * 2))
                  * (decimal)Math.Sqrt((double)(manualThickness ?? 0));
            }
            
        }

        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        /// <summary>
        /// Removes the prototype, deletes its bom through BomModel, and removes its additional
        /// fields only when that bom deletion reports success. All of this is written in one
        /// SaveChanges.
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            var createdDbContext = false;

            // A context created here is disposed after saving; a context passed in is left open
            // for the caller.
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                createdDbContext = true;
            }

            // First throws when no prototype has this id.
            var entityToDelete = dbContext.Prototypes.Where(x => x.Id == id).First();
            dbContext.Prototypes.Remove(entityToDelete);

            using (var bomModel = new BomModel(entityToDelete.BomId, dbContext, BomModel.DefaultIncludes))
            {
                if (bomModel.Delete(dbContext))
                {
                    dbContext.AdditionalFields.RemoveRange(dbContext.AdditionalFields.Where(x => x.RecordId == id && x.AdditionalFieldDefinition.Table.Name == "Prototypes" && !x.IsDeleted));
                }
            }

            var result = dbContext.SaveChanges();

            if (createdDbContext)
                dbContext.Dispose();

            // Reports success only when SaveChanges returns exactly 1 affected row.
            if (result == 1)
                return true;
            return false;
        }

        /// <summary>
        /// Assigns a PrototypeValidator on first use, then runs the base validation with it.
        /// </summary>
        public override bool Validate()
        {
            if (Validator == null)
                Validator = new PrototypeValidator();
            return base.Validate();
        }

        // Customer Codes
        public string CustomerReference
        {
            // Reads from the database, not from in-memory changes. It returns "" when the bom has
            // no product, and null when that product has no reference for the prototype's
            // customer.
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var productId = dbContext.Boms.Where(x => !x.IsDeleted && x.Id == Entity.BomId).Select(x => x.ProductId).FirstOrDefault();
                    if (!MathExtensions.IsNullOrZero(productId))
                    {
                        var reference = dbContext.ProductCustomerReferences.Where(x => !x.IsDeleted && x.CustomerId == Entity.CustomerId && x.ProductId == productId).Select(x => x.Reference).FirstOrDefault();
                        return reference;
                    }
                }
                return "";
            }
        }

        public string PrototypeRequestedQualityDescription
        {
            // Reads the stored requested quality of this prototype's saved row, so unsaved edits
            // are not reflected. The value is null when the row or quality is missing.
            get { 

                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var requestsQualityDescriptionrError = dbContext.Prototypes.Where(x => x.Id == Entity.Id).Select(x => x.Quality.Description).FirstOrDefault();
                    return requestsQualityDescriptionrError;
                }
            }
        }

        public string PrototypeProductionQualityDescription
        {
            // Same as above for the stored production quality.
            get
            {

                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var productionQualityDescriptionrError = dbContext.Prototypes.Where(x => x.Id == Entity.Id).Select(x => x.ProductionQuality.Description).FirstOrDefault();
                    return productionQualityDescriptionrError;
                }
            }
        }

    }
}
