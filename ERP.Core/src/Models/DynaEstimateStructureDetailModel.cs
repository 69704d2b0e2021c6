using ERP.Core.ViewModels.DynaEstimates.Costs.Base;
using ERP.Core.ViewModels.Finals.FinalCosts.Base;
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Components;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Text;

namespace ERP.Core.Models
{
    /// <summary>
    /// Model of one row of an estimate cost structure shown in the tree view. The row kind comes
    /// from Entity.TypeId compared against ids read from AppSettings, so those settings must match
    /// the combo box item ids stored in the database.
    /// </summary>
    public class DynaEstimateStructureDetailModel : BaseModel<EstimateStructureDetail, IGenericTable<ITableField>>
    {
        private IGenericTable<ITableField> _table;
        /// <inheritdoc/>
        public override IGenericTable<ITableField> Table
        {
            get
            {
                // Loaded once per instance with a short-lived context. First throws if no table
                // row has EntityName equal to the entity type name.
                if (_table == null)
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        // Lazy loading is turned off because the context is disposed before the
                        // table is used, so lazy navigation could not run afterwards.
                        dbContext.Configuration.LazyLoadingEnabled = false;
                        _table = dbContext.Tables.Where(x => x.EntityName == nameof(EstimateStructureDetail)).First();
                    }
                }

                return _table;
            }
        }

        public string Description
        {
            get
            {
                // Priority order: the row's own description, then the cost description when the
                // cost has no resource key, then the localized cost name. Returns empty when there
                // is no description and no cost.
                if (!string.IsNullOrEmpty(Entity.Description))
                {
                    return Entity.Description;
                }
                else if (Entity.Cost != null)
                {
                    if (string.IsNullOrEmpty(Entity.Cost.NameResourceKey))
                    {
                        return Entity.Cost.Description;
                    }
                    else
                    {
                        return Properties.Resources.ResourceManager.GetString(Entity.Cost.NameResourceKey);
                    }
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// A new list is built on every read, so callers can change it without affecting other
        /// callers.
        /// </summary>
        public static List<string> DefaultIncludes
        {
            get
            {
                return new List<string>
                {
                    nameof(EstimateStructureDetail.Cost),
                    nameof(EstimateStructureDetail.DynamicTypeIdComboBoxItem)
                };
            }
        }

        // --------------------------------------------------------------------------------------------
        // CONTROLLI UI
        // --------------------------------------------------------------------------------------------
        #region FIELDS
        /// <summary>
        /// Indica se i figli di questo elemento sono stati collassati o aperti 
        /// </summary>
        private bool _areChildrenCollapsed;

        /// <summary>
        /// Indica se il padre di questo elemento è stato collassato o aperto, nascondendo o mostrando l'elemento corrente 
        /// </summary>
        private bool _isCollapsed;

        /// <summary>
        /// Cost-class del costo corrente
        /// </summary>
        public BaseCost _costClass;

        /// <summary>
        /// Final-cost-class del costo corrente
        /// </summary>
        public BaseFinalCost _finalCostClass;
        #endregion FIELDS

        #region PROPERTIES
        /// <summary>
        /// Ottiene o imposta un valore indicante se i figli di questo elemento sono stati collassati o aperti 
        /// </summary>
        public bool AreChildrenCollapsed
        {
            get { return _areChildrenCollapsed; }
            set
            {
                // A row without children can never be marked as collapsed. Set HasChildren before
                // this property, or the value is forced to false.
                if (HasChildren)
                {
                    _areChildrenCollapsed = value;
                }
                else
                {
                    _areChildrenCollapsed = false;
                }

                NotifyPropertyChanged(nameof(AreChildrenCollapsed));
            }
        }

        /// <summary>
        /// Ottiene o imposta un valore indicante se il padre di questo elemento è stato collassato o aperto, 
        /// nascondendo o mostrando l'elemento corrente 
        /// </summary>
        public bool IsCollapsed
        {
            get { return _isCollapsed; }
            set
            {
                // Root rows (no father id) are never hidden. IsCollapsed is always false for them,
                // whatever is assigned.
                if (Entity.FatherEstimateStructureDetailId.HasValue)
                {
                    _isCollapsed = value;
                }
                else
                {
                    _isCollapsed = false;
                }

                NotifyPropertyChanged(nameof(IsCollapsed));
            }
        }
        #endregion PROPERTIES

        // --------------------------------------------------------------------------------------------
        // PROPERTIES
        // --------------------------------------------------------------------------------------------

        /// <summary>
        /// Ottiene o imposta il livello di questo elemento
        /// </summary>
        public int Level { get; set; }

        /// <summary>
        /// Ottiene o imposta l'indice relativo di questo elemento
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// Ottiene o imposta l'id dell'estimate structure detail speciale, di sommatoria o di tipo Costo libero
        /// </summary>
        public int SpecialEstimateStructureDetailId { get; set; }

        /// <summary>
        /// Indica se bisogna skippare l'elemento corrente quando si compila il mastraino degli elementi
        /// </summary>
        public bool ShouldSkip { get; set; }

        /// <summary>
        /// Indica se l'elemento corrente ha elementi figli
        /// </summary>
        public bool HasChildren { get; set; }

        /// <summary>
        /// Indica se l'elemento corrente è editabile
        /// </summary>
        public bool IsEditable
        {
            // Only total or margin rows that are leaves can be edited. Rows with children are
            // excluded.
            get { return (IsTotal || IsMargin) && !HasChildren; }
        }

        /// <summary>
        /// Indica se l'elemento corrente è un costo
        /// </summary>
        public bool IsCost
        {
            get { return Entity.CostId.HasValue; }
        }

        /// <summary>
        /// Indica se l'elemento corrente è un margine
        /// </summary>
        public bool IsMargin
        {
            get { return Entity.TypeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.EstimateStructureDetailTypes:Margin"); }
        }

        /// <summary>
        /// Indica se l'elemento corrente è un totale
        /// </summary>
        public bool IsTotal
        {
            get { return Entity.TypeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.EstimateStructureDetailTypes:Total"); }
        }

        /// <summary>
        /// Indica se l'elemento corrente è l'ultimo totale
        /// </summary>
        public bool IsLastTotal { get; set; }

        /// <summary>
        /// Indica se il progetto è Ralvoro
        /// </summary>
        public bool IsRalvoro
        {
            get { return Core.Components.CustomizedCode.IsRalvoro(); }
        }

        /// <summary>
        /// Indica se l'elemento corrente è un costo libero
        /// </summary>
        public bool IsFreeCost
        {
            get { return Entity.TypeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.EstimateStructureDetailTypes:FreeCost"); }
        }

        /// <summary>
        /// Indica se l'elemento corrente è un costo collegato ad altri costi
        /// </summary>
        public bool IsLinkedCost
        {
            get { return Entity.TypeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.EstimateStructureDetailTypes:LinkedCost"); }
        }

        /// <summary>
        /// Indica se l'elemento corrente è un costo dinamico
        /// </summary>
        public bool IsDynamicCost
        {
            get { return Entity.TypeId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.EstimateStructureDetailTypes:DynamicCost"); }
        }

        /// <summary>
        /// Indica se l'elemento corrente è un padre principale
        /// </summary>
        public bool IsMainFather
        {
            get { return !Entity.FatherEstimateStructureDetailId.HasValue; }
        }

        /// <summary>
        /// Indica se l'elemento corrente è un padre di costi dinamici
        /// </summary>
        public bool IsDynamicTypeFather
        {
            get { return Entity.DynamicTypeId.HasValue; }
        }

        /// <summary>
        /// Indica se l'elemento corrente è un costo nuovo creato con la tipologia dinamica
        /// </summary>
        public bool IsDynamicTypeChildren
        {
            // True for any new row that has a father, not only for rows under a dynamic type
            // father.
            get { return Entity.FatherEstimateStructureDetailId.HasValue && Entity.IsNew; }
        }

        /// <summary>
        /// Ottiene l'elenco stringhe dei costi collegati
        /// </summary>
        public List<string> LinkedCostsStrings
        {
            get
            {
                List<string> linkedCostsSplits = new List<string>();
                if (!string.IsNullOrEmpty(Entity.LinkedCostsString))
                {
                    // LinkedCostsString is a ';'-separated list. Empty entries are dropped, so
                    // "A;;B;" gives ["A","B"].
                    linkedCostsSplits = Entity.LinkedCostsString.Split(';').ToList();
                }

                return linkedCostsSplits.Where(x => !string.IsNullOrEmpty(x)).ToList();
            }
        }

        /// <summary>
        /// Ottiene la descrizione dei costi collegati come stringa
        /// </summary>
        public string LinkedCostsDescription
        {
            get
            {
                if (LinkedCostsStrings.Any())
                {
                    using (ErpDatabaseContainer dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        StringBuilder builder = new StringBuilder();
                        builder.AppendLine($"{Entity.Description} = ");
                        builder.AppendLine(string.Empty);
                        // The first entry decides how the whole list is read. If it is not an
                        // integer, every entry is treated as a Cost code. Otherwise every entry is
                        // parsed as an EstimateStructureDetail id, and int.Parse throws if a later
                        // entry is not numeric.
                        if (!int.TryParse(LinkedCostsStrings.First(), out int value))
                        {
                            foreach (var cost in LinkedCostsStrings)
                            {
                                // One query per entry. First throws if a code matches no cost.
                                builder.AppendLine($"+ {dbContext.Costs.Where(x => x.Code == cost).Select(x => x.Description).First()}");
                            }
                        }
                        else
                        {
                            var estimateStructureDetailIds = LinkedCostsStrings.Select(x => int.Parse(x)).ToList();
                            foreach (var cost in estimateStructureDetailIds)
                            {
                                // ToList runs the query before the resource lookup, because
                                // GetString cannot be translated to SQL.
                                builder.AppendLine($"+ {dbContext.EstimateStructureDetails.Where(x => x.Id == cost).Include(nameof(Cost)).ToList()
                                    .Select(x => string.IsNullOrEmpty(x.Description) ? Properties.Resources.ResourceManager.GetString(x.Cost.NameResourceKey) : x.Description).First()}");
                            }
                        }

                        builder.AppendLine(string.Empty);
                        // Result layout, e.g. "X = ", blank line, "+ A", "+ B", blank line, "x
                        // 10%".
                        builder.AppendLine($"x {Entity.LinkedCostPercent}%");
                        return builder.ToString();
                    }
                }
                else
                {
                    // Null rather than empty when there are no linked costs, so callers must
                    // handle null.
                    return null;
                }
            }
        }

        /// <summary>
        /// Ottiene o imposta la cost-class del costo corrente
        /// </summary>
        public BaseCost CostClass
        {
            get { return _costClass; }
            set
            {
                _costClass = value;
                this.NotifyPropertyChanged(nameof(CostClass));
            }
        }

        /// <summary>
        /// Ottiene o imposta la final-cost-class del costo corrente
        /// </summary>
        public BaseFinalCost FinalCostClass
        {
            get { return _finalCostClass; }
            set
            {
                _finalCostClass = value;
                this.NotifyPropertyChanged(nameof(FinalCostClass));
            }
        }

        /// <summary>
        /// Indica se l'elemento corrente è di tipo FinalManagement Equal
        /// </summary>
        public bool IsFinalEqual
        {
            get { return Entity.FinalManagementId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.FinalManagementTypes:Equal"); }
        }

        /// <summary>
        /// Indica se l'elemento corrente è di tipo FinalManagement calcolato
        /// </summary>
        public bool IsFinalComputed
        {
            get { return Entity.FinalManagementId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.FinalManagementTypes:Computed"); }
        }

        /// <summary>
        /// Indica se l'elemento corrente è di tipo FinalManagement distribuito
        /// </summary>
        public bool IsFinalDistributed
        {
            get { return Entity.FinalManagementId == AppSettings.GetValue<int>("Advanced.ComboBoxItemsIds.FinalManagementTypes:Distributed"); }
        }

        /// <summary>
        /// Indica se l'elemento corrente non ha final-management
        /// </summary>
        public bool IsFinalNotManaged
        {
            get { return !Entity.FinalManagementId.HasValue; }
        }

        /// <summary>
        /// Ottiene o imposta l'id del final dynamic table record
        /// NOTA: Solo per la copia delle distinte
        /// </summary>
        public int? FinalDynamicTableRecordId { get; set; }

        #region CONSTRUCTORS
        /// <summary>
        /// Initializes a new instance of the <see cref="DynaEstimateStructureDetailModel"/> class.
        /// </summary>
        public DynaEstimateStructureDetailModel()
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DynaEstimateStructureDetailModel"/> class.
        /// Constructor of a model that represents an element to be inserted in the treeview structure
        /// </summary>
        /// <param name="estimateStructureDetailId">Estimate structure detail id</param>
        public DynaEstimateStructureDetailModel(int EstimateStructureDetailId, ErpDatabaseContainer dbContext)
            : base(EstimateStructureDetailId, dbContext)
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DynaEstimateStructureDetailModel"/> class.
        /// Constructor of a model that represents an element to be inserted in the treeview structure
        /// </summary>
        /// <param name="entity">Estimate structure detail entity</param>
        public DynaEstimateStructureDetailModel(EstimateStructureDetail entity = null)
            : base(entity ?? new EstimateStructureDetail())
        {

        }
        #endregion CONSTRUCTORS

        #region METHODS
        /// <summary>
        /// Inizializza il modello corrente
        /// </summary>
        public override void InitializeModel()
        {
            base.InitializeModel();
            // Nodes start collapsed. The setters still force false for leaves and roots, so
            // HasChildren and the father id must already be set here.
            AreChildrenCollapsed = true;
            IsCollapsed = true;
        }

        /// <summary>
        /// Comprime i figli del modello corrente
        /// </summary>
        /// <param name="estimateStructureDetailModels">
        /// Elementi nel mastraino al cui interno cercare i figli del modello corrente e comprimerli 
        /// </param>
        /// <param name="shouldCollapse"></param>
        public void ManageChildren(List<DynaEstimateStructureDetailModel> estimateStructureDetailModels, bool shouldCollapse)
        {
            // Recursively sets the collapsed state of all descendants in the given flat list.
            AreChildrenCollapsed = shouldCollapse;

            // A child that is not yet saved has a father id of 0, so it is matched by its father
            // navigation reference instead of by id.
            var childrenEstimateStructureDetails = estimateStructureDetailModels
                .Where(x => x.Entity.FatherEstimateStructureDetailId == default(int) && x.Entity.FatherEstimateStructureDetail == Entity
                    || x.Entity.FatherEstimateStructureDetailId != default(int)
                    && x.Entity.FatherEstimateStructureDetailId == Entity.Id);

            // Child
            foreach (DynaEstimateStructureDetailModel child in childrenEstimateStructureDetails)
            {
                child.IsCollapsed = shouldCollapse;
                if (child.HasChildren)
                {
                    // Only a collapse is pushed down to grandchildren. When expanding, only direct
                    // children become visible and deeper levels keep their own state.
                    if (shouldCollapse)
                    {
                        // Il child corrente ha figli...metodo ricorsivo per comprimere anche i suoi figli
                        child.ManageChildren(estimateStructureDetailModels, shouldCollapse);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the estimate structure detail entity for the given id
        /// </summary>
        /// <param name="id">Estimate structure detail id</param>
        /// <param name="defaultIncludes">Property to include with the estimate structure detail</param>
        /// <returns>EstimateStructureDetail Entity</returns>
        public override EstimateStructureDetail GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var query = dbContext.EstimateStructureDetails.AsQueryable();

                if (defaultIncludes != null)
                {
                    foreach (var item in defaultIncludes)
                    {
                        query = query.Include(item);
                    }
                }

                // Detached result from a disposed context. Only the listed includes are loaded.
                // Returns null if the id is not found.
                return query.Where(x => x.Id == id).AsNoTracking().FirstOrDefault();
            }
        }

        /// <summary>
        /// Gets estimate structure detail entities for the given list of included properties
        /// </summary>
        /// <param name="defaultIncludes">Estimate Structure Detail entity properties to include</param>
        /// <returns>List of Estimate Structure Detail Entities</returns>
        public override IEnumerable<EstimateStructureDetail> GetEntities(System.Linq.Expressions.Expression<Func<EstimateStructureDetail, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var query = dbContext.EstimateStructureDetails.AsQueryable();

                if (defaultIncludes != null)
                {
                    foreach (var item in defaultIncludes)
                    {
                        query = query.Include(item);
                    }
                }

                // ToList forces the query to run before the context is disposed, so the returned
                // sequence is already in memory.
                return query.Where(predicate).AsNoTracking().ToList().AsEnumerable();
            }
        }

        /// <inheritdoc/>
        public override EstimateStructureDetail Save(ErpDatabaseContainer dbContext)
        {
            // A detached entity is treated as new and added. Attached entities are saved with
            // their tracked changes.
            if (dbContext.Entry(Entity).State == System.Data.Entity.EntityState.Detached)
            {
                dbContext.EstimateStructureDetails.Add(Entity);
            }

            int savedRowsCount = dbContext.SaveChanges();
            // Success means exactly one row was written. Saving related rows together with this
            // one returns null even though the changes were committed.
            if (savedRowsCount == 1)
            {
                return Entity;
            }

            return null;
        }

        /// <inheritdoc/>
        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        /// <inheritdoc/>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            // A context created here is disposed here. A context passed in stays owned by the
            // caller.
            bool isTransactionCreatedHere = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                isTransactionCreatedHere = true;
            }

            // First throws if the id does not exist. An exception from here or from SaveChanges
            // would skip the Dispose below.
            EstimateStructureDetail estimateStructureDetailEntity = dbContext.EstimateStructureDetails.Where(x => x.Id == id).First();
            dbContext.EstimateStructureDetails.Remove(estimateStructureDetailEntity);
            int savedRowsCount = dbContext.SaveChanges();
            if (isTransactionCreatedHere)
            {
                dbContext.Dispose();
            }

            // As with Save, success means exactly one affected row. Cascaded deletes can make this
            // false even after a successful delete.
            if (savedRowsCount == 1)
            {
                return true;
            }

            return false;
        }

        /// <inheritdoc/>
        public override bool Validate()
        {
            if (Validator == null)
            {
                // Created lazily so that a validator assigned from outside is kept.
                Validator = new EstimateStructureDetailValidator();
            }

            return base.Validate();
        }

        /// <inheritdoc/>
        public override void CleanUp()
        {
            // Disposes the cost helpers owned by this model, then clears them so a second CleanUp
            // does nothing.
            if (_costClass != null)
            {
                _costClass.Dispose();
                _costClass = null;
            }

            if (_finalCostClass != null)
            {
                _finalCostClass.Dispose();
                _finalCostClass = null;
            }

            base.CleanUp();
        }
        #endregion METHODS
    }
}
