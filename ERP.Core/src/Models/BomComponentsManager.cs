/*
 * Keeps an in-memory bill of materials as a chain of BomComponent objects, each linked to the next
 * through FatherBomComponent. It also records which Bom, BomComponent, BomRouting and Product
 * entities were added or removed since the last Load. BomEntitiesLists holds one such set of lists
 * and walks the chain. BomComponentsManager owns three sets: CurrentLists for the edited state,
 * AddLists for new entities and RemoveLists for entities to delete. AddMachine and RemoveMachine
 * edit the chain and route each change through the private _add and _remove helpers, and
 * ApplyDiffs hands the pending changes to App.DatabaseContext.
 */
using ERP.Core.UserControls.ItemsGrid;
using ERP.Database;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ERP.Core.Models
{
    public class BomEntitiesLists
    {
        public List<Bom> Boms;
        public List<BomComponent> BomComponents;
        public List<BomRouting> BomRoutings;
        public List<Product> Products;

        public BomEntitiesLists()
        {
            Boms = new List<Bom>();
            BomComponents = new List<BomComponent>();
            BomRoutings = new List<BomRouting>();
            Products = new List<Product>();
        }

        /// <summary>
        /// Sequences are 1-based; the next one follows the highest sequence in use, so gaps left by
        /// removed routings are not reused.
        /// </summary>
        public int NextSequenceNumber => 1 + BomRoutings.Select(x => x.Sequence).DefaultIfEmpty(0).Max();

        /// <summary>
        /// The chain starts at the component without a routing; it carries the input product and is
        /// created by _createFirstBomComponentAndProduct. Every walk along FatherBomComponent
        /// begins here.
        /// </summary>
        public BomComponent FirstBomComponent => BomComponents.FirstOrDefault(x => x.BomRouting == null);

        /// <summary>
        /// The chain ends at the component with no FatherBomComponent. While only the start
        /// component exists, it is both first and last, so both properties return the same object.
        /// </summary>
        public BomComponent LastBomComponent => BomComponents.FirstOrDefault(x => x.FatherBomComponent == null);

        public void Clear()
        {
            Boms.Clear();
            BomComponents.Clear();
            BomRoutings.Clear();
            Products.Clear();
        }

        /// <summary>
        /// True only when each of the four lists has exactly the given count.
        /// </summary>
        public bool CheckListsCounts(int bomsCount, int bomComponentsCount, int bomRoutingsCount, int productsCount)
        {
            return Boms.Count == bomsCount && BomComponents.Count == bomComponentsCount && BomRoutings.Count == bomRoutingsCount && Products.Count == productsCount;
        }

        public bool CheckAllListsAreEmpty()
        {
            return CheckListsCounts(0, 0, 0, 0);
        }

        /// <summary>
        /// Walks the chain from the start and returns the routing of the component just before the
        /// one whose routing has the same Sequence. For the first routing this is the start
        /// component's routing, which is null. Null is also returned when no routing matches, and
        /// matching is by Sequence, not by object.
        /// </summary>
        public BomRouting GetPreviousBomRouting(BomRouting currentBomRouting)
        {
            var bc = FirstBomComponent;
            BomRouting prevBomRouting = null;
            while (bc != null)
            {
                var a = bc.BomRouting;
                if (a != null && a.Sequence == currentBomRouting.Sequence) { return prevBomRouting; }
                prevBomRouting = a;
                bc = bc.FatherBomComponent;
            }
            return null;
        }

        /// <summary>
        /// Walks the chain until a component whose routing has the given Sequence. Example: for
        /// start → seq 1 → seq 2, asking for 2 returns that component, with prevBomComponent set to
        /// the seq 1 component. If nothing matches, the result is null and prevBomComponent ends as
        /// the last component. The start component has no routing and never matches, so a found
        /// component always comes with a non-null prevBomComponent.
        /// </summary>
        public BomComponent GetBomComponent(int sequence, out BomComponent prevBomComponent)
        {
            var currentBomComponent = FirstBomComponent;

            prevBomComponent = null;
            while (currentBomComponent != null)
            {
                var bomRouting = currentBomComponent.BomRouting;
                if (bomRouting != null && bomRouting.Sequence == sequence) { break; }
                prevBomComponent = currentBomComponent;
                currentBomComponent = currentBomComponent.FatherBomComponent;
            }
            return currentBomComponent;
        }

        public BomComponent GetBomComponent(BomRouting currentBomRouting, out BomComponent prevBomComponent)
        {
            return GetBomComponent(currentBomRouting.Sequence, out prevBomComponent);
        }

        /// <summary>
        /// Walks only the linked chain, so a component already unlinked from it does not count;
        /// RemoveMachine relies on this after relinking around the removed component. Each
        /// component's Product is compared with ==.
        /// </summary>
        public bool IsProductReferencedByBomRouting(Product product)
        {
            var bomComponent = FirstBomComponent;
            while (bomComponent != null)
            {
                if (bomComponent.Product == product) { return true; } //Product is referenced by a BomRouting
                bomComponent = bomComponent.FatherBomComponent;
            }
            return false;
        }

        public void Print()
        {
        }
    }

    public class BomComponentsManager
    {
        public BomModel BomModel;
        /// <summary>
        /// CurrentLists mirrors the BOM as edited, while AddLists and RemoveLists are the pending
        /// diff. The _add helpers fill Current and Add together; the _remove helpers cancel a
        /// pending add or else queue a deletion.
        /// </summary>
        public BomEntitiesLists CurrentLists = new BomEntitiesLists();
        public BomEntitiesLists AddLists = new BomEntitiesLists();
        public BomEntitiesLists RemoveLists = new BomEntitiesLists();

        public BomComponentsManager(BomModel bomModel)
        {
            this.BomModel = bomModel;
            CurrentLists = new BomEntitiesLists();
            AddLists = new BomEntitiesLists();
            RemoveLists = new BomEntitiesLists();
        }

        public void ClearDiffs()
        {
            AddLists.Clear();
            RemoveLists.Clear();
        }

        /// <summary>
        /// Rebuilds CurrentLists from BomModel.Entity by following the chain from the component
        /// whose BomRoutingId is null, and discards any pending diff. Products are collected in a
        /// dictionary keyed by ProductId, so a product shared by several components appears once;
        /// components without a ProductId add no product. Routings are added in chain order.
        /// </summary>
        public void Load()
        {
            CurrentLists = new BomEntitiesLists();
            AddLists.Clear();
            RemoveLists.Clear();
            Dictionary<int, Product> products = new Dictionary<int, Product>();

            var bom = BomModel.Entity;
            if (bom != null)
            {
                Console.WriteLine(string.Format("--> start loading bom id={0} code={1}",bom.Id,bom.Code));
                CurrentLists.Boms.Add(bom);
                var bomComponent = bom.BomComponents.FirstOrDefault(x => x.BomRoutingId == null);
                while (bomComponent != null)
                {
                    Console.WriteLine(string.Format(" bomComponent id={0}", bomComponent.Id));
                    CurrentLists.BomComponents.Add(bomComponent);
                    if (bomComponent.ProductId != null)
                    {
                        if (!products.ContainsKey((int)bomComponent.ProductId))
                        {
                            Console.WriteLine(string.Format(" product id={0}", bomComponent.ProductId));
                            products.Add((int)bomComponent.ProductId, bomComponent.Product);
                        }
                    }
                    if (bomComponent.BomRouting != null)
                    {
                        Console.WriteLine(string.Format(" bomRouting id={0}", bomComponent.BomRoutingId));
                        CurrentLists.BomRoutings.Add(bomComponent.BomRouting);
                    }
                    bomComponent = bomComponent.FatherBomComponent;
                }
                CurrentLists.Products = products.Values.ToList();
                Console.WriteLine(string.Format("--> end loading bom id={0} code={1}", bom.Id, bom.Code));
            }
            else
            {
                Console.WriteLine("Bom is null");
            }
        }

        /// <summary>
        /// Builds an untracked component; callers pass it to _addBomComponent so it is recorded as
        /// current and pending.
        /// </summary>
        private BomComponent _createBomComponent(int bomId, BomRouting bomRouting,
                                                 Product product, BomComponent fatherBomComponent)
        {
            var result = new BomComponent()
            {
                FatherBomComponent = fatherBomComponent,
                BomRouting = bomRouting,
                BomId = bomId,
                Product = product,
                OriginalBomComponentId = null
            };
            return result;
        }

        /// <summary>
        /// Loads the in and out product groups from App.DatabaseContext only when the navigation is
        /// not set and its id is not 0. If no group has that id, the navigation stays null.
        /// </summary>
        private void _ensureProductGroupsAreLoaded(BomRoutingModel model)
        {
            var entity = model.Entity;
            var productGroupIdIn = entity.ProductGroupIdIn;
            if (entity.ProductGroupIn == null && productGroupIdIn != 0)
            {
                entity.ProductGroupIn = App.DatabaseContext.ProductGroups.Where(x => x.Id == productGroupIdIn).FirstOrDefault();
            }

            var productGroupIdOut = entity.ProductGroupIdOut;
            if (entity.ProductGroupOut == null && productGroupIdOut != 0)
            {
                entity.ProductGroupOut = App.DatabaseContext.ProductGroups.Where(x => x.Id == productGroupIdOut).FirstOrDefault();
            }
        }

        /// <summary>
        /// Same lazy load as above, for a product's own group.
        /// </summary>
        private void _ensureProductGroupIsLoaded(Product entity)
        {
            var productGroupId = entity.ProductGroupId;
            if (entity.ProductGroup == null && productGroupId != 0)
            {
                entity.ProductGroup = App.DatabaseContext.ProductGroups.Where(x => x.Id == productGroupId).FirstOrDefault();
            }
        }

        /// <summary>
        /// Same lazy load for the routing's machine.
        /// </summary>
        private void _ensureMachineIsLoaded(BomRoutingModel model)
        {
            var entity = model.Entity;
            var machineId = entity.MachineId;
            if (entity.Machine == null && machineId != 0)
            {
                entity.Machine = App.DatabaseContext.Machines.FirstOrDefault(x => x.Id == machineId);
            }
        }
        /// <summary>
        /// Builds the chain's input product from the first routing's ProductGroupIn, so that group
        /// must be set or loadable, since productGroup.Id is read without a null check. The product
        /// gets one customer reference from BomModel, with CustomerId 0 when there is no customer
        /// and an empty Reference when none is set. It is then registered as a pending addition.
        /// </summary>
        public Product CreateFirstProduct(BomRoutingModel firstBomRoutingModel)
        {
            _ensureMachineIsLoaded(firstBomRoutingModel);
            _ensureProductGroupsAreLoaded(firstBomRoutingModel);
            var productGroup = firstBomRoutingModel.Entity.ProductGroupIn;
            var product = new Product()
            {
                ProductGroup = productGroup,
                ProductGroupId = productGroup.Id,
                MainMeasureUnitId = productGroup.MainMeasureUnitId,
                AlternativeMeasureUnitId = productGroup.AlternativeMeasureUnitId,
                IsDeleted = false
            };
            var productCustomerReference = new ProductCustomerReference()
            {
                Customer = BomModel.Customer,
                CustomerId = BomModel.Customer != null ? BomModel.Customer.Id : 0,
                Reference = BomModel.CustomerReference ?? string.Empty,
                IsDeleted = false
            };
            product.ProductCustomerReferences.Add(productCustomerReference);
            _addProduct(product);
            return product;
        }

        public void RemoveProduct(Product product)
        {
            this._removeProduct(product);
        }

        /// <summary>
        /// Creates the start component of the chain: no routing, no father, and an input product
        /// only when createFirstProduct is true.
        /// </summary>
        private void _createFirstBomComponentAndProduct(int bomId, BomRoutingModel firstBomRoutingModel, bool createFirstProduct)
        {
            var product = createFirstProduct ? CreateFirstProduct(firstBomRoutingModel) : null;
            var firstBomComponent = _createBomComponent(bomId, null, product, null);
            _addBomComponent(firstBomComponent);
        }

        /// <summary>
        /// Runs after a routing removal. Once no routings remain, the component left is taken as
        /// the start one (the list's first entry), and it and its input product are removed. While
        /// routings remain, it does nothing.
        /// </summary>
        private void _removeFirstBomComponentAndProduct()
        {
            if (!CurrentLists.BomRoutings.Any() && CurrentLists.BomComponents.Any())
            {
                var fc = CurrentLists.BomComponents.First();
                var product = fc.Product;
                if (product != null)
                {
                    _removeProduct(product);
                }
                _removeBomComponent(fc);
            }
        }

        public Product GetOrCreateOutProduct(BomRoutingModel brm, BomComponent lastBomComponent)
        {
            return _getOrCreateOutProduct(brm, lastBomComponent);
        }

        /// <summary>
        /// Chooses the output product of a new routing. The previous component's product is reused
        /// when its group has the same MaterialId as ProductGroupOut; otherwise a new product is
        /// created and registered. Example: a last product in a group with MaterialId 7 and an out
        /// group with MaterialId 7 returns that same product, so two components then share it. A
        /// last component without a product always gets a new one.
        /// </summary>
        private Product _getOrCreateOutProduct(BomRoutingModel brm, BomComponent lastBomComponent)
        {
            _ensureMachineIsLoaded(brm);
            _ensureProductGroupsAreLoaded(brm);
            var productGroup = brm.Entity.ProductGroupOut;
            var materialId = productGroup.MaterialId;
            var product = lastBomComponent.Product;
            var createNewProduct = false;

            if (product != null)
            {
                _ensureProductGroupIsLoaded(product);
                createNewProduct = product.ProductGroup.MaterialId != materialId;
            }
            else
            {
                createNewProduct = true;
            }

            if (createNewProduct)
            {
                product = new Product()
                {
                    ProductGroup = productGroup,
                    ProductGroupId = productGroup.Id,
                    Description1 = this.BomModel.Description1,
                    MainMeasureUnitId = productGroup.MainMeasureUnitId,
                    AlternativeMeasureUnitId = productGroup.AlternativeMeasureUnitId,
                    IsDeleted = false,
                };
                var productCustomerReference = new ProductCustomerReference()
                {
                    Customer = BomModel.Customer,
                    CustomerId = BomModel.Customer != null ? BomModel.Customer.Id : 0,
                    Reference = BomModel.CustomerReference ?? string.Empty,
                    IsDeleted = false
                };
                product.ProductCustomerReferences.Add(productCustomerReference);
                _addProduct(product);
            }
            return product;
        }

        /// <summary>
        /// ContentDataObject must be a BomRoutingModel; any other type makes the cast throw. The
        /// same holds for RemoveMachine(ItemData).
        /// </summary>
        public void AddMachine(ItemData machine, bool createFirstProduct = true)
        {
            var bomRoutingModel = (BomRoutingModel)machine.ContentDataObject;
            AddMachine(bomRoutingModel, createFirstProduct);
        }

        /// <summary>
        /// Appends a routing to the end of the chain, and the order of steps matters. The sequence
        /// is taken before the routing is added, and the Bom and start component must exist before
        /// the last component is read. That last component is linked to the new one before the new
        /// one is added, so only one component ever lacks a father.
        /// </summary>
        public void AddMachine(BomRoutingModel bomRoutingModel, bool createFirstProduct)
        {
            var bomRouting = bomRoutingModel.Entity;
            // Example: existing sequences 1, 2 and 4 give 5.
            bomRouting.Sequence = CurrentLists.NextSequenceNumber;
            // When the current last component has a routing, its output group becomes the new
            // routing's input group. This happens only if that group is among the groups the new
            // routing accepts as input.
            if (CurrentLists.LastBomComponent?.BomRouting != null)
            {
                var previousPGOut = CurrentLists.LastBomComponent.BomRouting.ProductGroupIdOut;
                var pgAvailable = new BomRoutingModel(bomRouting).ProductGroupsAvailableForInput;
                if (pgAvailable.Select(x => x.Id).Contains(previousPGOut))
                {
                    bomRouting.ProductGroupIdIn = previousPGOut;
                }
            }
            _addBomRouting(bomRouting);
            var bom = CurrentLists.Boms.FirstOrDefault();
            // The first machine added to an empty BOM creates the Bom, with VersionDate set to the
            // current time without milliseconds.
            if (bom == null)
            {
                var d = System.DateTime.Now;
                bom = new Bom()
                {
                    VersionDate = new DateTime(d.Year, d.Month, d.Day, d.Hour, d.Minute, d.Second),
                    Priority = 0,
                    Product = null,
                    OriginalBomId = null
                };
                _addBom(bom);
            }
            if (!CurrentLists.BomComponents.Any()) //create first
            {
                _createFirstBomComponentAndProduct(bom.Id, bomRoutingModel, createFirstProduct);
            }
            var lastBomComponent = CurrentLists.LastBomComponent;
            // The previous component's product becomes the new routing's input; its output is
            // chosen by _getOrCreateOutProduct.
            bomRoutingModel.ProductIn = lastBomComponent.Product;
            var product = _getOrCreateOutProduct(bomRoutingModel, lastBomComponent);
            var newBomComponent = _createBomComponent(bom.Id, bomRouting, product, null);
            // The old end now points to the new component, which becomes LastBomComponent because
            // its FatherBomComponent is null.
            lastBomComponent.FatherBomComponent = newBomComponent;
            _addBomComponent(newBomComponent);
            bomRoutingModel.ProductOut = product;
            CurrentLists.Print();
        }

        /// <summary>
        /// Finds the grid model by Sequence, not by object, and points its input product at the
        /// given product. Nothing happens when no grid model has that sequence.
        /// </summary>
        public void UpdateReferencesToProductInWidgets(BomRouting nextBomRouting, Product newProductReference)
        {
            var nextBomRoutingModel = this.BomModel.BomRoutingModelsInGrid.Where(x => x.Sequence == nextBomRouting.Sequence).FirstOrDefault();
            if (nextBomRoutingModel != null)
            {
                nextBomRoutingModel.ProductIn = newProductReference;
            }
        }

        /// <summary>
        /// Wraps each routing in a new BomRoutingModel, ordered by Sequence. The query is deferred,
        /// so each enumeration creates fresh models.
        /// </summary>
        public IEnumerable<BomRoutingModel> GetBomRoutingModelsFromCurrentLists()
        {
            return CurrentLists.BomRoutings.OrderBy(x => x.Sequence).Select(x => new BomRoutingModel(x));
        }

        public void RemoveMachine(ItemData machine)
        {
            var bomRoutingModel = (BomRoutingModel)machine.ContentDataObject;
            RemoveMachine(bomRoutingModel);
        }

        public void RemoveMachine(BomRoutingModel bomRoutingModel)
        {
            var bomRouting = bomRoutingModel.Entity;
            RemoveMachine(bomRouting);
        }

        /// <summary>
        /// Removes a routing matched by Sequence; nothing changes when no component carries that
        /// sequence. The component is unlinked first, so the reference check below sees only the
        /// remaining chain.
        /// </summary>
        public void RemoveMachine(BomRouting bomRouting)
        {
            var bomComponent = CurrentLists.GetBomComponent(bomRouting, out var prevBomComponent);
            if (bomComponent != null)
            {
                var prevBomRoutingSeq = prevBomComponent != null && prevBomComponent.BomRouting != null ? prevBomComponent.BomRouting.Sequence.ToString() : "NULL";

                //remove bomComponent and link prevBomComponent to fatherBomComponent 
                var fatherBomComponent = bomComponent.FatherBomComponent;
                var fatherBomRoutingSeq = fatherBomComponent != null && fatherBomComponent.BomRouting != null ? fatherBomComponent.BomRouting.Sequence.ToString() : "NULL";


                // prevBomComponent is not null here, because the start component has no routing
                // and cannot be the match. Relinking closes the gap: start → 1 → 2 → 3 without 2
                // becomes start → 1 → 3.
                prevBomComponent.FatherBomComponent = fatherBomComponent;

                var outProduct = bomComponent.Product;
                // The output product is kept when another component in the chain still uses it, as
                // when the next routing reused it because the materials matched. Otherwise, the
                // next routing's widget is pointed at the previous component's product, the
                // product is queued for removal, and the Bom stops referencing it.
                if (!CurrentLists.IsProductReferencedByBomRouting(outProduct))
                {
                    if (fatherBomComponent != null && fatherBomComponent.BomRouting != null)
                    {
                        var inProduct = prevBomComponent.Product;
                        UpdateReferencesToProductInWidgets(fatherBomComponent.BomRouting, newProductReference: inProduct);
                    }

                    _removeProduct(outProduct);
                    _removeProductReferenceFromBom(outProduct);
                }
                _removeBomComponent(bomComponent);
                _removeBomRouting(bomRouting);
                // Deletes the start component and its product once the last routing is gone.
                _removeFirstBomComponentAndProduct();
            }
            CurrentLists.Print();
        }

        /// <summary>
        /// Clears the Bom's product only when it is this exact product, and resets ProductId to 0.
        /// </summary>
        private void _removeProductReferenceFromBom(Product p)
        {
            var bom = CurrentLists.Boms.FirstOrDefault();
            if (bom != null && bom.Product == p)
            {
                bom.Product = null;
                bom.ProductId = 0;
            }
        }

        /// <summary>
        /// Each _add helper records the entity both as current and as a pending insertion.
        /// </summary>
        private void _addBom(Bom bom)
        {
            CurrentLists.Boms.Add(bom);
            AddLists.Boms.Add(bom);
        }
        private void _addProduct(Product product)
        {
            CurrentLists.Products.Add(product);
            AddLists.Products.Add(product);
        }
        private void _addBomComponent(BomComponent bomComponent)
        {
            CurrentLists.BomComponents.Add(bomComponent);
            AddLists.BomComponents.Add(bomComponent);
        }
        private void _addBomRouting(BomRouting bomRouting)
        {
            CurrentLists.BomRoutings.Add(bomRouting);
            AddLists.BomRoutings.Add(bomRouting);
        }

        /// <summary>
        /// Cancels a pending addition when the product was added since the last Load or ClearDiffs,
        /// so it never reaches the database; otherwise it queues the product for deletion. Example:
        /// adding and then removing a machine before ApplyDiffs leaves both diff lists without its
        /// entities. The other _remove helpers follow the same rule.
        /// </summary>
        private void _removeProduct(Product product)
        {
            CurrentLists.Products.Remove(product);
            if (AddLists.Products.Contains(product))
            {
                AddLists.Products.Remove(product);
            }
            else
            {
                RemoveLists.Products.Add(product);
            }
        }
        private void _removeBomComponent(BomComponent bomComponent)
        {
            CurrentLists.BomComponents.Remove(bomComponent);

            if (AddLists.BomComponents.Contains(bomComponent))
            {
                AddLists.BomComponents.Remove(bomComponent);
            }
            else
            {
                RemoveLists.BomComponents.Add(bomComponent);
            }
        }
        private void _removeBomRouting(BomRouting bomRouting)
        {
            CurrentLists.BomRoutings.Remove(bomRouting);

            if (AddLists.BomRoutings.Contains(bomRouting))
            {
                AddLists.BomRoutings.Remove(bomRouting);
            }
            else
            {
                RemoveLists.BomRoutings.Add(bomRouting);
            }
        }

        /// <summary>
        /// Rewrites the first customer reference of each current product with the given customer
        /// and BomModel.CustomerReference, and creates one when a product has none. CustomerId
        /// becomes 0 for a null customer.
        /// </summary>
        public void UpdateCustomerRefInProducts(Customer c)
        {
            if (CurrentLists != null && CurrentLists.Products != null && CurrentLists.Products.Count > 0)
            {
                foreach (var product in CurrentLists.Products)
                {

                    var productCustomerReference = product.ProductCustomerReferences.FirstOrDefault();
                    if (productCustomerReference == null)
                    {
                        productCustomerReference = new ProductCustomerReference() { IsDeleted = false };
                        product.ProductCustomerReferences.Add(productCustomerReference);
                    }
                    productCustomerReference.Reference = this.BomModel.CustomerReference ?? string.Empty;
                    productCustomerReference.Customer = c;
                    productCustomerReference.CustomerId = c != null ? c.Id : 0;
                }
            }
        }

        /// <summary>
        /// Only the first pending Bom is added, and it first receives the detail entity from
        /// BomModel. Each new product's customer references are added along with it.
        /// </summary>
        private void _addInDb()
        {
            var bom = AddLists.Boms.FirstOrDefault();
            if (bom != null)
            {
                bom.BomDetail = BomModel.BomDetailModel.Entity;
                App.DatabaseContext.Boms.Add(bom);
            }

            foreach (var bomComponent in AddLists.BomComponents)
                App.DatabaseContext.BomComponents.Add(bomComponent);

            foreach (var bomRouting in AddLists.BomRoutings)
                App.DatabaseContext.BomRoutings.Add(bomRouting);

            foreach (var product in AddLists.Products)
            {
                foreach (var productCustomerReference in product.ProductCustomerReferences)
                    App.DatabaseContext.ProductCustomerReferences.Add(productCustomerReference);

                App.DatabaseContext.Products.Add(product);
            }
        }
        /// <summary>
        /// Routing materials, customer references and technical data are removed before their
        /// owners. ToList takes a copy, so the loops do not enumerate a collection that the
        /// removals may change.
        /// </summary>
        public void _removeFromDb()
        {
            foreach (var bomComponent in RemoveLists.BomComponents)
            {
                App.DatabaseContext.BomComponents.Remove(bomComponent);
            }

            foreach (var bomRouting in RemoveLists.BomRoutings)
            {
                foreach (var material in bomRouting.BomRoutingMaterials.ToList())
                {
                    App.DatabaseContext.BomRoutingMaterials.Remove(material);
                }
                App.DatabaseContext.BomRoutings.Remove(bomRouting);
            }

            foreach (var product in RemoveLists.Products)
            {
                foreach (var productCustomerReference in product.ProductCustomerReferences.ToList())
                {
                    App.DatabaseContext.ProductCustomerReferences.Remove(productCustomerReference);
                }
                if (product.ProductTechnicalData != null)
                {
                    App.DatabaseContext.ProductTechnicalData.Remove(product.ProductTechnicalData);
                }
                App.DatabaseContext.Products.Remove(product);
            }
        }

        /// <summary>
        /// Additions are handed over before removals. AddLists and RemoveLists are not emptied
        /// here; ClearDiffs or Load does that.
        /// </summary>
        public void ApplyDiffs()
        {
            CurrentLists.Print();

            _addInDb();

            _removeFromDb();
        }
    }
}
