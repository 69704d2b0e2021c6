/*
 * Wraps an EstimateDetail entity as a bindable model. It exposes the price and a set of derived
 * figures: percentages of total and net cost, and price per unit, per m² and per kg.
 * InitializeEstimateDetailModel computes those figures once and stores them in fields that raise
 * change notifications, while each alternative-currency property multiplies by an exchange rate
 * looked up in the database on every read. Reads open their own short-lived contexts and return
 * untracked entities, whereas Save and Delete(Entity) work in the caller's context. Validate runs
 * EstimateDetailValidator, whose margin rule calls CheckMinimumMarginsAndThrowErrors, so
 * Percentage and PricePerM2Unit must be initialized before validating or they are compared as
 * zero.
 */
using ERP.Database;
using ERP.Domain;
using ERP.Domain.Helpers;
using ERP.Domain.Utilities.MathExtensions;
using FluentValidation;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace ERP.Core.Models
{
    public class EstimateDetailModel : BaseModel<EstimateDetail, IGenericTable<ITableField>>
    {
        /// <summary>
        /// Table metadata row, loaded on the first read of Table and reused for the model's
        /// lifetime.
        /// </summary>
        private IGenericTable<ITableField> _table;

        private string _costErrorMessage;
        /// <summary>
        /// The setter raises a change notification on every assignment, even when the value is
        /// unchanged; the other notifying properties below follow the same pattern.
        /// </summary>
        public string CostErrorMessage
        {
            get => _costErrorMessage;
            set
            {
                _costErrorMessage = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Reads and writes straight through to Entity.Price. Setting it only notifies Price: the
        /// derived per-unit figures and percentages keep their old values until
        /// InitializeEstimateDetailModel runs again.
        /// </summary>
        public decimal Price
        {
            get => Entity.Price;
            set
            {
                Entity.Price = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Each read opens a new context and queries the database. It takes the newest non-deleted
        /// rate for the currency code in app settings, dated on or before the estimate's date,
        /// comparing whole days only because TruncateTime drops the time. With rates dated days 3
        /// and 8 and an estimate on day 5 at 15:00, day 3's rate is used. With no match it returns
        /// 1, so alternative values equal the base ones. Entity.Estimate must be loaded.
        /// </summary>
        private decimal _exchangeRate
        {
            get
            {
                using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                {
                    var date = Entity.Estimate.Date;
                    string alternativeCurrencyCode = Domain.Components.AppSettings.GetValue("Estimates.AlternativeCurrencyCode");
                    var latestExchangeRate = dbContext.ExchangeRates.Where(x => !x.IsDeleted && x.Currency.Code == alternativeCurrencyCode && DbFunctions.TruncateTime(x.Date) <= DbFunctions.TruncateTime(date)).OrderByDescending(x => x.Date).FirstOrDefault();
                    return latestExchangeRate != null ? latestExchangeRate.ExchangeRateValue : 1;
                }
            }
        }

        /// <summary>
        /// Example: Price 200 and rate 1.1 give 220. Each read repeats the exchange-rate query, as
        /// do the other Alternative properties.
        /// </summary>
        public decimal AlternativePrice => Entity.Price * _exchangeRate;

        private decimal _pricePerUnit;
        /// <summary>
        /// Holds Price / quantity as computed by InitializeEstimateDetailModel, or 0 when quantity
        /// is zero.
        /// </summary>
        public decimal PricePerUnit
        {
            get => _pricePerUnit;
            set
            {
                _pricePerUnit = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Derived from the stored PricePerUnit, so it is stale if Price changes without
        /// re-initialization.
        /// </summary>
        public decimal AlternativePricePerUnit => PricePerUnit * _exchangeRate;

        private decimal _pricePerM2Unit;
        /// <summary>
        /// Holds Price divided by the BOM area (quantity × m² per unit). The margin check compares
        /// it with MinMarginValue thresholds.
        /// </summary>
        public decimal PricePerM2Unit
        {
            get => _pricePerM2Unit;
            set
            {
                _pricePerM2Unit = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Alternative-currency form of PricePerM2Unit, using the same rate lookup.
        /// </summary>
        public decimal AlternativePricePerM2Unit => PricePerM2Unit * _exchangeRate;

        private decimal _pricePerKg;
        /// <summary>
        /// Holds Price divided by the total weight in kg, derived from ConaiWeight / 1000 ×
        /// quantity.
        /// </summary>
        public decimal PricePerKg
        {
            get => _pricePerKg;
            set
            {
                _pricePerKg = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Alternative-currency form of PricePerKg.
        /// </summary>
        public decimal AlternativePricePerKg => PricePerKg * _exchangeRate;

        private decimal _percentage;
        /// <summary>
        /// Price as a percentage of totalCost. The margin check compares it with the
        /// MinMarginPercent thresholds.
        /// </summary>
        public decimal Percentage
        {
            get => _percentage;
            set
            {
                _percentage = value;
                NotifyPropertyChanged();
            }
        }

        private decimal _lastTotalPercentage;
        /// <summary>
        /// Price as a percentage of netCost, computed alongside Percentage but not used by the
        /// margin check.
        /// </summary>
        public decimal LastTotalPercentage
        {
            get => _lastTotalPercentage;
            set
            {
                _lastTotalPercentage = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Include path that loads Estimate, its Bom and that Bom's BomDetail together with the
        /// detail, which the margin and price code read through. A new list is built on each
        /// access, so a caller can change it without affecting others.
        /// </summary>
        public static List<string> DefaultIncludes => new List<string>()
        {
            "Estimate.Bom.BomDetail"
        };

        /// <summary>
        /// Read from app settings on every access, without caching.
        /// </summary>
        public static int PriceDecimalsNumber => Domain.Components.AppSettings.GetValue<int>("Estimates.PriceDecimalsNumber");

        /// <summary>
        /// Lazy loading is turned off because only the table row itself is needed and the context
        /// is disposed right after. First throws if no row has EntityName "EstimateDetail".
        /// </summary>
        public override IGenericTable<ITableField> Table
        {
            get
            {
                if (_table == null)
                {
                    using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
                    {
                        dbContext.Configuration.LazyLoadingEnabled = false;

                        _table = dbContext.Tables.Where(x => x.EntityName == "EstimateDetail").First();
                    }
                }

                return _table;
            }
        }

        #region Create

        /// <summary>
        /// A call with no arguments binds here rather than to the optional-parameter constructor
        /// below, because C# prefers the overload that needs no default values.
        /// </summary>
        public EstimateDetailModel()
            : base() { }

        /// <summary>
        /// Loads the entity with the given id through the base class, using the caller's context.
        /// </summary>
        public EstimateDetailModel(int EstimateDetailId, ErpDatabaseContainer dbContext)
            : base(EstimateDetailId, dbContext) { }

        /// <summary>
        /// Reached only when an argument is passed; a null argument is replaced by a fresh
        /// EstimateDetail.
        /// </summary>
        public EstimateDetailModel(EstimateDetail entity = null) : base(entity ?? new EstimateDetail()) { }


        /// <summary>
        /// Wraps an existing entity and immediately derives its percentages and unit prices from
        /// the BOM and cost totals.
        /// </summary>
        public EstimateDetailModel(EstimateDetail entity, Bom bom, decimal quantity, decimal totalCost, decimal netCost) : base(entity)
        {
            InitializeEstimateDetailModel(bom, quantity, totalCost, netCost);
        }

        #endregion Create

        #region Methods

        /// <summary>
        /// Each derived value is Price divided by its base, and a zero base gives 0 instead of a
        /// division error. Example: Price 500, quantity 100, totalCost 2000, netCost 2500, 0.5 m²
        /// per unit, ConaiWeight 20 give Percentage 25, LastTotalPercentage 20, PricePerUnit 5,
        /// bomArea 50 so PricePerM2Unit 10, and weight 0.02 × 100 = 2 so PricePerKg 250. bom and
        /// bom.BomDetail must be non-null.
        /// </summary>
        public void InitializeEstimateDetailModel(Bom bom, decimal quantity, decimal totalCost, decimal netCost)
        {
            // Total area is quantity times the m² per unit that BomModel derives from the BOM.
            decimal bomArea = quantity * BomModel.GetM2UnitFromBom(bom);

            try
            {
                Percentage = MathExtensions.IsNullOrZero(totalCost) ? 0.0m : (Entity.Price * 100) / totalCost;
                LastTotalPercentage = MathExtensions.IsNullOrZero(netCost) ? 0.0m : (Entity.Price * 100) / netCost;
                PricePerUnit = MathExtensions.IsNullOrZero(quantity) ? 0.0m : Entity.Price / quantity;
                PricePerM2Unit = MathExtensions.IsNullOrZero(bomArea) ? 0.0m : Entity.Price / bomArea;
                // The weight is divided by 1000 before being multiplied by quantity, and the same
                // product serves as both the zero test and the divisor.
                PricePerKg = MathExtensions.IsNullOrZero(bom.BomDetail.ConaiWeight / 1000 * quantity) ? 0.0m : Entity.Price / ((bom.BomDetail.ConaiWeight / 1000) * quantity);
                // AlternativePrice has no setter of its own, so its change is raised here by name.
                NotifyPropertyChanged(nameof(AlternativePrice));
            }
            catch (Exception) { }
        }

        #endregion Methods

        #region BaseModel

        /// <summary>
        /// Opens its own context, applies each include path in turn, and returns a detached entity
        /// read without tracking, or null when no row has that id.
        /// </summary>
        public override EstimateDetail GetEntity(int id, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var dbSet = dbContext.EstimateDetails as IQueryable<EstimateDetail>;

                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        dbSet = dbSet.Include(include);
                    }
                }

                var estimateDetail = dbSet.AsNoTracking().Where(x => x.Id == id).FirstOrDefault();

                return estimateDetail;
            }
        }

        /// <summary>
        /// ToList materializes the rows before the context is disposed, so the result can be
        /// enumerated after the method returns.
        /// </summary>
        public override IEnumerable<EstimateDetail> GetEntities(Expression<Func<EstimateDetail, bool>> predicate, IEnumerable<string> defaultIncludes = null)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                var dbSet = dbContext.EstimateDetails as IQueryable<EstimateDetail>;

                if (defaultIncludes != null)
                {
                    foreach (var include in defaultIncludes)
                    {
                        dbSet = dbSet.Include(include);
                    }
                }

                return dbSet.AsNoTracking().Where(predicate).ToList().AsEnumerable();
            }
        }

        /// <summary>
        /// A Detached entity is added to the caller's context; one already tracked is saved with
        /// its pending changes. Returns the entity only when SaveChanges reports exactly one
        /// affected row, and null otherwise, for example 0 when nothing changed or more than 1 when
        /// related rows were written too.
        /// </summary>
        public override EstimateDetail Save(ErpDatabaseContainer dbContext)
        {
            if (dbContext.Entry(Entity).State == EntityState.Detached)
            {
                dbContext.EstimateDetails.Add(Entity);
            }

            var rowsAffected = dbContext.SaveChanges();

            if (rowsAffected == 1)
            {
                return Entity;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Deletes by Entity.Id within the caller's context.
        /// </summary>
        public override bool Delete(ErpDatabaseContainer dbContext)
        {
            return Delete(Entity.Id, dbContext);
        }

        /// <summary>
        /// When no context is passed, it creates one and disposes it after saving; a context from
        /// the caller is left open. First throws if the id does not exist. Returns true only when
        /// exactly one row is removed.
        /// </summary>
        public override bool Delete(int id, ErpDatabaseContainer dbContext = null)
        {
            bool disposable = false;
            if (dbContext == null)
            {
                dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString);
                disposable = true;
            }

            var estimateDetail = dbContext.EstimateDetails.Where(x => x.Id == id).First();
            dbContext.EstimateDetails.Remove(estimateDetail);

            var rowsAffected = dbContext.SaveChanges();

            if (disposable) { dbContext.Dispose(); }

            if (rowsAffected == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        #endregion BaseModel

        #region Validation

        /// <summary>
        /// Validators are created only on the first call and then reused, after which the base
        /// class runs them.
        /// </summary>
        public override bool Validate()
        {

            if (Validator == null)
            {
                Validator = new EstimateDetailValidator();
            }

            if (WarningValidator == null)
            {
                WarningValidator = new EstimateDetailWarningValidator();
            }

            return base.Validate();
        }

        /// <summary>
        /// Writes PercentageMarginalityErrorMessage and M2MarginalityErrorMessage on the entity and
        /// adds matching failures to the context. shouldBlock picks which kind of margin rule
        /// applies; EstimateDetailValidator passes true. Reads Entity.Estimate, so the estimate
        /// must be loaded.
        /// </summary>
        public static void CheckMinimumMarginsAndThrowErrors(EstimateDetailModel estimateDetailModel, ValidationContext<BaseModel<EstimateDetail, IGenericTable<ITableField>>> context, bool shouldBlock)
        {
            using (var dbContext = new ErpDatabaseContainer(DatabaseContextManager.ConnectionStringsManager.SelectedConnectionString))
            {
                // dyna is the same object as estimateDetailModel, so message changes land on the
                // caller's entity.
                EstimateDetailModel dyna = estimateDetailModel;
                // Both messages are cleared first so a message from an earlier check does not
                // remain once the margin is met.
                dyna.Entity.M2MarginalityErrorMessage = string.Empty;
                dyna.Entity.PercentageMarginalityErrorMessage = string.Empty;

                // Details with a non-zero DynamicTableRecordId skip every margin check and keep
                // the messages empty.
                if (MathExtensions.IsNullOrZero(dyna.Entity.DynamicTableRecordId))
                {
                    // A margin defined for this customer and structure line takes precedence. When
                    // one is found, only the percentage is checked, with no per-m² check.
                    var customerMinimumMargin = dbContext.CustomerMinimumMargins
                        .Where(x => x.EstimateStructureDetailId == dyna.Entity.EstimateStructureDetailId && !x.IsDeleted && x.ShouldBlock == shouldBlock && x.CustomerId == estimateDetailModel.Entity.Estimate.CustomerId)
                        .FirstOrDefault();

                    if (customerMinimumMargin != null)
                    {
                        // Estimate.CostId selects which of the A–D thresholds applies; any other
                        // CostId checks nothing. A threshold strictly greater than the value
                        // fails, so equality passes. Example: MinMarginPercentA 15 and Percentage
                        // 12.5 set a message ending "15.00%" and a failure ending "15.00%
                        // (12.50%)", formatted with the current culture's separators.
                        if (estimateDetailModel.Entity.Estimate.CostId == CostModel.CostAId)
                        {
                            if (customerMinimumMargin.MinMarginPercentA > dyna.Percentage)
                            {
                                dyna.Entity.PercentageMarginalityErrorMessage = Core.Properties.Resources.Entities_EstimateDetail_Properties_ShouldWarn_Label + " " + customerMinimumMargin.MinMarginPercentA.ToString("N2") + "%";
                                context.AddFailure(dyna.Entity.PercentageMarginalityErrorMessage + " (" + dyna.Percentage.ToString("N2") + "%)");
                            }
                        }
                        else if (estimateDetailModel.Entity.Estimate.CostId == CostModel.CostBId)
                        {
                            if (customerMinimumMargin.MinMarginPercentB > dyna.Percentage)
                            {
                                dyna.Entity.PercentageMarginalityErrorMessage = Core.Properties.Resources.Entities_EstimateDetail_Properties_ShouldWarn_Label + " " + customerMinimumMargin.MinMarginPercentB.ToString("N2") + "%";
                                context.AddFailure(dyna.Entity.PercentageMarginalityErrorMessage + " (" + dyna.Percentage.ToString("N2") + "%)");
                            }
                        }
                        else if (estimateDetailModel.Entity.Estimate.CostId == CostModel.CostCId)
                        {
                            if (customerMinimumMargin.MinMarginPercentC > dyna.Percentage)
                            {
                                dyna.Entity.PercentageMarginalityErrorMessage = Core.Properties.Resources.Entities_EstimateDetail_Properties_ShouldWarn_Label + " " + customerMinimumMargin.MinMarginPercentC.ToString("N2") + "%";
                                context.AddFailure(dyna.Entity.PercentageMarginalityErrorMessage + " (" + dyna.Percentage.ToString("N2") + "%)");
                            }
                        }
                        else if (estimateDetailModel.Entity.Estimate.CostId == CostModel.CostDId)
                        {
                            if (customerMinimumMargin.MinMarginPercentD > dyna.Percentage)
                            {
                                dyna.Entity.PercentageMarginalityErrorMessage = Core.Properties.Resources.Entities_EstimateDetail_Properties_ShouldWarn_Label + " " + customerMinimumMargin.MinMarginPercentD.ToString("N2") + "%";
                                context.AddFailure(dyna.Entity.PercentageMarginalityErrorMessage + " (" + dyna.Percentage.ToString("N2") + "%)");
                            }
                        }
                    }
                    else
                    {
                        MinimumMargin minimumMargin = null;
                        // The business unit is read from the stored row by Id through
                        // Estimate.Bom.BomDetail; it is null when no stored row matches.
                        int? businessUnitId = dbContext.EstimateDetails
                                                                .Where(x => x.Id == dyna.Entity.Id)
                                                                .Select(x => x.Estimate.Bom.BomDetail.BusinessUnitId)
                                                                .FirstOrDefault();
                        // The customer's statistical groups are returned with a sequence number,
                        // and the loop below tries them in ascending sequence.
                        var customerStatisticalGroupSequence = CustomerStatisticalGroupHelper.GetSequenceByCustomerId(dbContext, estimateDetailModel.Entity.Estimate.CustomerId);

                        // For each group, it first tries a margin matching both the group and the
                        // business unit, then one matching the group alone. The first match found
                        // ends the search.
                        foreach (var currentSequence in customerStatisticalGroupSequence.OrderBy(x => x.sequence))
                        {
                            // Stops when the group-only query of the previous pass found a margin.
                            if (minimumMargin != null)
                            {
                                break;
                            }

                            minimumMargin = dbContext.MinimumMargins
                                                        .Where(x => x.EstimateStructureDetailId == dyna.Entity.EstimateStructureDetailId
                                                                    && !x.IsDeleted
                                                                    && x.ShouldBlock == shouldBlock
                                                                    && x.CustomerStatisticalGroupId != null
                                                                    && x.CustomerStatisticalGroupId == currentSequence.CustomerStatisticalGroupId
                                                                    && x.BusinessUnitId == businessUnitId)
                                                        .FirstOrDefault();

                            if (minimumMargin != null)
                            {
                                break;
                            }

                            minimumMargin = dbContext.MinimumMargins
                                                .Where(x => x.EstimateStructureDetailId == dyna.Entity.EstimateStructureDetailId
                                                            && !x.IsDeleted
                                                            && x.ShouldBlock == shouldBlock
                                                            && x.CustomerStatisticalGroupId != null
                                                            && x.CustomerStatisticalGroupId == currentSequence.CustomerStatisticalGroupId)
                                                .FirstOrDefault();
                        }

                        // e se não encontrar?? neste caso temos de ir de novo buscar sem a combinação de tipologia e unidade de negócio
                        if (minimumMargin == null)
                        {
                            // Fallback for when no group matched: a margin with no group set but
                            // the same business unit.
                            minimumMargin = dbContext.MinimumMargins
                                                        .Where(x => x.EstimateStructureDetailId == dyna.Entity.EstimateStructureDetailId
                                                                    && !x.IsDeleted
                                                                    && x.ShouldBlock == shouldBlock
                                                                    && x.CustomerStatisticalGroupId == null
                                                                    && x.BusinessUnitId == businessUnitId)
                                                        .FirstOrDefault();
                        }

                        // Last fallback: a margin with no group set, regardless of business unit.
                        if (minimumMargin == null)
                        {
                            minimumMargin = dbContext.MinimumMargins
                                                        .Where(x => x.EstimateStructureDetailId == dyna.Entity.EstimateStructureDetailId
                                                                    && !x.IsDeleted
                                                                    && x.ShouldBlock == shouldBlock
                                                                    && x.CustomerStatisticalGroupId == null)
                                                        .FirstOrDefault();
                        }

                        // For a non-customer margin, both the percentage and the price per m² are
                        // checked against the thresholds of the selected cost letter, and each can
                        // add its own failure.
                        if (minimumMargin != null)
                        {
                            if (estimateDetailModel.Entity.Estimate.CostId == CostModel.CostAId)
                            {
                                if (minimumMargin.MinMarginPercentA > dyna.Percentage)
                                {
                                    dyna.Entity.PercentageMarginalityErrorMessage = Core.Properties.Resources.Entities_EstimateDetail_Properties_ShouldWarn_Label + " " + minimumMargin.MinMarginPercentA.ToString("N2") + "%";
                                    context.AddFailure(dyna.Entity.PercentageMarginalityErrorMessage + " (" + dyna.Percentage.ToString("N2") + "%)");
                                }

                                // Example: MinMarginValueA 8 and PricePerM2Unit 10 add nothing,
                                // while 12 would add a failure ending "12.00 (10.00)" without a
                                // percent sign.
                                if (minimumMargin.MinMarginValueA > dyna.PricePerM2Unit)
                                {
                                    dyna.Entity.M2MarginalityErrorMessage = Core.Properties.Resources.Entities_EstimateDetail_Properties_ShouldWarn_Label + " " + minimumMargin.MinMarginValueA.ToString("N2");
                                    context.AddFailure(dyna.Entity.M2MarginalityErrorMessage + " (" + dyna.PricePerM2Unit.ToString("N2") + ")");
                                }
                            }
                            else if (estimateDetailModel.Entity.Estimate.CostId == CostModel.CostBId)
                            {
                                if (minimumMargin.MinMarginPercentB > dyna.Percentage)
                                {
                                    dyna.Entity.PercentageMarginalityErrorMessage = Core.Properties.Resources.Entities_EstimateDetail_Properties_ShouldWarn_Label + " " + minimumMargin.MinMarginPercentB.ToString("N2") + "%";
                                    context.AddFailure(dyna.Entity.PercentageMarginalityErrorMessage + " (" + dyna.Percentage.ToString("N2") + "%)");
                                }

                                if (minimumMargin.MinMarginValueB > dyna.PricePerM2Unit)
                                {
                                    dyna.Entity.M2MarginalityErrorMessage = Core.Properties.Resources.Entities_EstimateDetail_Properties_ShouldWarn_Label + " " + minimumMargin.MinMarginValueB.ToString("N2");
                                    context.AddFailure(dyna.Entity.M2MarginalityErrorMessage + " (" + dyna.PricePerM2Unit.ToString("N2") + ")");
                                }
                            }
                            else if (estimateDetailModel.Entity.Estimate.CostId == CostModel.CostCId)
                            {
                                if (minimumMargin.MinMarginPercentC > dyna.Percentage)
                                {
                                    dyna.Entity.PercentageMarginalityErrorMessage = Core.Properties.Resources.Entities_EstimateDetail_Properties_ShouldWarn_Label + " " + minimumMargin.MinMarginPercentC.ToString("N2") + "%";
                                    context.AddFailure(dyna.Entity.PercentageMarginalityErrorMessage + " (" + dyna.Percentage.ToString("N2") + "%)");
                                }

                                if (minimumMargin.MinMarginValueC > dyna.PricePerM2Unit)
                                {
                                    dyna.Entity.M2MarginalityErrorMessage = Core.Properties.Resources.Entities_EstimateDetail_Properties_ShouldWarn_Label + " " + minimumMargin.MinMarginValueC.ToString("N2");
                                    context.AddFailure(dyna.Entity.M2MarginalityErrorMessage + " (" + dyna.PricePerM2Unit.ToString("N2") + ")");
                                }
                            }
                            else if (estimateDetailModel.Entity.Estimate.CostId == CostModel.CostDId)
                            {
                                if (minimumMargin.MinMarginPercentD > dyna.Percentage)
                                {
                                    dyna.Entity.PercentageMarginalityErrorMessage = Core.Properties.Resources.Entities_EstimateDetail_Properties_ShouldWarn_Label + " " + minimumMargin.MinMarginPercentD.ToString("N2") + "%";
                                    context.AddFailure(dyna.Entity.PercentageMarginalityErrorMessage + " (" + dyna.Percentage.ToString("N2") + "%)");
                                }

                                if (minimumMargin.MinMarginValueD > dyna.PricePerM2Unit)
                                {
                                    dyna.Entity.M2MarginalityErrorMessage = Core.Properties.Resources.Entities_EstimateDetail_Properties_ShouldWarn_Label + " " + minimumMargin.MinMarginValueD.ToString("N2");
                                    context.AddFailure(dyna.Entity.M2MarginalityErrorMessage + " (" + dyna.PricePerM2Unit.ToString("N2") + ")");
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Validates the model in two rules: the first surfaces the entity's own error message, and the
    /// second applies only blocking margin rules. The second rule needs the validated model to be
    /// an EstimateDetailModel.
    /// </summary>
    public class EstimateDetailValidator : AbstractValidator<BaseModel<EstimateDetail, IGenericTable<ITableField>>>
    {
        public EstimateDetailValidator()
        {
            RuleFor(estimateDetailModel => estimateDetailModel.Entity).Custom((estimateDetail, context) =>
            {
                // A null or empty ErrorMessage adds no failure.
                if (!String.IsNullOrEmpty(estimateDetail.ErrorMessage))
                {
                    context.AddFailure(estimateDetail.ErrorMessage);
                }
            });

            RuleFor(estimateDetailModel => estimateDetailModel).Custom((estimateDetailModel, context) =>
            {
                // Passing true means only margins flagged ShouldBlock are considered here.
                EstimateDetailModel.CheckMinimumMarginsAndThrowErrors(estimateDetailModel as EstimateDetailModel, context, true);
            });
        }
    }
}
