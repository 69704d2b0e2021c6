using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Helpers;

namespace ERP.Core.Models
{
    /// <summary>
    /// Business Object che rappresenta l'entità SalesAgentCommissionAdjustment
    /// </summary>
    public class SalesAgentCommissionAdjustmentModel : BaseModel<SalesAgentCommissionAdjustment, IGenericTable<ITableField>>
    {
        #region Properties

        #region Accessories

        /// <summary>
        /// level
        /// </summary>
        public int Level { set; get; }

        #endregion Accessories

        #region Table Property

        /// <summary>
        /// Restituisce la tabella dell'entità
        /// </summary>
        private IGenericTable<ITableField> _table;

        /// <summary>
        /// Restituisce la tabella dell'entità
        /// </summary>
        public override IGenericTable<ITableField> Table
        {
            get
            {
                // The table row is loaded once per instance and cached; First throws if no row has
                // this entity name.
                if (_table == null)
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Lazy loading is off because the context is disposed before the cached
                        // table is used.
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        _table = dbContext.Tables.Where(x => x.EntityName == "SalesAgentCommissionAdjustment").First();
                    }
                }
                return _table;
            }
        }

        /// <summary>
        /// A new TableModel is built on every read; the cast yields null if Table is not a Table.
        /// </summary>
        public TableModel TableModel => new TableModel(Table as Table);
        #endregion Table Property

        #region Complex Properties

        /// <summary>
        /// cliente
        /// </summary>
        public Customer Customer
        {
            get
            {
                // Each read opens a new context and queries again; a missing or soft-deleted
                // customer gives null.
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    return dbContext.Customers.Where(x => x.Id == Entity.CustomerId && !x.IsDeleted).AsNoTracking().FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// categoria prodotto
        /// </summary>
        public ProductCategory ProductCategory
        {
            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Each read opens a new context and queries again; a missing or soft-deleted
                    // category gives null.
                    return dbContext.ProductCategories.Where(x => x.Id == Entity.ProductCategoryId && !x.IsDeleted).AsNoTracking().FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// prodotto
        /// </summary>
        public Product Product
        {
            get
            {
                using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    // Each read opens a new context and queries again; a missing or soft-deleted
                    // product gives null.
                    return dbContext.Products.Where(x => x.Id == Entity.ProductId && !x.IsDeleted).AsNoTracking().FirstOrDefault();
                }
            }
        }

        #endregion Complex Properties

        #region Simple Properties

        /// <summary>
        /// Cliente 
        /// </summary>
        public int? CustomerId
        {
            get => Entity.CustomerId;
            set
            {
                Entity.CustomerId = value;
                // A root node first shows all three fields, so clearing the id leaves every choice
                // open again.
                if (!Entity.FatherSalesAgentCommissionAdjustmentId.HasValue)
                {
                    IsCustomerVisible = true;
                    IsProductCategoryVisible = true;
                    IsProductVisible = true;
                }
                // Exactly one target is kept: setting a customer clears the category and product
                // ids, giving one target per node.
                if (value.HasValue)
                {
                    //Se ho l'idCustomer imposto null i riferimenti a categoria di prodotto e prodotto
                    Entity.ProductCategoryId = null;
                    Entity.ProductId = null;
                    IsCustomerVisible = true;
                    IsProductCategoryVisible = false;
                    IsProductVisible = false;
                }
                NotifyPropertyChanged(nameof(CustomerId));
            }
        }

        /// <summary>
        /// categoria di prodotto
        /// </summary>
        public int? ProductCategoryId
        {
            get => Entity.ProductCategoryId;
            set
            {
                Entity.ProductCategoryId = value;
                if (!Entity.FatherSalesAgentCommissionAdjustmentId.HasValue)
                {
                    IsCustomerVisible = true;
                    IsProductCategoryVisible = true;
                    IsProductVisible = true;
                }
                // Setting a category clears the customer and product ids, since a node targets
                // only one kind.
                if (value.HasValue)
                {
                    //Se ho l'idProductCategory imposto null i riferimenti a cliente e prodotto
                    Entity.CustomerId = null;
                    Entity.ProductId = null;
                    IsCustomerVisible = false;
                    IsProductVisible = false;
                    IsProductCategoryVisible = true;
                }
                NotifyPropertyChanged(nameof(ProductCategoryId));
            }
        }

        /// <summary>
        /// Prodotto
        /// </summary>
        public int? ProductId
        {
            get => Entity.ProductId;
            set
            {
                Entity.ProductId = value;
                if (!Entity.FatherSalesAgentCommissionAdjustmentId.HasValue)
                {
                    IsCustomerVisible = true;
                    IsProductCategoryVisible = true;
                    IsProductVisible = true;
                }
                // Setting a product clears the customer and category ids, since a node targets
                // only one kind.
                if (value.HasValue)
                {
                    //Se ho l'idProduct imposto null i riferimenti a cliente e categoria di prodotto
                    Entity.CustomerId = null;
                    Entity.ProductCategoryId = null;
                    IsCustomerVisible = false;
                    IsProductCategoryVisible = false;
                    IsProductVisible = true;
                }
                NotifyPropertyChanged(nameof(ProductId));
            }
        }

        #endregion Simple Properties

        #region Accessory Properties

        /// <summary>
        /// IsHierarchicalProductCategoryVisible
        /// </summary>
        private bool _isProductCategoryVisible;

        /// <summary>
        /// IsHierarchicalProductCategoryVisible
        /// </summary>
        public bool IsProductCategoryVisible
        {
            // The getter never reads the backing field, so the value passed to the setter only
            // raises the change notification for bindings.
            get
            {
                //Se sono il primo nodo controllo il mio valore
                bool isVisible = _isVisible(new Tuple<int?, int?>(Entity.CustomerId, Entity.ProductId));

                //Se non sono il primo nodo controllo solo se l'/i ancestor/s ha impostato un valore
                if (isVisible)
                {
                    if (Entity.FatherSalesAgentCommissionAdjustmentId.HasValue)
                    {
                        // A child stays editable only if its father set a customer or product, so
                        // it cannot be less specific than its father.
                        bool isSecondVisible = _isVisible(new Tuple<int?, int?>(Entity.FatherSalesAgentCommissionAdjustment.CustomerId, Entity.FatherSalesAgentCommissionAdjustment.ProductId), isFather: true);
                        if (isSecondVisible)
                        {
                            if (Entity.FatherSalesAgentCommissionAdjustment.FatherSalesAgentCommissionAdjustmentId.HasValue)
                            {
                                // On a third-level node the grandfather must also have set a
                                // value; its result replaces the father's, which is already known
                                // to be true here.
                                return  _isVisible(new Tuple<int?, int?>(Entity.FatherSalesAgentCommissionAdjustment.FatherSalesAgentCommissionAdjustment.CustomerId, Entity.FatherSalesAgentCommissionAdjustment.FatherSalesAgentCommissionAdjustment.ProductId), isFather: true);
                            }
                        }
                        return isSecondVisible;
                    }
                }
                return isVisible;
            }
            set
            {
                _isProductCategoryVisible = value;
                NotifyPropertyChanged(nameof(IsProductCategoryVisible));
            }
        }
        /// <summary>
        /// IsHierarchicalCustomerVisible
        /// </summary>
        private bool _isCustomerVisible;

        /// <summary>
        /// IsHierarchicalCustomerVisible
        /// </summary>
        public bool IsCustomerVisible
        {
            get
            {
                //Se sono il primo nodo controllo il mio valore
                bool isVisible = _isVisible(new Tuple<int?, int?>(Entity.ProductCategoryId, Entity.ProductId));

                //Se non sono il primo nodo controllo solo se l'/i ancestor/s ha impostato un valore
                if (isVisible)
                {
                    if (Entity.FatherSalesAgentCommissionAdjustmentId.HasValue)
                    {
                        bool isSecondVisible = _isVisible(new Tuple<int?, int?>(Entity.FatherSalesAgentCommissionAdjustment.ProductCategoryId, Entity.FatherSalesAgentCommissionAdjustment.ProductId), isFather: true);
                        if (isSecondVisible)
                        {
                            if (Entity.FatherSalesAgentCommissionAdjustment.FatherSalesAgentCommissionAdjustmentId.HasValue)
                            {
                                return  _isVisible(new Tuple<int?, int?>(Entity.FatherSalesAgentCommissionAdjustment.FatherSalesAgentCommissionAdjustment.ProductCategoryId, Entity.FatherSalesAgentCommissionAdjustment.FatherSalesAgentCommissionAdjustment.ProductId), isFather: true);
                            }
                        }
                        return isSecondVisible;
                    }
                }
                return isVisible;
            }
            set
            {
                _isCustomerVisible = value;
                NotifyPropertyChanged(nameof(IsCustomerVisible));
            }
        }

        /// <summary>
        /// IsHierarchicalProductVisible
        /// </summary>
        private bool _isProductVisible;

        /// <summary>
        /// IsHierarchicalProductVisible
        /// </summary>
        public bool IsProductVisible
        {
            get
            {
                //Se sono il primo nodo controllo il mio valore
                bool isVisible = _isVisible(new Tuple<int?, int?>(Entity.ProductCategoryId, Entity.CustomerId));

                //Se non sono il primo nodo controllo solo se l'/i ancestor/s ha impostato un valore
                if (isVisible)
                {
                    if (Entity.FatherSalesAgentCommissionAdjustmentId.HasValue)
                    {
                        bool isSecondVisible = _isVisible(new Tuple<int?, int?>(Entity.FatherSalesAgentCommissionAdjustment.ProductCategoryId, Entity.FatherSalesAgentCommissionAdjustment.CustomerId), isFather: true);
                        if (isSecondVisible)
                        {
                            if (Entity.FatherSalesAgentCommissionAdjustment.FatherSalesAgentCommissionAdjustmentId.HasValue)
                            {
                                return  _isVisible(new Tuple<int?, int?>(Entity.FatherSalesAgentCommissionAdjustment.FatherSalesAgentCommissionAdjustment.ProductCategoryId, Entity.FatherSalesAgentCommissionAdjustment.FatherSalesAgentCommissionAdjustment.CustomerId), isFather: true);
                            }
                        }
                        return isSecondVisible;
                    }
                }
                return isVisible;
            }
            set
            {
                _isProductVisible = value;
                NotifyPropertyChanged(nameof(IsProductVisible));
            }
        }

        /// <summary>
        /// Restituisce il nome completo
        /// </summary>
        public string FullName => string.Join(" ", new string[]
        {
            Entity.Customer?.Name1?.Trim(), 
            Entity.ProductCategory?.Description?.Trim(), 
            Entity.AdjustmentValue.ToString()?.Trim()
        }.Where(component => component != null && component != ""));

        /// <summary>
        /// Indica se è possibile aggiungere un nodo figlio
        /// </summary>
        public bool CanAddChild => !Entity.FatherSalesAgentCommissionAdjustmentId.HasValue || Entity.FatherSalesAgentCommissionAdjustment.FatherSalesAgentCommissionAdjustment == null;

        /// <summary>
        /// Restituisce i nodi figli non cancellati
        /// </summary>
        public ObservableCollection<SalesAgentCommissionAdjustmentModel> ChildrenSalesAgentCommissionAdjustmentModels =>
            new ObservableCollection<SalesAgentCommissionAdjustmentModel>(Entity.ChildrenSalesAgentCommissionAdjustments.Where(x => !x.IsDeleted)
                    .Select(x => new SalesAgentCommissionAdjustmentModel(x)));
        #endregion Accessory Properties

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Costruttore di default
        /// </summary>
        public SalesAgentCommissionAdjustmentModel()
        {
        }

        /// <summary>
        /// Costruttore informando id dell'oggetto
        /// </summary>
        /// <param name="salesAgentCommissionAdjustmentId">id del sales agent</param>
        /// <param name="dbContext">dbContext di lavoro</param>
        public SalesAgentCommissionAdjustmentModel(int salesAgentCommissionAdjustmentId, ErpDatabaseContainer dbContext) : base(salesAgentCommissionAdjustmentId, dbContext)
        {
        }

        /// <summary>
        /// Costruttore informando id dell'oggetto
        /// </summary>
        /// <param name="salesAgentCommissionAdjustmentId">id del sales agent</param>
        /// <param name="dbContext">dbContext di lavoro</param>
        /// <param name="defaultIncludes">default includes per select</param>
        public SalesAgentCommissionAdjustmentModel(int salesAgentCommissionAdjustmentId, ErpDatabaseContainer dbContext, List<string> defaultIncludes)
            : base(salesAgentCommissionAdjustmentId, dbContext, defaultIncludes)
        {
        }

        /// <summary>
        /// Costruttore con entità injection
        /// </summary>
        public SalesAgentCommissionAdjustmentModel(SalesAgentCommissionAdjustment entity = null) : base(entity ?? new SalesAgentCommissionAdjustment())
        {
        }

        /// <summary>
        /// Funzioni private a supporto delle proprietà di visibilità
        /// </summary>
        private bool _isVisible(Tuple<int?, int?> propertiesToCheck, bool isFather = false)
        {
            //Per i nodi non padre controllo tutte le proprietà ignorando le proprietà del nodo se hanno un valore impostato (+specificità)
            if (!isFather)
            {
                // For the node itself, any value in the other two fields means it already targets
                // something else, so this field is hidden.
                if (propertiesToCheck.Item1.HasValue)
                {
                    return false;
                }
                if (propertiesToCheck.Item2.HasValue)
                {
                    return false;
                }
                return true;
            }
            //Se ho trovato anche un solo valore in una delle propertà dei nodi padre, la proprietà non sarà visibile in quanto ha meno specificità del padre
            if (propertiesToCheck.Item1.HasValue || propertiesToCheck.Item2.HasValue)
            {
                return true;
            }
            // An ancestor with neither field set makes the field hidden at this level.
            return false;

        }
        #endregion Constructors

        #region BaseModel Implementation

        /// <summary>
        /// Restituisce il valore della commissione
        /// </summary>
        /// <param name="salesAgentId">id dell'agente</param>
        /// <param name="productCategoryId">id della categoria di prodotto</param>
        /// <param name="customerId">id del cliente</param>
        /// <param name="productId">id del prodotto</param>
        /// <param name="orderedAmount">imponibile ordinato</param>
        /// <param name="seriesId">id della serie</param>
        /// <returns>restituisce il valore della commissione applicabile</returns>
        public static decimal GetSalesAgentCommissionAdjustment(int salesAgentId, int? productCategoryId, int customerId,
            int? productId, int? seriesId, decimal? orderedAmount = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                dbContext.Configuration.LazyLoadingEnabled = false;

                //Recupero l'agente
                SalesAgent salesAgent = dbContext.SalesAgents.Where(x => x.Id == salesAgentId).First();
                // An invalid agent gets zero commission without querying the adjustment tree.
                if (SalesAgentHelper.IsValidSalesAgent(salesAgent))
                {
                    // The true argument selects the commission value rather than the
                    // representation value.
                    return dbContext.GetSalesAgentCommissionOrRappresentation(salesAgentId, productCategoryId, customerId, productId, true, orderedAmount, seriesId);
                }
                return decimal.Zero;
            }
        }
        /// <summary>
        /// Restituisce l'entity dell'oggetto
        /// </summary>
        /// <param name="id">id dell'entity</param>
        /// <param name="defaultIncludes">default includes per la select</param>
        public override SalesAgentCommissionAdjustment GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                //Inizializzazione oggetto per dbContext corrente
                IQueryable<SalesAgentCommissionAdjustment> query = dbContext.SalesAgentCommissionAdjustments;

                //Modifico la query con i default includes
                if (defaultIncludes != null)
                {
                    foreach (string include in defaultIncludes)
                    {
                        // Each include path is applied in turn, so a bad path fails when the query
                        // runs.
                        query = query.Include(include);
                    }
                }
                // AsNoTracking returns a detached entity; Save attaches it again as modified.
                return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        /// <summary>
        /// Restituisce l'entity dell'oggetto
        /// </summary>
        /// <param name="predicate">predicato di ricerca</param>
        /// <param name="defaultIncludes">default includes per la select</param>
        public override IEnumerable<SalesAgentCommissionAdjustment> GetEntities(Expression<Func<SalesAgentCommissionAdjustment, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                //Inizializzazione oggetto per dbContext corrente
                IQueryable<SalesAgentCommissionAdjustment> query = dbContext.SalesAgentCommissionAdjustments;

                //Modifico la query con i default includes
                if (defaultIncludes != null)
                {
                    foreach (string include in defaultIncludes)
                    {
                        query = query.Include(include);
                    }
                }
                // ToList runs the query before the context is disposed; related data not included
                // cannot be loaded later.
                return query.Where(predicate).AsNoTracking().ToList();
            }
        }

        /// <summary>
        /// Salva l'entità nel database
        /// </summary>
        public override SalesAgentCommissionAdjustment Save(ErpDatabaseContainer dbContext)
        {
            //  If it's a new object I attach it to the context
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
            {
                // Only detached new entities are added; a detached existing one is attached as
                // modified, and one already tracked by this context is saved as an update.
                if (Entity.Id == 0)
                    dbContext.SalesAgentCommissionAdjustments.Add(Entity);
                else
                    dbContext.Entry(Entity).State = System.Data.Entity.EntityState.Modified;
            }

            //  Save changes
            int changesCount = dbContext.SaveChanges();

            //  If one change was made then return the entity (it contains the id if it's a new one)
            return changesCount == 1 ? Entity : null;
        }

        /// <summary>
        /// Cancella l'entità dal database
        /// </summary>
        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        /// <summary>
        /// Cancella l'entità dal database
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            bool releaseContext = false;

            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                releaseContext = true;
            }
            //  Storage entity
            SalesAgentCommissionAdjustment entityToDelete = dbContext.SalesAgentCommissionAdjustments.Where(o => o.Id == id).First();
            //  Delete entity
            dbContext.SalesAgentCommissionAdjustments.Remove(entityToDelete);
            // Save changes
            int changesCount = dbContext.SaveChanges();
            // Only a context created here is disposed; one passed in belongs to the caller.
            if (releaseContext)
            {
                dbContext.Dispose();
            }
            // Success means exactly one row was removed.
            return changesCount == 1;
        }

        /// <summary>
        /// Definizione del modello di validazione
        /// </summary>
        public override bool Validate()
        {
            // The validator is created on first use and then reused.
            if (Validator == null)
                Validator = new SalesAgentCommissionAdjustmentValidator();

            return base.Validate();
        }

        #endregion BaseModel Implementation
    }
}
